/*
 * Spawns a spent casing from a Resources prefab just above the player's left-hand slot. It flings
 * the casing sideways and upward with random force and spin, then has Unity destroy it after three
 * seconds.
 */
using UnityEngine;

public class BulletCase : MonoBehaviour {

	public BulletCase() {
	
	}

	public static void Creat()
	{
		GameObject bulletCaseObj = Instantiate(Resources.Load("LIP/Prefabs/Bullet")) as GameObject;
		bulletCaseObj.transform.position = SingletonMonoBehaviour<Main>.Instance.Player.leftHandSlot.transform.position + Vector3.up.normalized*0.1f; 
		bulletCaseObj.rigidbody.AddForce(SingletonMonoBehaviour<Main>.Instance.Player.transform.right.normalized * UnityEngine.Random.Range(130, 150));
		bulletCaseObj.rigidbody.AddForce(Vector3.up.normalized * UnityEngine.Random.Range(40, 70));
		bulletCaseObj.rigidbody.AddTorque(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(0, 100));
        Destroy(bulletCaseObj, 3f);
	}
}
