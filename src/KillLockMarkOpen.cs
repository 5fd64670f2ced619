/*
 * OpenBegin starts the rotation tween, shows the object, its sprite and the label, and plays the
 * unlock sound; 0.8 seconds later OpenOver hides the label and the object again.
 */
using UnityEngine;

public class KillLockMarkOpen : MonoBehaviour {

    public TweenRotation tweenRotation;
    public GameObject LabelSprite;

    public void OpenBegin() {
       
        tweenRotation.enabled = true;
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<UISprite>().enabled = true;
        LabelSprite.SetActive(true);
        this.Invoke("OpenOver", 0.8f);
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.event_unlock);
    }

    public void OpenOver() {
        LabelSprite.SetActive(false);
        this.gameObject.SetActive(false);
    }

}
