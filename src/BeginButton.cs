/*
 * Starts a mission from the pre-game screen. toStart logs analytics and calls BeginGame, which
 * shows the HUD, enables camera dragging and the player, and starts the mission. BeginGame then
 * schedules BeginEnd 0.2 seconds later to reset the menu page list and hide this screen. OnEnable
 * resets the drag state each time the screen reappears. DestoryBody is a coroutine that restores
 * the camera, removes Enemy and hands control back to the player camera.
 */
using UnityEngine;
using System.Collections;

using UnitSpace;
using System.Collections.Generic;

public class BeginButton : SingletonMonoBehaviour<BeginButton> {

	private bool isleft = true;
	private GameObject GameMain;
	private GameObject Enemy;
	private Transform  MainCamera;
	private float cmovex = 0;
	private float dragx= 0;
	private float lastDragx = 0;
	private float  movestoptime = 0;

	public HUDActionHandler hudMenu;
	public TopMenu topMenu;
	public UILabel missionWord;
	public UILabel wornWord;
	private bool isstart = false;
	void OnEnable (){
		isstart = false;
		cmovex = 0;
		isleft = true;
		dragx= 0;
		lastDragx = 0;
		movestoptime = 0;
	}
	// Use this for initialization
	void Start () {
		topMenu.LoadingPage.GetComponent<LoadingPage>().BeginTouch();

		GameObject go = Resources.Load("Prefabs/Menus/ReticleScope_NEW") as GameObject;
		GameObject goPrefab = Instantiate(go) as GameObject;
		// The copy is destroyed at once, so only loading and instantiating the prefab take effect
		// here.
		Destroy(goPrefab);
	}
	public void toStart(){

		Umeng.Analytics.PageBegin("游戏界面");
		Umeng.GA.StartLevel(Main.Instance.MissionManager.CurrentMissionData.DisplayName);
		
		// The event gets a Kill prefix when the previous page was the Kill page and a Mission
		// prefix otherwise, followed by the mission name and mode.
		if(UIPageData.GetLastPage()!=UIPageData.Page.Kill){
			Umeng.Analytics.Event("Mission","Mission" + Main.Instance.MissionManager.CurrentMissionData.DisplayName+Main.Instance.MissionManager.CurrentMissionData.Mode);
		}else{
			Umeng.Analytics.Event("Mission","Kill" + Main.Instance.MissionManager.CurrentMissionData.DisplayName+Main.Instance.MissionManager.CurrentMissionData.Mode);
		}

		BeginGame();
		SoundManager.Play(DHSound.Instance.PlayBGM1);
	}
	IEnumerator setPosition()
	{
		yield return new WaitForSeconds(0.01f);
	}
	void Update () {
	}

	public void BeginGame(){
		hudMenu.gameObject.SetActive(true);
		HUDActionHandler.Show(true);
		Main.Instance.Player.playerCamera.AddOnDrag();
		Main.Instance.Player.playerCamera.enabled = true;
		Main.Instance.ShowPlayer();
       
		Main.Instance.StartMission();

		if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIGame) {
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
		}
		// BeginEnd runs 0.2 seconds of scaled time later, after the mission has already been
		// started above.
		Invoke("BeginEnd",0.2f);
	}
	public void BeginEnd(){
		// The null-conditional calls skip the reset when PageList is null; otherwise the list ends
		// up holding exactly Play, then Speed.
		topMenu.PageList?.Clear();
		topMenu.PageList?.Add((int)UIPageData.Page.Play);
		topMenu.PageList?.Add((int)UIPageData.Page.Speed);
		Main.Instance.MissionManager.IsMissionOver = false;
		topMenu.TopMenuHide();
		topMenu.LoadingPage.SetActive (false);
		this.gameObject.SetActive(false);
		// Turning the player off and on again re-runs the OnDisable and OnEnable handlers of its
		// components.
		Main.Instance.Player.gameObject.SetActive(false);
		Main.Instance.Player.gameObject.SetActive(true);

	}
	void UpdataTouch(Vector2 touchDelta)
	{
		// The horizontal drag is stored with its sign inverted.
		dragx = -touchDelta.x;
	}

	IEnumerator DestoryBody()
	{
		yield return new WaitForSeconds(0.0f);
		// After the yield, the camera is put back at its parent's origin with the root's rotation.
		MainCamera.localPosition = Vector3.zero;
		MainCamera.rotation = MainCamera.root.rotation;
		Destroy(Enemy);
		this.gameObject.SetActive(false);
		Main.Instance.Player.playerCamera.enabled = true;
		if(Main.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin)
		{
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextStepDelay(1.0f);
		}
	}
}
