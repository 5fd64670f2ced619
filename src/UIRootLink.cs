/*
 * Anchors this object's widget to the UI Root object with zero offsets on every side.
 */
using UnityEngine;
public class UIRootLink : MonoBehaviour {
	void Start () {

		transform.gameObject.GetComponent<UIWidget>().SetAnchor(UnityEngine.GameObject.Find("UI Root"), 0, 0, 0, 0);
	}
}
