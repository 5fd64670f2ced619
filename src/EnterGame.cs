/*
 * Leaves a mission and reloads the start scene. EndGame ends the mission, unpauses and stops
 * sounds, then calls goGame. For a real game it first shows a loading page and waits two seconds;
 * otherwise it calls goGame at once. goGame destroys the persistent root objects and the weapon
 * factory singleton, then loads "scene". ToEndGame runs this from a fresh component on the "Main"
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnterGame : MonoBehaviour
{		
		private SceneFader sceneFader;

		public void PauseEndGame()
		{
			Umeng.Analytics.PageEnd("游戏界面");
            Umeng.Analytics.Event("ClickQuit", "ClickQuit");
			EndGame();
		}
	
		public void EndGame()
		{


			SingletonMonoBehaviour<Main>.Instance.EndMission();
			SingletonSpawningMonoBehaviour<PauseManager>.Instance.Unpause ();
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.UI_Next);
			SoundManager.StopSFX ();
			//放自定义游戏时，返回其他游戏无第二幕
			if (!UmengGame.IsRealGame ()) {
					goGame ();
			} else {
					LoadingRoot.Creat (LoadingRoot.PageType.Girl);
					// Invoke needs this component to stay alive for the two seconds; goGame runs
					// after the loading page has shown.
					Invoke ("goGame", 2);
			}
		}
		/// <summary>
		/// 用这种方式，以免当前主线程被释放后，协程方法无法响应。
		/// </summary>
		public static void ToEndGame()
		{
			EnterGame enter = GameObject.Find ("Main").AddComponent<EnterGame>();
			enter.EndGame ();
		}

		public void ReplayGame()
		{
				int energyCost = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.EnergyCost;
				// ReduceEnergy has already opened the purchase page when energy is short.
				if (!EnergyManage.ReduceEnergy (energyCost)) {						
						return;
				}
				Destroy (this.gameObject);
				SingletonMonoBehaviour<BeginButton>.Instance.gameObject.SetActive (true);				
		}
	
		public void goGame(){
			
			string[] romove = new string[]{"Main","UI Root","Singleton ApplicationUtilities","Singleton AssetManager","Singleton DownloadManager","_NGUI Debug","Singleton MissionDebugMenu","Singleton PauseManager","MMBill","SoundControl"};
			for (int i=0; i<romove.Length; i++) {
				GameObject ob = GameObject.Find(romove [i]);
				// Destroy takes effect at the end of the frame, so Main.Instance can still be
				// reached by the calls below.
				Destroy(ob);
			}
			
			Singleton<Weapon.Factory>.ClearInstance();
			
			SingletonMonoBehaviour<Main>.Instance.Player.control.Notify_StartBulletTime();
			SingletonMonoBehaviour<Main>.Instance.DestroyPlayer();
			Application.LoadLevel ("scene");
		}
		
		IEnumerator BeginLoading(){
			
			yield return new WaitForSeconds(2);
			StartCoroutine(loadScene());
		}
		
		IEnumerator loadScene(){
			SingletonMonoBehaviour<Main>.Instance.Player.playerCamera.enabled = true;
			// Loads build index 0 asynchronously after re-enabling the player camera; BeginLoading
			// starts this after two seconds.
			AsyncOperation async = Application.LoadLevelAsync (0);
			yield return async;
		}
	
		public void   BeginGame(){
			Application.LoadLevel (0);
		}
}
