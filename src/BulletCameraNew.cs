/*
 * Plays a slow-motion bullet-cam sequence for a shot at a unit and then ends the mission. Init
 * picks one of two paths. A target under 10 units away goes to the close path, where CloseUpdate
 * delivers the hits, shows a menu and ends the mission. Otherwise Init spawns a bullet pivot,
 * predicts the hit point and starts the interpolators. Each frame, Update then flies the bullet,
 * moves the camera and drives BulletFX blur on real seconds held in m_realTimeAccum. When the
 * bullet arrives, hits are delivered and a final slow-motion pull-back runs until the mission
 * ends.
 */
using UnityEngine;
using UnitSpace;
using System.Collections.Generic;

public class BulletCameraNew : MonoBehaviour
{
	const float AnimalTargetSmoothSpeed_Look = 4.0f;
	const float AnimalTargetSmoothSpeed_Pos = 2.5f;
	const float GameSpeedTravel = 0.1f;
	const float GameSpeedHit = 0.06f;
	const float GameSpeedHit_HoldTime = 1.5f;
	const float GameSpeedStart = 0.006f;
	const float GameSpeedHit_SpeedBackUpTime = 1.5f;
	const float SpeedUpStartTime = 1.6f;
	const float SpeedUpEndTime = 2.6f;
	const float StartFov = 12.5f;
	const float StartTransitionTime = 0.25f;
	const float CamHitOffset2d = 3.0f;
	const float CamHitOffsety = 0.8f;
	const float CamStartOffsetX = 0.1f;
	const float CamStart_ChaseBulletAccelTime = 1.6f;
	const float CamStartOffsetY = 0.03f;
	const float CamDieOffsety = 3.1f;
	const float CamDieOffset2d = 2.25f;
	const float LookAheadDistStart = 0.25f;
	const float LookAheadDistEnd = 1.25f ;
	const float LookAheadTransitionTime = 1.2f;
	const float BulletRotateRate = -200.0f;
	const float BulletSpeed = 250f;
	
	/// <summary>
	/// Look-ahead distance along the bullet's path, eased from 0.25 to 1.25 over 1.2 seconds by
	/// Init; Update uses it to place m_lookTarget ahead of the bullet.
	/// </summary>
	MathUtil.InterpFloat m_lookAheadDist = new MathUtil.InterpFloat();
	
