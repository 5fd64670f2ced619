/*
 * A grenade ground marker: Creat instantiates it facing up at a position and schedules its
 * destruction. Until then, two rings spin in opposite directions.
 */
using UnityEngine;

public class GrenadeGround : MonoBehaviour {

	public Transform round1 ;
	public Transform round2 ;

	public static void Creat(Vector3 position ,float destroyTime){
		GameObject g = Instantiate(Resources.Load("effects/GrenadeGround/GrenadeGround")) as GameObject;
		g.transform.forward= Vector3.up;
		g.transform.position = position;
		GrenadeGround grenadeGround = g.GetComponent<GrenadeGround>();

		grenadeGround.Init(destroyTime);
	}

	public void Init(float destroyTime){

		Invoke("ToDestroy",destroyTime);
	}

	void Update () {
		
		// Each ring turns 60 degrees per second, in opposite directions.
		round1.Rotate(0,0,Time.deltaTime*60);
		round2.Rotate(0,0,-Time.deltaTime*60);
		
	}

	void ToDestroy(){

		Destroy(gameObject);
	}
}
