using UnityEngine;

/// <summary>
/// The game's start object, kept across level loads.
/// </summary>
public class Main : SingletonMonoBehaviour<Main>
{
	public TeachManager TeachManager;

	private ResourceManager m_resourceManager;

	public PlayerData PlayerData;
	public MissionManager MissionManager;
	public NavNodeManager NavNodeManager = new NavNodeManager();
	public PlayerUpGradeManager PlayerUpGradeManager;
	public MadelDataManager MadelDataManager;
	public UIRoot UIRoot;
	public TopMenu TopMenu;
	public KTPlayer Player;
	/// <summary>
	/// The enemies hold their fire (the tutorial's replays); it ends with the mission.
	/// </summary>
	public bool PeaceTime;

	public ResourceManager ResourceManager
	{
		get { return m_resourceManager; }
	}

	/// <summary>
	/// Also brings up the game's data: the ConfigDataManager on this object loads its tables here.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		TeachManager = new TeachManager();
		m_resourceManager = AssetManager.Instance.ResourceManager;
		gameObject.AddComponent<ConfigDataManager>();
		gameObject.AddComponent<IOSNotification>();
		PlayerData = new PlayerData();
		MissionManager = new MissionManager();
		PlayerUpGradeManager = new PlayerUpGradeManager();
		PlayerUpGradeManager.LoadData();
		MadelDataManager = new MadelDataManager();
		MadelDataManager.LoadData();
		LoadSceneObjects();
	}

	void OnLevelWasLoaded(int level)
	{
		LoadSceneObjects();
	}

	/// <summary>
	/// In a mission the enemies come in; when the last one falls without a closing scene (a blast
	/// killed it, not a shot that plays the bullet camera), the mission ends here.
	/// </summary>
	void Update()
	{
		if (MissionManager.IsMissionActive)
		{
			MissionManager.EnemyManager.Update();
			if (MissionManager.EnemyManager.IsCleared && Player != null && !Player.control.IsBulletTime)
			{
				EndMission();
			}
		}
	}

	/// <summary>
	/// The objects of the main scene, kept across level loads: the sounds, the billing SDK and its
	/// receiver, the video ads, and the UI. Each is made only when it isn't there, so a level load brings back what was destroyed.
	/// </summary>
	private void LoadSceneObjects()
	{
		if (GameObject.Find("SoundControl") == null)
		{
			GameObject sound = (GameObject)Instantiate(m_resourceManager.LoadAsset("Prefabs/SoundControl", typeof(GameObject)));
			sound.name = "SoundControl";
			DontDestroyOnLoad(sound);
		}
		if (GameObject.Find("MMBill") == null)
		{
			DontDestroyOnLoad(new GameObject("MMBill", typeof(MMBill)));
		}
		if (GameObject.Find("BusinessApi") == null)
		{
			DontDestroyOnLoad(new GameObject("BusinessApi", typeof(BusinessApi)));
		}
		if (VideoAD.Instance == null)
		{
			new GameObject("VideoAD", typeof(VideoAD));
		}
		if (GameObject.Find("PlayerCamera") == null)
		{
			GameObject playerCamera = (GameObject)Instantiate(m_resourceManager.LoadAsset("Prefabs/PlayerCamera", typeof(GameObject)));
			playerCamera.name = "PlayerCamera";
		}
		if (GameObject.Find("UI Root") == null)
		{
			GameObject uiRoot = (GameObject)Instantiate(m_resourceManager.LoadAsset("Prefabs/UI Root", typeof(GameObject)));
			uiRoot.name = "UI Root";
			DontDestroyOnLoad(uiRoot);
			UIRoot = uiRoot.GetComponent<UIRoot>();
			TopMenu = uiRoot.GetComponentInChildren<TopMenu>();
			StartTeach();
		}
	}

	/// <summary>
	/// Makes the player (Prefabs/Player), armed from the player's data; it is there when callback
	/// is called.
	/// </summary>
	public void CreatePlayer(System.Action callback)
	{
		GameObject go = (GameObject)Instantiate(m_resourceManager.LoadAsset("Prefabs/Player", typeof(GameObject)));
		go.name = "Player";
		Player = go.GetComponent<KTPlayer>();
		Player.Init();
		if (callback != null)
		{
			callback();
		}
	}

	public void DestroyPlayer()
	{
		if (Player != null)
		{
			Destroy(Player.gameObject);
		}
		Player = null;
	}

	/// <summary>
	/// Puts the player on the environment's node and shows the world through its view.
	/// </summary>
	public void ShowPlayer()
	{
		Player.gameObject.SetActive(true);
		Player.PlaceOnNode();
		Player.SetVisible(true);
		UIUtils.ShowWorld(true);
	}

	public void HidePlayer()
	{
		Player.gameObject.SetActive(false);
	}

	/// <summary>
	/// The player made for an earlier mission shows again; StartMission arms and heals it.
	/// </summary>
	public void RestorePlayerVisuals()
	{
		Player.SetVisible(true);
	}

	/// <summary>
	/// Starts the mission with the player afresh (a replay too): healed, full magazines, and the
	/// view no longer held by the last mission's bullet camera.
	/// </summary>
	public void StartMission()
	{
		MissionManager.StartMission();
		DestroyImmediate(Player.playerCamera.GetComponent<BulletCameraNew>());
		Player.Init();
	}

	/// <summary>
	/// Ends the mission being played, once: the HUD goes, the end screen comes and the enemies go.
	/// </summary>
	public void EndMission()
	{
		if (!MissionManager.IsMissionActive)
		{
			return;
		}
		HUDActionHandler.Show(false);
		if (Player != null)
		{
			Player.control.EnableSlow = false;
		}
		PeaceTime = false;
		if (TeachManager.State == TeachManager.TeachState.TeachOneOver || TeachManager.State == TeachManager.TeachState.TeachTwoOver)
		{
			// A tutorial battle ends on the tutorial's talk: its Next leaves the battle, Replay plays it again.
			MissionManager.IsMissionActive = false;
			TopMenu.TeachMenu.teachTalkPane.gameObject.SetActive(true);
		}
		else
		{
			MissionManager.FinishMission();
		}
		MissionManager.EnemyManager.UnLoad();
	}

	/// <summary>
	/// Picks the tutorial up where the player is: a new player gets the phone call, and a player
	/// whose second mission opened the second weapon gets the weapon shop lesson; one back from the
	/// first battle gets the menu lesson.
	/// </summary>
	private void StartTeach()
	{
		if (TeachManager.State == TeachManager.TeachState.Phone)
		{
			TopMenu.TeachMenu.ShowTeachMenu(TeachManager.TeachState.Phone);
		}
		else if (PlayerData.GetTeachWeapon())
		{
			TeachManager.State = TeachManager.TeachState.WeaponShopBegin;
			TopMenu.TeachMenu.teachSniper.gameObject.SetActive(true);
		}
		else if (PlayerData.GetTeachUI())
		{
			TopMenu.TeachMenu.teachUI.gameObject.SetActive(true);
		}
	}
}