	Quaternion m_startRotation = new Quaternion();
	Vector3 m_animalBoundsCenter_Look;
	Vector3 m_animalBoundsCenter_Pos;
	Vector3 m_endPosition;
	float m_fovStart;
	float m_fov;
	/// <summary>
	/// Real seconds since updates began; every phase threshold in Update, BulletFX and CloseUpdate
	/// is compared against this value.
	/// </summary>
	float m_realTimeAccum;
	bool  m_inFinalSloMo = false;
	/// <summary>
	/// After SpawnBullet this holds the pivot object, not the model; the model is m_bullet_body,
	/// parented under the pivot so it can spin and scale on its own.
	/// </summary>
	GameObject m_bullet = null;
	GameObject m_bullet_body = null;
	MeshRenderer m_subBulletMeshRender = null;
	TrailRenderer m_bullet_body_trail = null;
	TrailRenderer m_bullet_mask_trail = null;
	Vector3 m_bulletStartPosition;
	MathUtil.InterpFloat	m_refocusOnAnimalTimer = new MathUtil.InterpFloat();
	/// <summary>
	/// Flight progress from 0 at the start position to 1 at m_hitPosition; Update advances it with
	/// scaled delta time, so its real length depends on the game speed set each frame.
	/// </summary>
	MathUtil.InterpFloat	m_bulletInterp = new MathUtil.InterpFloat();
	float		m_bulletInterp_startedSpeedingBackUpTime;
	MathUtil.InterpFloat	m_startTransitionTimer = new MathUtil.InterpFloat();
	Renderer				m_animalRenderer = null;
	GameObject				m_target = null;
	ShotEvaluator.Result	m_shotResult;
	Vector3 				shootPoint;
	Unit.ProcessHitCollection m_processHitCollection= null;
	Vector3	m_hitPosition;
	Vector3 m_originalPosition;
	Vector3 m_startPosition = new Vector3();
	Vector3 m_lookTarget;
	Vector3 m_lookTargetStart;
	BlurTest m_BlurTest;
	Camera		m_MaskCamera;
	float		m_MaxIterations;
	private GameObject movie_ui;  
	private GameObject gun = null;
	private bool isCloseShoot = false;
	private bool isDie = false;
	private bool isMenu = false;
	private Vector3 CamerabeginPosition;
	private Vector3 CameraendPosition;
	private bool isSurrender=false;
	private Vector3 weaponP;
	private Vector3 weaponR;
	private bool inited = false;
	private float slowtime;
	private bool isOverMenu;
	/// <summary>
	/// Multiplies both the predicted flight time and every slow-motion game speed in the long path.
	/// </summary>
	private float bulletspeeds = 0.1f;
	/// <summary>
	/// Stays true during the first 1.3 real seconds of the final slow motion; clearing it ramps
	/// game speed back to normal once.
	/// </summary>
	private bool isslow = true;
	/// <summary>
	/// Camera-to-bullet offset recorded during the acceleration window and reused later to keep the
	/// camera trailing at that distance.
	/// </summary>
	private Vector3 b_c_dis = Vector3.zero;
	/// <summary>
	/// Vector3.zero marks that no bullet position has been recorded yet.
	/// </summary>
	private Vector3 lastBulletP = Vector3.zero;

	/// <summary>
	/// Must run after SpawnBullet and after m_target is set. bulletTime is distance/50 ×
	/// bulletspeeds: a 100-unit shot gives 2 × 0.1 = 0.2, so a target moving at 3 units/s is led by
	/// 0.6 units. The lead point is written back to shootPoint, so Init's later flight time uses
	/// it.
	/// </summary>
	void CalcCameraParams()
	{
		KTPlayerCamera.Instance.camera.nearClipPlane = 0.01f;
		float bulletTime = (shootPoint - m_bullet.transform.position).magnitude/50f;
		bulletTime *= bulletspeeds;
		Unit unit = m_target.GetComponent<Unit> ();
		m_hitPosition = shootPoint;
		if (unit)
		{
			m_animalRenderer = unit.bodyRenderer;
			Vector3 velocity = Vector3.zero;
			if (unit.unitNav.navMeshAgent != null)
			{
				velocity = unit.unitNav.navMeshAgent.velocity * bulletTime;
			}
			m_hitPosition = m_hitPosition + velocity;
			shootPoint = m_hitPosition;

		}

		// Horizontal direction from the hit point to the camera; m_endPosition sits 3 units along
		// it and 0.8 up.
		Vector3 dirFromAnimal = transform.position  - m_hitPosition;
		dirFromAnimal.y = 0;
		dirFromAnimal.Normalize();

		m_startPosition = m_originalPosition;

		Vector3 hitOffset = dirFromAnimal*CamHitOffset2d;
		hitOffset.y = CamHitOffsety;

		m_endPosition = m_hitPosition + hitOffset;
		m_startRotation = transform.rotation;
		
		// The camera starts 0.4 units along the bullet's local negative X axis.
		transform.position = m_bullet.transform.TransformPoint(-.4f,0,0);
	}
	
	/// <summary>
	/// Picks the hollow-point trail prefab when that consumable bit is set in the player's active
	/// consumables, and the plain slow-motion trail otherwise.
	/// </summary>
	private string GetBulletTrailAssetName() {
		string name = "Core/FX/FX_Prefabs/BulletTrail_SlowMo";
		if (Main.Exists && Main.Instance.Player != null&& Main.Instance.Player.control != null &&
		    (Main.Instance.Player.control.ActiveConsumables & ConsumableData.eConsumableType.HollowPoint) != 0) {
			name = "Core/FX/FX_Prefabs/BulletTrail_SlowMo_HollowPoint";
		}
		return name;
	}

