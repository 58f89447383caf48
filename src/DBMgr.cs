using UnityEngine;

/// <summary>
/// Holds the game's data classes and the string table, and changes scenes.
/// </summary>
public class DBMgr {

	public SlotsMachineDB m_slotsDB = new SlotsMachineDB();
	public SettingDB m_SettingDB = new SettingDB();
	public LevelDB m_LvDB = new LevelDB();
	public RedoubleDB m_RedoubleDB = new RedoubleDB();
	public MissionDB m_MissionDB = new MissionDB();
	public ShopDB m_ShopDB = new ShopDB();
	public RewardConfig m_RewardConfig = new RewardConfig();
	public BagDB m_BagDB = new BagDB();
	public RaceDB m_RaceDB = new RaceDB();
	public VIPDB m_VipDB = new VIPDB();
	public FriendGiftDB m_FriendGiftDB = new FriendGiftDB();
	public RuleConfig m_RuleConfig = new RuleConfig();
	public StringConfig m_StringConfig = new StringConfig();

	DataBase[] AllData {
		get {
			return new DataBase[]{ m_SettingDB, m_LvDB, m_VipDB, m_MissionDB, m_ShopDB, m_BagDB, m_RaceDB, m_RedoubleDB, m_FriendGiftDB, m_slotsDB };
		}
	}

	/// <summary>
	/// Called once every data class exists, so they may read each other.
	/// </summary>
	public void F_InitData(){
		foreach( DataBase db in AllData ){
			db.F_InitData();
		}
	}

	public string F_GetStrById(int id){
		return m_StringConfig.F_GetStrById(id);
	}

	/// <summary>
	/// "Quit" ends the game; any other name is a scene, loaded at the end of the frame.
	/// </summary>
	public void F_ChangeScence(string name){
		if( name == "Quit" ){
			Application.Quit();
			return;
		}
		ControlManager.instance.m_AlertMgr.F_ClearAlert();
		ControlManager.instance.m_SoundMgr.F_StopAll();
		Application.LoadLevel(name);
	}

	public string V_ResPath {
		get { return Application.persistentDataPath; }
	}

	public string V_StreamPath {
		get { return Application.streamingAssetsPath; }
	}
}
