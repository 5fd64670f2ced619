/*
 * Endlessly rotates this object a quarter turn about x and back, eased, starting after 0.4
 * seconds.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