	/// <summary>
	/// The order matters: the target, hit collection and shootPoint are stored before the
	/// close-shot test, and SpawnBullet runs before CalcCameraParams, which reads m_bullet.
	/// </summary>
	public void Init( GameObject target, Unit.ProcessHitCollection processHitCollection, Vector3 _shootPoint )
	{
		Main.Instance.Player.fixWeapon = false;
		CamerabeginPosition = transform.position;
		HitWord.Clear();
		TimeRound.Clear();
		// The near-zero delay runs CleanBulletTrail on a later frame instead of inside Init.
		Invoke("CleanBulletTrail",0.000001f);
		// The fail reason is recorded as soon as a hostage or civilian is fired at, before the hit
		// resolves.
		if(target.GetComponent<Unit>().prop.type == UnitProp.Type.Hostage)
		{
			Main.Instance.MissionManager.MissionResults.FailReason = MissionResults.ReasonType.HostageDie;
		}
		else if(target.GetComponent<Unit>().prop.type == UnitProp.Type.Civilian)
		{
			Main.Instance.MissionManager.MissionResults.FailReason = MissionResults.ReasonType.PeopleDie;
		}
		if(Main.Instance.TeachManager.State == TeachManager.TeachState.OtherShoot && TeachMenu.Instance != null)
		{
			TeachMenu.Instance.NextButton();
		}

		if(Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAimTouch)
		{
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
		}

		m_target = target;
		m_processHitCollection = processHitCollection;
		shootPoint = _shootPoint;

		Main.Instance.Player.control.ScreenShowEnd ();
		// A target under 10 units away takes the close path. It returns before any bullet or UI is
		// created, so inited stays false and Update only runs CloseUpdate.
		if(Vector3.Distance(transform.position,shootPoint) < 10){
			isCloseShoot = true;

		}
		if(isCloseShoot){
			InitClose();
			return;
		}
		Main.Instance.Player.control.Notify_StartBulletTime();
		var curUI = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/MovieUI", typeof(GameObject));
		movie_ui =  Instantiate(curUI) as GameObject;
		movie_ui.name = "Movie_UI";

		m_fovStart = SingletonMonoBehaviour<KTPlayerCamera>.Instance.fovControl.Fov;
		SpawnBullet();
		
		CalcCameraParams();
		// Recomputed after CalcCameraParams so the flight time matches the distance to the leading
		// hit point.
		float bulletTime = (shootPoint - m_bullet.transform.position).magnitude/50f;
		bulletTime *= bulletspeeds;
		m_bulletInterp.InterpTo(1.0f, bulletTime , MathUtil.EInterpType.INTERP_TYPE_LINEAR);

		SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(0.001f*bulletspeeds, PauseManager.Priority.High);
		m_fov = StartFov;


		m_startTransitionTimer.InterpTo(1.0f, StartTransitionTime, MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN);
		
		m_lookAheadDist.Set(LookAheadDistStart);
		m_lookAheadDist.InterpTo(LookAheadDistEnd, LookAheadTransitionTime,MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN );
		
		{
			if(SingletonMonoBehaviour<ViewEffectsManager>.Exists)
			{
				SingletonMonoBehaviour<ViewEffectsManager>.Instance.SetShadowsEnabled(false);
			}
		}

		inited = true;
		m_BlurTest = SingletonMonoBehaviour<KTPlayerCamera>.Instance.camera.GetComponent<BlurTest>();
		m_MaskCamera = SingletonMonoBehaviour<KTPlayerCamera>.Instance.MaskCamera;
		// The blur iteration count set on the camera is kept as the peak that BulletFX ramps
		// toward.
		m_MaxIterations = m_BlurTest.iterations;
		GameObject gunGameObject=Main.Instance.Player.ActiveWeapon.gameObject;
		weaponP = gunGameObject.transform.localPosition;
		weaponR = gunGameObject.transform.localEulerAngles;
		// The bullet pivot takes the gun's former parent and the gun becomes its child. weaponP
		// and weaponR hold the gun's local pose, which the final phase restores.
		m_bullet.transform.parent = gunGameObject.transform.parent;
		gunGameObject.transform.parent = m_bullet.transform;

		// LookAt on the next line overrides this forward, so the bullet ends up aimed straight at
		// m_hitPosition.
		m_bullet.transform.forward = m_endPosition - m_startPosition;
		m_bullet.transform.LookAt(m_hitPosition);
		m_bulletStartPosition = m_bullet.transform.position;
	}
	
