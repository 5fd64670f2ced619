using UnityEngine;

/// <summary>
/// The player's view (the scene's "PlayerCamera", the main camera): it stands at the player's eye,
/// over the shoulder out of the sight, turns with drags on the battle screen, zooms by its field of
/// view and sways with the weapon in the sight. Disabled, it leaves the camera to whoever moves it.
/// </summary>
public class KTPlayerCamera : SingletonMonoBehaviour<KTPlayerCamera>, ISightedObject
{
	public const float ThirdPersonFov = 60f;

	/// <summary>
	/// The camera's field of view, set directly or from a sight's zoom power.
	/// </summary>
	public class FovControl
	{
		private readonly Camera m_camera;

		public FovControl(Camera camera)
		{
			m_camera = camera;
		}

		public float Fov
		{
			get { return m_camera.fieldOfView; }
			set { m_camera.fieldOfView = value; }
		}

		/// <summary>
		/// The view through a sight of this power: power 1 is the plain 60 degree view, power 4
		/// shows a quarter of its width.
		/// </summary>
		public float CalcFovFromPower(float power)
		{
			return 2f * Mathf.Atan2(Mathf.Tan(ThirdPersonFov * 0.5f * Mathf.Deg2Rad), Mathf.Max(power, 1f)) * Mathf.Rad2Deg;
		}
	}

	public Camera BulletCamera;
	public Camera MaskCamera;
	/// <summary>
	/// Degrees turned per pixel dragged in the plain view; zoomed in, turns slow down with the view.
	/// </summary>
	public float TurnRate = 0.21f;
	public Vector3 eyeOffset = new Vector3(0f, 1.6f, 0f);
	public Vector3 thirdPersonOffset = new Vector3(0.4f, 0.1f, -1.2f);
	public float maxPitch = 60f;
	/// <summary>
	/// Degrees the sight drifts at full sway in the plain view.
	/// </summary>
	public float swayDegrees = 2f;

	public FovControl fovControl;
	/// <summary>
	/// Runs from 0 to 1 through a field of view transition.
	/// </summary>
	public MathUtil.InterpFloat fovTimer = new MathUtil.InterpFloat(1f, MathUtil.EInterpType.INTERP_TYPE_LINEAR);

	private float m_fovFrom;
	private float m_fovTo;
	private float m_yaw;
	private float m_pitch;
	private float m_shakeTime;
	private Transform m_focus;
	private float m_focusTime;

	void Awake()
	{
		fovControl = new FovControl(camera);
	}

	public bool IsFovInTransition
	{
		get { return !fovTimer.IsDone(); }
	}

	public void FovTransitionTo(float fov, float time)
	{
		m_fovFrom = fovControl.Fov;
		m_fovTo = fov;
		fovTimer.Set(0f);
		fovTimer.InterpTo(1f, time);
	}

	/// <summary>
	/// Turns the view with the battle screen's drags.
	/// </summary>
	public void AddOnDrag()
	{
		TouchInput.Instance.dragAction -= OnDrag;
		TouchInput.Instance.dragAction += OnDrag;
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled)
		{
			return;
		}
		float rate = TurnRate * fovControl.Fov / ThirdPersonFov;
		m_yaw += delta.x * rate;
		m_pitch = Mathf.Clamp(m_pitch - delta.y * rate, -maxPitch, maxPitch);
	}

	/// <summary>
	/// The plain view along the way the node faces.
	/// </summary>
	public void ResetView(Transform node)
	{
		m_yaw = node.eulerAngles.y;
		m_pitch = 0f;
		m_focusTime = 0f;
		fovTimer.Set(1f);
		fovControl.Fov = ThirdPersonFov;
	}

	/// <summary>
	/// Holds the view on the target for the time.
	/// </summary>
	public void Focus(Transform target, float time)
	{
		m_focus = target;
		m_focusTime = time;
	}

	public void Shake()
	{
		m_shakeTime = 0.3f;
	}

	/// <summary>
	/// Where an enemy's laser sight ends: the player's eye.
	/// </summary>
	public Vector3 SightPoint()
	{
		return transform.position;
	}

	/// <summary>
	/// Steps a field of view transition; the player's control calls it every frame, so a zoom goes
	/// on while the view is disabled (the tutorial holds the view on its target).
	/// </summary>
	public void UpdateFov()
	{
		if (!fovTimer.IsDone())
		{
			fovTimer.Update(Time.deltaTime);
			fovControl.Fov = Mathf.Lerp(m_fovFrom, m_fovTo, fovTimer.Get());
		}
	}

	void LateUpdate()
	{
		KTPlayer player = Main.Exists ? Main.Instance.Player : null;
		if (player == null || !player.gameObject.activeInHierarchy)
		{
			return;
		}
		Quaternion view = Quaternion.Euler(m_pitch, m_yaw, 0f);
		if (m_focusTime > 0f && m_focus != null)
		{
			m_focusTime -= Time.deltaTime;
			view = Quaternion.LookRotation(m_focus.position - transform.position);
		}
		Vector3 offset = thirdPersonOffset;
		if (player.control.EnableSight)
		{
			offset = Vector3.zero;
			float sway = player.ActiveWeapon.ConfigData.Sway * swayDegrees * fovControl.Fov / ThirdPersonFov;
			view *= Quaternion.Euler(sway * Mathf.Sin(Time.time * 0.9f), sway * Mathf.Sin(Time.time * 1.3f), 0f);
		}
		transform.rotation = view;
		transform.position = player.transform.position + eyeOffset + view * offset;
		if (m_shakeTime > 0f)
		{
			m_shakeTime -= Time.deltaTime;
			transform.position += Random.insideUnitSphere * 0.05f;
		}
	}
}
