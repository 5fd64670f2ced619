using UnityEngine;

public class VideoButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides the button when remote config disables videos.
		if(!VideoAD.Instance.IsShow()) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void VideoShow(){
		// Sets the reward before showing, since OnVideoFinish reads giftType when the video ends.
		VideoAD.Instance.giftType = VideoAD.GiftType.Diamond;
		VideoAD.Instance.Show();
	}
}