	private void SpawnBullet()
	{
		Transform muzzle = Main.Instance.Player.ActiveWeapon.HotSpots[Weapon.RangedWeaponHotSpots.eType.Muzzle];
		// An empty object at the muzzle aimed at shootPoint; kept in gun and hidden during the
		// close-up phase.
		GameObject rifleObj = new GameObject();
		rifleObj.transform.position = muzzle.position;
		rifleObj.transform.rotation = muzzle.rotation;
		rifleObj.transform.LookAt(shootPoint);
		
		gun = rifleObj;
		string gunName = Main.Instance.Player.ActiveWeapon.AssetData.Name;
		string assetName = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetProjectileModelAssetPath( gunName ).Path;
		assetName = "Core/Objects/Projectiles/rifle_bullet";
		m_bullet = (GameObject) Instantiate(SingletonSpawningMonoBehaviour<AssetManager>.Instance.ResourceManager.LoadAsset(assetName), muzzle.position, muzzle.rotation);
		m_bulletStartPosition = muzzle.position;
		// Pivot at the bullet's pose. Update moves and aims the pivot while the child model spins
		// about its own Z axis and shrinks.
		GameObject pivot = new GameObject();
		pivot.transform.position = m_bullet.transform.position;
		pivot.transform.rotation = m_bullet.transform.rotation;
		
		m_bullet.transform.parent = pivot.transform;
	
		m_bullet_body = m_bullet;
		m_bullet = pivot;
		// The prefab must contain children named "Bullet" and "BulletMask" and a TrailRenderer on
		// its root, or these lookups throw.
		m_subBulletMeshRender = m_bullet_body.transform.FindChild("Bullet").GetComponent<MeshRenderer>();
		m_bullet_body_trail = m_bullet_body.GetComponent<TrailRenderer>();
		m_bullet_mask_trail = m_bullet_body.transform.FindChild("BulletMask").GetComponent<TrailRenderer>();
		m_originalPosition = m_bullet.transform.position;
		
	}

