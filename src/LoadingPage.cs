/*
 * Sets up the loading page. Start logs a page event, turns on interstitials when the remote config
 * value LoadingFullScreen is "1", saves the figure's start position for Replay, stops music, loads
 * the background and shows one of five localized tips. BeginTouch swaps the spinner for the start
 * box.
 */
using UnityEngine;

public class LoadingPage : MonoBehaviour {

    public static string environment;
    public UISprite girl;
    public UISprite girl2;
    public TweenPosition girlTween;
    private Vector3 girlPosition;

    public UITexture bg;
    public UILabel textlabel;
    public UISprite loadingRound;
    public GameObject beginBox;
    public BeginButton beginButton;

	// Use this for initialization
	void Start () {
        Umeng.Analytics.Event("Page", "GameLoadingPage");
        if (UmengGame.GetConfigParamForKey("LoadingFullScreen") == "1") {
            SingletonMonoBehaviour<BusinessApi>.Instance.showInterstitial = true;
        }

        // Saved so Replay can move the figure back before restarting its tween.
        girlPosition = girl.transform.localPosition;
        SoundManager.StopMusic();
        bg.mainTexture = (Texture)Resources.Load("LIP/Texture/bg1");

        // Integer Random.Range(0, 5) returns 0 to 4, so each tip has a one-in-five chance; a roll
        // of 3 reaches the fourth branch.
        float tmp = Random.Range(0, 5);
        if (tmp < 1) {
            textlabel.text = Localization.Get("面对艰巨任务时，使用道具能让你快速通关");
        }
        else if (tmp < 2) {
            textlabel.text = Localization.Get("使用医疗包可恢复生命");
        }
        else if (tmp < 3) {
            textlabel.text = Localization.Get("使用手雷可造成大范围伤害");
        }
        else if (tmp < 4) {
            textlabel.text = Localization.Get("使用火箭筒可造成大范围伤害");
        }
        else {
            textlabel.text = Localization.Get("远距离时请使用狙击枪");
        }
	}

    private void Replay() {
        SoundManager.StopMusic();
        girl.transform.localPosition = girlPosition;
        girlTween.ResetToBeginning();
    }

    public void BeginTouch() {
        beginBox.SetActive(true);
        loadingRound.gameObject.SetActive(false);
    }

    public void BeginGame() {
        beginButton.toStart();
    }
}
