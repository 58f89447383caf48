// Stand-in for the Google Play Games plug-in's BasicApi types that the plug-in files copied into
// src/GooglePlayGames name (TurnBasedMatch, Invitation, OnStateLoadedListener); they carry no members.
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}
