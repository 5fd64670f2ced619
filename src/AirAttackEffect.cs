/*
 * Runs a scripted air strike that ends the mission. Start shows the strike UI, hides the player
 * after 0.3 seconds and schedules ToBegin for three seconds later. ToBegin halves game speed,
 * takes over the player camera and sets isbegin, and only then does Update drop bombs and orbit
 * the camera. After five seconds of Update time it restores speed, ends the mission and destroys
 * both the UI and itself.
 */
using UnityEngine;

public class AirAttackEffect : MonoBehaviour
{
		int count;
		float realtime;
		/// <summary>
		/// Starts at the first-drop interval, so the first bomb falls on the first frame that adds
		/// any time.
		/// </summary>
		float nexttime = 0.2f;
		GameObject airUI;
		Transform camera;
		/// <summary>
		/// Fixed once in ToBegin, ten units ahead of the camera at that moment.
		/// </summary>
		Vector3 aroundPoint;
		bool isbegin;
		// Use this for initialization
		void Start ()
		{
				SoundManager.PlaySFX (SingletonMonoBehaviour<DHSound>.Instance.Effect_AirCome);
				GameObject airUIPrefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset ("Prefabs/Menus/AirAttackUI", typeof(GameObject));
				airUI = NGUITools.AddChild (SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, airUIPrefab);
				Invoke ("ToBegin", 3f);
				float hidetime = 0.5f;
				if (SingletonMonoBehaviour<Main>.Instance.Player.control.EnableSight) {
						hidetime = 0.8f;
				}
				hidetime = 0.3f;
				Invoke ("HidePlayer", hidetime);
		}

		void Update ()
		{
				if (isbegin) {
						nexttime += Time.deltaTime;
						realtime += Time.deltaTime;
						// Ten bombs fall in all: the first five 0.2 seconds apart, then five more
						// 0.1 seconds apart. Once count reaches 10, neither branch matches.
						if ((nexttime > 0.2f && count < 5) || (nexttime > 0.1f && count >= 5 && count < 10)) {
								GameObject bomb = SingletonMonoBehaviour<ResourcePool>.Instance.Activate ("LIP/Prefabs/Effect/AirAttackBomb");
								// The spawn point is in camera space: 20 units up, 7 to 13 units
								// ahead and up to 5 units to either side.
								bomb.transform.position = Camera.main.transform.TransformPoint (Random.Range (-5f, 5f), 20, 10 + Random.Range (-3f, 3f));
								count++;
								nexttime = 0;	
						}

						if (realtime > 5) {
								SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed (1f, PauseManager.Priority.High);
								SingletonMonoBehaviour<Main>.Instance.Player.playerCamera.enabled = false;
								SingletonMonoBehaviour<Main>.Instance.EndMission ();
								Destroy (airUI);
								Destroy (gameObject);	
						} else {
								// Orbits at 10 degrees per second about the fixed point while
								// rising 0.5 units per second.
								camera.RotateAround (aroundPoint, Vector3.up, Time.deltaTime * 10);
								camera.Translate (0, Time.deltaTime * 0.5f, 0);	
						}
				}
		}

		void ToBegin ()
		{
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed (0.5f, PauseManager.Priority.High);
				camera = GameObject.Find ("PlayerCamera").transform;
				// Disabling the camera controller leaves Update as the only code moving the
				// camera.
				camera.GetComponent<KTPlayerCamera> ().enabled = false;
				aroundPoint = camera.TransformPoint (0, 0, 10);
				SoundManager.PlaySFX (SingletonMonoBehaviour<DHSound>.Instance.Effect_AirPlane);
				isbegin = true;
		}

		void HidePlayer ()
		{
				SingletonMonoBehaviour<Main>.Instance.Player.control.Notify_StartBulletTime ();
				SingletonMonoBehaviour<Main>.Instance.Player.SetVisible (false);
		}
}
