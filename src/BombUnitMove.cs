/*
 * Moves a spawned unit along an arc from its start velocities. Once it drops below its start
 * height, it falls to the ground found by a downward raycast and then hands movement to its
 * NavMeshAgent.
 */
using UnityEngine;

public class BombUnitMove : MonoBehaviour {
	public float beginVectory_y = 0f;//y轴初速度
	public float Vectory_x = 0;//x轴初速度
	public float Vectory_z = 0;//z轴初速度
	private Vector3 beginPosition;//起始位置
	private float v_v = 0;//y轴速度
	private Vector3 hit_pos;//射线落脚点
	private float gravity = -9.8f;//重力加速度

	// Use this for initialization
	void Start () {
		beginPosition = transform.position ;
	}
	
	// Update is called once per frame
	void Update () {
		// Returning while paused also avoids dividing by a zero timeScale below.
		if(Time.timeScale == 0) return;
		// Vertical speed loses 10 units per real second, so a starting value of 5 peaks after half
		// a second.
		beginVectory_y -= 10 *Time.deltaTime/Time.timeScale;
		transform.position = transform.position + new Vector3(Vectory_x*Time.deltaTime/Time.timeScale,beginVectory_y*Time.deltaTime/Time.timeScale,Vectory_z*Time.deltaTime/Time.timeScale);
		
		if(transform.position.y < beginPosition.y)
		{
			RaycastHit hit ;
			if(Physics.Raycast(transform.position,-Vector3.up,out hit))
			{
				hit_pos = hit.point;
			}
			// If the ray hits nothing, hit_pos keeps its last value, which starts at the origin.
			if(transform.position.y > (hit_pos.y))
			{
				Vector3 move_y = (v_v*transform.up*Time.deltaTime);
				v_v += gravity*Time.deltaTime;
				this.transform.position += move_y;
			}
			else
			{
				this.gameObject.GetComponent<UnitSpace.Unit>().unitNav.navMeshAgent.enabled = true;
				Destroy(this);
			}
		}
	}
}
