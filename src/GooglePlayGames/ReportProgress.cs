/*
 * Delegate reporting progress for an id, with a bool result callback.
 */
namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
