/*
 * Endlessly moves this object 2 units along x and back, eased, starting after 0.1 seconds.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
