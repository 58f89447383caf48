namespace NetManager {
	/// <summary>
	/// Receives a server reply (XML), or "&lt;root&gt;&lt;/root&gt;" on failure.
	/// </summary>
	public delegate void RequestCallbackStringTable(string text);
}