	void Update()
	{
		// Time.deltaTime is scaled by the slow-motion game speed, so dividing by timeScale
		// recovers real seconds; every phase timer below runs on this real time, not on game time.
		// While the game is paused (timeScale zero) the camera waits, as that would divide by zero.
		if (Time.timeScale == 0) return;
		float deltaTime = Time.deltaTime / Time.timeScale;

		m_realTimeAccum += deltaTime;
		float time = m_realTimeAccum;
		if (isCloseShoot) {
						CloseUpdate ();
						return;
				}
		if (!inited) {
			return;		
				}
		// Only the flight interp uses scaled time; the start transition and all phase timers use
		// real time.
		m_bulletInterp.Update(Time.deltaTime);
		m_startTransitionTimer.Update( deltaTime );
		Vector3 cameraPosition = transform.position;
		float fov = m_fov;
		if( m_inFinalSloMo )
		{
			// After 6 real seconds of final slow motion, normal time is restored, the movie UI
			// removed and the mission ended, once, guarded by isOverMenu.
			if(slowtime >= 6.0f && !isOverMenu)
			{
				isOverMenu = true;
				Time.timeScale = 1.0f;
				DestroyObject (movie_ui);
				Main.Instance.EndMission ();
			}
			// For the first 1.35 s, or while isslow holds, the camera backs away along its local
			// negative X at 1 unit per real second, recording where it stops.
			if(slowtime < 1.35 ||isslow){
				Vector3 temp = transform.TransformPoint(-1*Time.deltaTime/Time.timeScale,0,0);
				transform.position = temp;
				CameraendPosition = transform.position;
			}
			else if(slowtime < 3.35f)
			{
				// Half the gap back to the start per real second closes the whole gap over the 2
				// seconds up to 3.35 s. For example, a 4-unit gap moves at 2 units/s.
				Vector3 v3 = (CamerabeginPosition - CameraendPosition)/2;
				transform.position = transform.position + v3 * Time.deltaTime/Time.timeScale;
				Main.Instance.Player.SetVisible(true);
				Main.Instance.Player.ActiveWeapon.gameObject.transform.localPosition = weaponP;
				Main.Instance.Player.ActiveWeapon.gameObject.transform.localEulerAngles = weaponR;
			}else {
				// After 3.35 s the camera snaps to its original position and enemies are told to
				// surrender once.
				transform.position = CamerabeginPosition;
				if(isSurrender==false)
				{
					Main.Instance.MissionManager.EnemyManager.EnemySurrender();
					isSurrender = true;
				}
			}
			transform.LookAt(m_hitPosition);
			if( m_animalRenderer != null )
			{
				// A zero vector means smoothing has not been seeded; the first frame with a
				// renderer copies the current bounds, camera position and look target as starting
				// values.
				if ( m_animalBoundsCenter_Look == Vector3.zero )
				{
					m_animalBoundsCenter_Look = m_animalRenderer.bounds.center;
					m_animalBoundsCenter_Pos = m_animalRenderer.bounds.center;
					m_startPosition = transform.position;
					m_lookTargetStart = m_lookTarget;
				}

				m_animalBoundsCenter_Look = MathUtil.SmoothTo( m_animalBoundsCenter_Look, m_animalRenderer.bounds.center, AnimalTargetSmoothSpeed_Look, deltaTime );
				m_animalBoundsCenter_Pos = MathUtil.SmoothTo( m_animalBoundsCenter_Pos, m_animalRenderer.bounds.center, AnimalTargetSmoothSpeed_Pos, deltaTime );
				Vector3 dirFromAnimal = transform.position  - m_animalBoundsCenter_Pos;
				dirFromAnimal.y = 0;
				dirFromAnimal.Normalize();

				Vector3 hitOffset = dirFromAnimal*4f;
				hitOffset.y = CamDieOffsety;
				Vector3 targetPosition = m_animalBoundsCenter_Pos + hitOffset;

				m_refocusOnAnimalTimer.Update(deltaTime);
				cameraPosition = Vector3.Lerp(m_startPosition, targetPosition, m_refocusOnAnimalTimer );
				m_lookTarget = Vector3.Lerp( m_lookTargetStart, m_animalBoundsCenter_Look, m_refocusOnAnimalTimer );
			}
			slowtime += Time.deltaTime/Time.timeScale;
			// Past 1.3 s the game speed ramps to normal over 0.1 s. Random.Range with an int max
			// excludes the max, so it picks any clip, but the scream list must not be empty.
			if(slowtime > 1.3f&& isslow)
			{
				isslow = false;
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(1f, 0, 0.1f, MathUtil.EInterpType.INTERP_TYPE_LINEAR);
				if(m_target != null)
				{
					if(m_target.GetComponent<Unit>().prop.type != UnitProp.Type.Hostage)
					{
						List<AudioClip> enemyScreamList = SingletonMonoBehaviour<DHSound>.Instance.Final_Enemy_Scream;
						SoundManager.PlaySFX(enemyScreamList[UnityEngine.Random.Range(0,enemyScreamList.Count)], false);
					}
				}
				SoundManager.playSoundZR(SingletonMonoBehaviour<DHSound>.Instance.Final_Enemy_Fall, 0.3f);
			}
	
		}
		else
		{
			if( m_bullet )
			{
				Vector3 bulletPos = m_bullet.transform.position;
				m_lookTarget = bulletPos + (m_hitPosition - bulletPos).normalized * m_lookAheadDist;
				// The bullet moves in a straight line from its start to the hit position by flight
				// progress.
				m_bullet.transform.position = Vector3.Lerp( m_bulletStartPosition, m_hitPosition, m_bulletInterp.Get() );
			}
			
				if(m_bulletInterp.IsDone())
			{
				m_inFinalSloMo = true;
				// The high-priority slow motion is released and speed is set to 1 before ramping
				// to 0.02 over 0.2 s.
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.ResetGameSpeed(PauseManager.Priority.High);
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(1f);  // try to reset game speed to normal first in case it was stuck in slowmo
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(0.02f, 0, .2f, MathUtil.EInterpType.INTERP_TYPE_LINEAR ); //make sure the impact presses into the animals body
				SoundManager.StopSFX();
				m_fovStart = m_fov;
				m_refocusOnAnimalTimer.InterpTo(1.0f, 3.0f, MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN );
				if( m_processHitCollection != null )
				{
					Unit unit_tmp=null;
					// Each hit entry with a unit is notified; entries without a unit are skipped.
					for(int i=0;i<m_processHitCollection.processHitParamsList.Count;i++)
					{
						unit_tmp=m_processHitCollection.processHitParamsList[i].unit;
						if(unit_tmp!=null)
						{
							unit_tmp.Notify_ProcessHitParams_Hit( m_processHitCollection.processHitParamsList[i] );
						}
					}
				}
				// Destroying the pivot also destroys the bullet model parented under it.
				Destroy( m_bullet );
				if(m_target.GetComponent<Unit>().prop.type == UnitProp.Type.Hostage)
				{
					SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.Girl_Cry, false);
				}
			}
			else
			{
				// Real-time phases: close-up until 2.1 s (1.6 + 0.5), acceleration from 2.1 to 2.5
				// s, then the chase.
				float animalDieTime = AnimalTargetSmoothSpeed_Pos;
				float triggerTime =SpeedUpStartTime + .5f;

				
				if(time < animalDieTime)
				{
					if(time > triggerTime)
					{
						// At 2.5 s this gives 0.02 + 0.04 × 0.16 = 0.0264, which becomes 0.00264
						// after bulletspeeds.
						float pauseGameSpeed = 0.02f+ 0.04f*Mathf.Pow(time - triggerTime,2);
						SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(pauseGameSpeed*bulletspeeds, PauseManager.Priority.High);
						//跟随子弹飞行，同时缓慢拉开距离 
						if(lastBulletP == Vector3.zero)
						{
							lastBulletP = m_bullet.transform.position;
						}
						// The camera follows a growing share of the bullet's frame movement: 0.1 ×
						// (t − 2.1), so 2% at 2.3 s.
						transform.position = transform.position + 0.1f* (time -triggerTime)  *(m_bullet.transform.position - lastBulletP) ;
						lastBulletP = m_bullet.transform.position;
						b_c_dis = transform.position - m_bullet.transform.position;
						fov -= Time.deltaTime/Time.timeScale *5.0f;
						// The bullet model shrinks quadratically: at 2.5 s its scale is 1 − 5 ×
						// 0.16 = 0.2.
						float scale = 1- 5.0f * Mathf.Pow(time - triggerTime, 2);
						m_bullet_body.transform.localScale = new Vector3(scale,scale,scale);
						
					}else{
						///从缓慢特写到加速开始
						if(time > 1.5f)
						{
							// After 1.5 s the field of view widens by 120 degrees per real second,
							// and the helper object and the player are hidden.
							fov += Time.deltaTime/Time.timeScale * 120.0f;
							gun.SetActive(false);
							Main.Instance.Player.SetVisible(false);
						}
						SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(0.008f*bulletspeeds, PauseManager.Priority.High);
						// The camera is placed in the bullet's local space. X runs from −1.8 at 0
						// s to −0.2 at 2.1 s. Z runs from −1.6 to −0.6, pulled back by 0.5 × (t −
						// 1.5) after 1.6 s, giving −0.9 at 2.1 s.
						float tempx = -0.2f-1.6f* ( 1-Mathf.Sin(Mathf.PI/2*(time/triggerTime)));
						float tempz = -1.6f+1 * (time/triggerTime);
						if(time > 1.6)
						{
							tempz -= 0.5f*(time-1.5f);
						}
						transform.position = m_bullet.transform.TransformPoint(tempx,0,tempz);
					}
				}
				else
				{
					// The cubic term ramps speed sharply: at 3.0 s it adds 30 × 0.125 = 3.75,
					// total 3.7764, times 0.1 is about 0.378.
					float pauseGameSpeed = 0.02f+ 0.04f*Mathf.Pow(animalDieTime - triggerTime,2) + 30*Mathf.Pow(time - animalDieTime,3);
					SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(pauseGameSpeed*bulletspeeds, PauseManager.Priority.High);
					// While more than 5 units from the hit point, the camera rides at the offset
					// recorded during acceleration.
					if(Vector3.Distance(m_hitPosition, transform.position) > 5.0f)
					{
						transform.position = m_bullet.transform.position + b_c_dis;
					}
					// The field of view narrows by 40 degrees per real second and stops at 50.
					if(fov > 50)
					{
						float temp = fov - Time.deltaTime/Time.timeScale *40.0f;
						if(temp<50)
						{
							temp = 50;
						}
						fov = temp;
					}
				}
			}

			if( m_bullet )
			{
				transform.LookAt( m_bullet.transform.position );
				// The spin is −200 × 1500 = −300000 degrees per scaled second about the model's Z
				// axis.
				m_bullet_body.transform.Rotate(0,0,BulletRotateRate*1500 * Time.deltaTime);
			}
		}

