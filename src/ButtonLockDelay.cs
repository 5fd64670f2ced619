/*
 * Disables the attached button for locktime seconds when toLock is called, and ignores calls while
 * it is already disabled.
 */
using UnityEngine;
using System.Collections;

public class ButtonLockDelay : MonoBehaviour {

	UIButton button;

	public float locktime = 0.5f;
	// Use this for initialization
	void Start () {
		button = this.gameObject.GetComponent<UIButton>();
	}
	
	public void toLock(){
		if(button && button.enabled){
			button.enabled = false;
			StartCoroutine(unLock());
		}
	}
	
	IEnumerator unLock(){
		yield return new WaitForSeconds(locktime);
		button.enabled = true;
	}
}
