/*
 * Loads a fixed mission when this scene starts. Start keeps the object alive across loads and,
 * after 0.1 seconds, sets the mission and its region. When the region has loaded, it creates or
 * restores the player, shows the HUD and starts the mission.
 */
using UnityEngine;
using System.Collections;

public class _Editor : MonoBehaviour 
{
	public HUDActionHandler hudMenu;
	public string	mission = "mis_fc2_01";
	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		StartCoroutine(LoadMission());
	}
		
	IEnumerator LoadMission()
	{	
        yield return new WaitForSeconds(0.1f);

        // The mission is set first because the region name is then read from CurrentMissionData.
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMission = mission;
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentRegion = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.RegionName;
		SingletonMonoBehaviour<Main>.Instance.MissionManager.LoadCurrentRegion(null, OnRegionLoaded);
	}
	
	void OnRegionLoaded()
	{
		// An existing player only needs its visuals restored; otherwise one is created before the
		// HUD and mission start.
		bool playerCreated = SingletonMonoBehaviour<Main>.Instance.Player != null;
        if (playerCreated)
        {
            SingletonMonoBehaviour<Main>.Instance.RestorePlayerVisuals();
        }
        else
        {
            SingletonMonoBehaviour<Main>.Instance.CreatePlayer(() => playerCreated = true);
        }

		hudMenu.gameObject.SetActive(true);
		HUDActionHandler.Show(true);
		
        SingletonMonoBehaviour<Main>.Instance.ShowPlayer();
		SingletonMonoBehaviour<Main>.Instance.StartMission();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