		// The field of view computed this frame is applied to the player camera and kept for the
		// next frame.
		SingletonMonoBehaviour<KTPlayerCamera>.Instance.fovControl.Fov = fov;
		m_fov = fov;
		
		/// Blur effect section start
		float startBlurX = 1.5f;
		float maxBlurX = 2.1f ;
		float endBlurX = SpeedUpEndTime ;
		float imageColorX = 2.8f ;
		BulletFX( time , startBlurX , maxBlurX , endBlurX , imageColorX );
		
		if( m_bullet != null )
		{
			m_bullet.transform.LookAt(m_hitPosition);
			Main.Instance.Player.ActiveWeapon.transform.parent = m_bullet.transform.parent;
		}
	}
	
	/// <summary>
	/// Within the blur window it shows the inner bullet mesh, enables the bullet camera, hides the
	/// model's renderer and turns on blur and the mask camera.
	/// </summary>
	void BulletFX( float _time , float _startBlur , float _maxBlur , float _endBlur , float _maxBrightness  )
	{
		// Blur
		if( _time > _startBlur && _time < _endBlur  )
		{
			if( ! m_subBulletMeshRender.enabled )
				m_subBulletMeshRender.enabled = true;
			
			if( ! SingletonMonoBehaviour<KTPlayerCamera>.Instance.BulletCamera.enabled )
				SingletonMonoBehaviour<KTPlayerCamera>.Instance.BulletCamera.enabled = true;
			
			m_bullet_body.renderer.enabled  = false;
			
			if( ! m_BlurTest.enabled )
			{
				m_BlurTest.enabled = true;
			}
			
			m_MaskCamera.enabled = true;
			
			if( _time <= _maxBlur)
			{
				// Linear ramp from 0.1 to the peak: at 1.8 s, halfway through, iterations are 0.1
				// plus half of (peak − 0.1).
				m_BlurTest.iterations = 0.1f + ( m_MaxIterations - 0.1f )/( _maxBlur - _startBlur ) * ( _time - _startBlur );
			}
			else
			{
				// Mirror ramp back to 0.1 from the peak to the window's end. The mask camera's
				// field of view also grows from 1 toward 60 over 2.1 to 2.8 s, but the window
				// closes at 2.6 s, about 43 degrees.
				m_BlurTest.iterations = m_MaxIterations - ( m_MaxIterations - 0.1f )/( _endBlur - _maxBlur )  * ( _time - _maxBlur );
				if( m_bullet != null )
				{
					m_bullet_mask_trail.enabled = true;
					if( _time < _maxBrightness )
						m_MaskCamera.fieldOfView = 1.0f + 59.0f/( _maxBrightness - _maxBlur ) * ( _time - _maxBlur );
					
				}
			}
		}
		
		// Once the window has passed, iterations are set to zero a single time.
		if( _time > _endBlur && m_BlurTest.iterations != 0  )
		{
			m_BlurTest.iterations = 0f;
		}
		
		/// Blur effect section end	
	}

	/// <summary>
	/// The close path only sets high-priority game speed to 0.04; no bullet, UI or blur is set up.
	/// </summary>
	public void InitClose()
	{
		PauseManager.Priority pausePri = PauseManager.Priority.High;
		SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed( 0.04f , pausePri );
	}

	/// <summary>
	/// m_BlurTest is assigned only on the long path, so the null check covers close shots.
	/// </summary>
	void OnDestroy()
	{	
		if(m_BlurTest != null)
		{
			m_BlurTest.enabled = false;
		}
	}

	void CleanBulletTrail()
	{
		BulletTrail.CleanAll();
	}
	
	/// <summary>
	/// The first call delivers the hits; the surrender call runs once per hit entry, whether or not
	/// it has a unit.
	/// </summary>
	public void CloseUpdate()
	{
		if(!isDie){
		if( m_processHitCollection != null )
		{
			Unit unit_tmp=null;
			for(int i=0;i<m_processHitCollection.processHitParamsList.Count;i++)
			{
				unit_tmp=m_processHitCollection.processHitParamsList[i].unit;
				if(unit_tmp!=null)
				{
						unit_tmp.Notify_ProcessHitParams_Hit( m_processHitCollection.processHitParamsList[i] );
				}
				Main.Instance.MissionManager.EnemyManager.EnemySurrender();
				}
				}
				isDie = true;
				}
				// After 2 real seconds, once, the camera moves along its line to the shot point
				// until it is 5 units away (an 8-unit distance becomes 5). The close-shot menu
				// then appears, with alternate wording for hostages.
				if(m_realTimeAccum > 2 &&!isMenu){
					Main.Instance.Player.control.Notify_StartBulletTime();
					KTPlayerCamera.Instance.fovControl.Fov = KTPlayerCamera.ThirdPersonFov;
				isMenu = true;
						//镜头移动
						Vector3 v = transform.position;
						float d = Vector3.Distance(v,shootPoint);
						transform.position = shootPoint - 5*(shootPoint-v)/d ;
						var curUI = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/CloseShootMenu", typeof(GameObject));
						movie_ui =  Instantiate(curUI) as GameObject;
						if(m_target.GetComponent<Unit>().prop.type == UnitProp.Type.Hostage)
						{
							movie_ui.FindChildByName("Word").SetActive(false);
							movie_ui.FindChildByName("Word1").SetActive(true);
						}
				}
				// After 5 real seconds the game speed returns to 1, the menu is removed and the
				// mission ends, once.
				if(m_realTimeAccum > 5 && !isOverMenu)
				{
						isOverMenu = true;
						SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(1, PauseManager.Priority.High);
						DestroyObject (movie_ui);
						Main.Instance.EndMission ();
				}
	}
}
