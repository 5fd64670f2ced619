/*
 * Runs a prize wheel: clicking start picks a prize sector, then spins the needle into it with a
 * five-second rotation tween. The back and spin colliders stay disabled until the tween finishes.
 * A static flag stops Create from opening a second wheel until ToDestroy clears it.
 */
using UnityEngine;

public class TurnTablePage : MonoBehaviour {
	
	public GameObject needle;
	public GameObject btnStart;

	public BoxCollider backButton;
	public BoxCollider turnButton;

	private TweenRotation mNowTween;

	private int giftID;
	private float[] RangeUp = new float[6];
	private float[] RangeDown = new float[6];

	private static bool isShow = false;
	public static void Create(){
		if(isShow == false){
			isShow = true;
			GameObject tmpObj = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/TurnTablePage", typeof(GameObject));
			NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, tmpObj);
		}
	}

	void Start(){
		UIEventListener listentner = UIEventListener.Get(btnStart);
		listentner.onClick = ClickUIButton;

		// There are six 60-degree sectors centred on 0, 60, ... 300 degrees, each narrowed by 3
		// degrees at both ends so the needle stops clear of a border; for example, sector 1 spans
		// 33 to 87.
		float jianju = 3f;
		RangeUp[0] = 30 - jianju;
		RangeDown[0] = -30 + jianju;

		RangeUp[1] = 90 - jianju;
		RangeDown[1] = 30 + jianju;

		RangeUp[2] = 150 - jianju;
		RangeDown[2] = 90 + jianju;

		RangeUp[3] = 210 - jianju;
		RangeDown[3] = 150 + jianju;

		RangeUp[4] = 270 - jianju;
		RangeDown[4] = 210 + jianju;

		RangeUp[5] = 330 - jianju;
		RangeDown[5] = 270 + jianju;
	}

	private void GetResult(){
		float i = Random.Range (0f, 100f);
		// Draws up to 90 give sector 0, and the remaining tenth give sector 3.
		if(i <= 90){
			giftID = 0;
		}else if(i <= 100){
			giftID = 3;
		}
	}

	void ClickUIButton(GameObject click){
		GetResult ();
		float RotationZ = Random.Range (RangeDown [giftID], RangeUp [giftID]);
		TweenRotation tw = needle.GetComponent<TweenRotation> ();
		TweenRotation rotation = needle.AddComponent<TweenRotation> ();
		rotation.from = new Vector3 (0, 0, tw.transform.localEulerAngles.z);
		// Subtracting 1800 adds five full turns before the needle stops at the chosen angle.
		rotation.to = new Vector3 (0, 0, RotationZ - 360 * 5);
		rotation.duration = 5;
		rotation.callWhenFinished = "DesTween";
		rotation.onFinished.Add (new EventDelegate (DesTween));
		// The curve is copied from the needle's existing tween. A new tween is added for each spin
		// and removed again in DesTween.
		rotation.animationCurve = tw.animationCurve;
		rotation.Play (true);
		mNowTween = rotation;

		backButton.enabled = false;
		turnButton.enabled = false;
	}

	void DesTween(){
		Destroy (mNowTween);
		backButton.enabled = true;
		turnButton.enabled = true;
	}

	public void ToDestroy(){
		isShow = false;
		Destroy(gameObject);
	}
}
