/// <summary>
/// Base of the data classes held by DBMgr.
/// </summary>
public abstract class DataBase {

	protected ControlManager m_ControlMgr {
		get { return ControlManager.instance; }
	}

	/// <summary>
	/// Called by DBMgr once every data class exists.
	/// </summary>
	public abstract void F_InitData();

	protected abstract void CheckAllDataReal();

	public abstract void F_GetGameDataFromServer();

	/// <summary>
	/// Called by DBMgr when the player logs in again.
	/// </summary>
	public abstract void F_ReSetData();
}
