/*
 * Moves the camera around a focus point on an elliptical orbit in the XZ plane, with a small
 * vertical sway, in a mode read each frame from the shop controller. In Display mode it orbits by
 * itself, speeding up toward one turn per AroundTime seconds, unless a drag is in progress;
 * dragCamera and dragEnd hand control between the user and the automatic orbit. In Upgrade mode, a
 * SetRotateToPart call starts a one-second eased move of the orbit angle, the ellipse semi-axes
 * and the look-at target, and rotateToPart advances it each frame. setLookingPoint must be called
 * first, because in Display mode Update logs an error and does nothing while the focus point is
 * zero.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
	public ShopMenu.ShopUIController UIController;

	public float AroundTime 				= 18.0f;    //转一圈需要时间
	public float YLength 					= 0.14f;    //y轴摆动距离
	
	private float m_startY;
	
	
	private float m_startAngle;
	private float m_destAngle;
	private bool m_isUpgradeRotate;
	private float m_upgradeTimeCount;
	private float m_upgradeRotateSpeed;
	private float m_preCameraPathA = 0.8f;
	private float m_destCameraPathA = 0.8f;
	private float m_preCameraPathC = 0.8f;
	private float m_destCameraPathC = 0.8f;	
	
	private float m_camera_path_a 			= 0.8f; 	//x² 系数
	private float m_camera_path_b 			= 1.4f;	    //x  系数
	private float m_camera_path_c 			= 0.8f; 	//常数系数			y=ax²+bx+c
	private float m_startTheta				= Mathf.PI;	//起始角度
	private float m_lookAroundTime			= 120f;
	
	private Vector3 m_lookingPoint			= Vector3.zero; //要看的点
	/// <summary>
	/// Shared orbit angle: autoRotate and dragCamera step it in radians, while rotateToPart and
	/// SetCameraInUpgradeType treat it as degrees.
	/// </summary>
	private float angle = -0.5f* Mathf.PI;
    private int m_rotateDir = 1;
	
	private float m_upgradeTotalTime = 1.0f;
	
	private Vector3 m_prePartFocusVector 	= Vector3.zero;
	private Vector3 m_currentFocusVector 	= Vector3.zero;
	private Vector3 m_destPartFocusVector 	= Vector3.zero;
	private bool m_isDragging = false;
	
   
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(UIController.MenuMode == ShopMenu.ShopUIController.eShopMenu.Display)
		{
			if(m_lookingPoint == Vector3.zero)
			{
				Debug.LogError("there is no weapon to show!");
				return;
			}
			
			if(!m_isDragging)
			{
				autoRotate();
			}
		}
		else if(UIController.MenuMode == ShopMenu.ShopUIController.eShopMenu.Upgrade)
		{
			rotateToPart();
		}
	}
	
	public void setLookingPoint(Vector3 point)
	{
		m_lookingPoint = point;
	}
	
	/// <summary>
	/// 自动转
	/// </summary>
	void autoRotate()
	{
		//逐渐加快转速
		if(m_lookAroundTime > AroundTime)
		{
			// Shortens the revolution period by 1% per frame, for example 120 to 118.8 to 117.6
			// seconds, and the clamp stops it exactly at AroundTime.
			m_lookAroundTime = m_lookAroundTime * 0.99f;
			if(m_lookAroundTime < AroundTime)
				m_lookAroundTime = AroundTime;
		}
		
		// This is the fraction of a full turn covered this frame, and it is negative so the angle
		// decreases; with deltaTime 0.02 and an 18-second period it is about -0.00698 rad.
		float deltaAngle = -(2.0f*Mathf.PI)*(Time.deltaTime)/m_lookAroundTime;
		angle = angle + deltaAngle;
		
		transform.position = calPosition(angle) + m_lookingPoint;
		transform.LookAt(m_lookingPoint);
	}
	
	/// <summary>
	///  计算位置
	/// </summary>
	/// <returns>说明: The position.</returns>
	/// <param name="theta_on_xoz">Theta on xoz.</param>
	Vector3 calPosition(float theta_on_xoz)
	{
		float x = 0;
		float y = 0;
		float z = 0;
		// cos(1.5π - θ) equals -sin θ, so y runs from m_startY - 2*YLength up to m_startY; at the
		// initial angle of -π/2, y equals m_startY.
		float theta_on_yoz = 1.5f*(Mathf.PI) - theta_on_xoz; 
		
		
		// x and z use a and c as the semi-axes of the ellipse around the focus point.
		x = m_camera_path_a * Mathf.Sin(theta_on_xoz);
		y = YLength*(Mathf.Cos(theta_on_yoz)) - YLength + m_startY;
		z = m_camera_path_c * (Mathf.Cos(theta_on_xoz));
		
		return new Vector3(x, y, z);
	}
	
	/// <summary>
	/// 拖动屏幕
	/// </summary>
	/// <param name="delta">说明.</param>
	public void dragCamera(Vector2 delta)
	{
		if(UIController.MenuMode != ShopMenu.ShopUIController.eShopMenu.Display)
			return;
		
		m_isDragging = true;
		
		Debug.Log("(x,y,z) = ");
		// A drag upward lowers the camera, and a drag over the full screen height moves it 0.7
		// units before the clamp to 0 to 0.55.
		m_startY -= (delta.y)/(Screen.height)*0.7f;
		m_startY = Mathf.Clamp(m_startY, 0.0f, 0.55f);
		
		// A drag across the full screen width turns the camera through one whole revolution.
		float theta_ahead = delta.x/Screen.width*(Mathf.PI*2f);
		angle = angle+theta_ahead;
		
		transform.position = calPosition(angle) + m_lookingPoint;
		transform.LookAt(m_lookingPoint);
	}
	
	public void dragEnd()
	{
		m_isDragging = false;
		// Resets to the slow 120-second period so that the automatic orbit resumes gently and then
		// speeds up again.
		m_lookAroundTime = 120f;
	}
	
	public void SetRotateToPart(float dest_angle, Vector3 dest_pos)
	{
		m_destAngle = dest_angle;
		m_destPartFocusVector = dest_pos;
		
		// The first part transition starts looking from the weapon focus point; later ones start
		// from wherever the previous transition left the focus.
		if(m_currentFocusVector.Equals(Vector3.zero))
		{
			m_prePartFocusVector = m_lookingPoint;
		}
		else
		{
			m_prePartFocusVector = m_currentFocusVector;
		}
		
		// Start of the angle interpolation that rotateToPart runs toward m_destAngle.
		m_startAngle = angle;
		m_upgradeRotateSpeed = (m_destAngle - (angle%360)) / m_upgradeTotalTime;

		m_upgradeTimeCount = 0;
		m_isUpgradeRotate = true;
	}
	
	/// <summary>
	/// Same as the overload above, but it also tweens the ellipse semi-axes a and c toward axis.x
	/// and axis.y; the other overload leaves the previous axis targets in place.
	/// </summary>
	public void SetRotateToPart(float dest_angle, Vector3 dest_pos, Vector2 axis)
	{
		m_destAngle = dest_angle;
		m_destPartFocusVector = dest_pos;
		
		if(m_currentFocusVector.Equals(Vector3.zero))
		{
			m_prePartFocusVector = m_lookingPoint;
		}
		else
		{
			m_prePartFocusVector = m_currentFocusVector;
		}
		
		m_startAngle = angle;
		m_upgradeRotateSpeed = (m_destAngle - (angle%360)) / m_upgradeTotalTime;
		m_upgradeTimeCount = 0;
		
		m_preCameraPathA = m_camera_path_a;
		m_preCameraPathC = m_camera_path_c;
		
		m_destCameraPathA = axis.x;
		m_destCameraPathC = axis.y;
		
		
		m_isUpgradeRotate = true;
	}
	
	public void rotateToPart()
	{
		if(m_isUpgradeRotate)
		{
			m_upgradeTimeCount += Time.deltaTime;
			// Ease-out cubic: halfway through (t = 0.5) the ratio is already 0.875. Lerp and Slerp
			// clamp a ratio past 1, so the last frame lands exactly on the targets.
			float ratio = 1-Mathf.Pow(1-m_upgradeTimeCount/m_upgradeTotalTime, 3);

			m_camera_path_a = Mathf.Lerp(m_preCameraPathA, m_destCameraPathA, ratio);
			m_camera_path_c = Mathf.Lerp(m_preCameraPathC, m_destCameraPathC, ratio);
			
			angle = Mathf.Lerp(m_startAngle, m_destAngle, ratio);
			float theta = angle*Mathf.PI/180f;
			// The angle is converted from degrees to radians before calPosition uses it.
			transform.position = calPosition(theta) + m_lookingPoint;
			
			// transform.LookAt 如果焦点变化过慢，会有“指数”奇点，只能将焦点的影响拆分开
			m_currentFocusVector = Vector3.Slerp(m_prePartFocusVector, m_destPartFocusVector, ratio); //拆分出球面插值过后赋值给临时交换变量，避免指数奇点
			transform.LookAt(m_currentFocusVector);
			
			// When the move ends, its destinations become the starting values of the next
			// transition.
			if(m_upgradeTimeCount >= m_upgradeTotalTime)
			{
				m_isUpgradeRotate = false;
				m_prePartFocusVector = m_destPartFocusVector;
				
				m_preCameraPathA = m_destCameraPathA;
				m_preCameraPathC = m_destCameraPathC;
			}				
		}
	}
	
	public void SetCameraInUpgradeType()
	{
		// With m_startTheta equal to π this sets the angle to 270, read as degrees by
		// rotateToPart.
		angle = m_startTheta * 270 / Mathf.PI;
		transform.position = m_lookingPoint + new Vector3(-m_camera_path_a, 0, 0);
		transform.LookAt(m_lookingPoint);
		m_startY = 0.3f;
		gameObject.GetComponent<GunShopBlur>().enabled = false;
	}
	
	public void SetCameraAixsAC(float axis_a, float axis_c)
	{
		
	}
	
	public void SetCameraInSelectType()
	{
		m_startY = 0.15f;
		// Places the camera at 138 degrees, converted to radians, without changing the stored
		// angle.
		transform.position = calPosition(Mathf.PI*138/180) + m_lookingPoint;
		transform.LookAt(m_lookingPoint);
		gameObject.GetComponent<GunShopBlur>().enabled = true;
	}
	
}
