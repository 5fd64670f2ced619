/*
 * Pauses gameplay and shows the mission goals. Pressing Escape while a HUDMenu object exists calls
 * Pause. Pause shows the pane, pauses through PauseManager, disables the player camera and
 * refreshes the title and the three star rows. Resume reverses those steps and reports the
 * turn-speed slider value to analytics.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public GameObject PausePane;
	
	public TurnSpeedSet TurnSpeedSet;
	
	public UILabel Title;
	
	public GameObject[] StarList = new GameObject[3];
	
	public UILabel[] StarLabelList = new UILabel[3];


	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("HUDMenu") != null)
		{
			Pause();
		}
		
	}
	
	
	public void Pause()
	{
		
        Umeng.Analytics.Event("ClickPause","ClickPause");
		
		PausePane.SetActive(true);
		
		SingletonSpawningMonoBehaviour<PauseManager>.Instance.Pause();
		
		SingletonMonoBehaviour<Main>.Instance.Player.playerCamera.enabled = false;
		
		//刷新信息
		
		UpDataInfo();
		
	}
	
	
	public void Resume()
	{
        // The slider value is reported as a whole percent; for example, 0.375 becomes 37.
        Umeng.Analytics.Event("AdjustTouchSensitivity",
            string.Empty + (int)(TurnSpeedSet.BarSlider.value * 100f));

		SingletonSpawningMonoBehaviour<PauseManager>.Instance.Unpause();

		PausePane.SetActive(false);
		
		SingletonMonoBehaviour<Main>.Instance.Player.playerCamera.enabled = true;
		
	}
	
	//刷新信息
	
	public void UpDataInfo()
	{
		
		MissionData mission = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData;
		
		MissionManager manager = SingletonMonoBehaviour<Main>.Instance.MissionManager;
		
		Title.text = "[" + mission.DisplayName + "]";
		
		StarLabelList[0].text = MissionData.GetStarDescription(mission.Star1Type,mission.Star1Value);
		
		StarLabelList[1].text = MissionData.GetStarDescription(mission.Star2Type,mission.Star2Value);
		
		StarLabelList[2].text = MissionData.GetStarDescription(mission.Star3Type,mission.Star3Value);
		
		// Each star icon shows whether MissionManager counts that goal as met right now, so the
		// pane reflects progress at the moment of pausing.
		StarList[0].SetActive(manager.GetStar(mission.Star1Type,mission.Star1Value));
		
		StarList[1].SetActive(manager.GetStar(mission.Star2Type,mission.Star2Value));
		
		StarList[2].SetActive(manager.GetStar(mission.Star3Type,mission.Star3Value));
		
	}
}
