/*
 * Offers a random tool as a video reward; Creat opens the page only when the online config value
 * VideoTool is "1".
 */
using UnityEngine;

public class VideoToolPage : MonoBehaviour {

	public UISprite toolSprite;

	public static void Creat(){
		if (UmengGame.GetConfigParamForKey ("VideoTool") == "1") {
			GameObject gameObj = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset ("Prefabs/Menus/VideoToolPage", typeof(GameObject));
			NGUITools.AddChild (SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, gameObj);
		}
	}

	void Start () {
		// The int overload returns 0, 1 or 2 with equal chance, so each tool is picked a third of
		// the time. The choice is written to VideoAD, so OnVideoFinish grants the same tool the
		// page shows.
		float tmp = Random.Range (0, 3);
		if (tmp < 1) {
			toolSprite.spriteName = "GiftGet1";
			VideoAD.Instance.giftType = VideoAD.GiftType.Grenade;
		} else if (tmp < 2) {
			toolSprite.spriteName = "GiftGet2";
			VideoAD.Instance.giftType = VideoAD.GiftType.RPG;
		}else{
			toolSprite.spriteName = "GiftGet3";
			VideoAD.Instance.giftType = VideoAD.GiftType.Health;
		}
	}
	

	public void GoButton(){
		VideoAD.Instance.Show();
		Destroy(gameObject);
	}

	public void closeButton(){
		Destroy(gameObject);
	}
}
