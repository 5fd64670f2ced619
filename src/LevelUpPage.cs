/*
 *    等级提升页面控制脚本
 * 
 *
 */

using UnityEngine;

public class LevelUpPage : MonoBehaviour {

    public UILabel goWord;
    public UILabel lastLevel;
    public UILabel currentLevel;

    public UITexture rainBow;
    public UITexture light1;

    /// <summary>
    /// Gate for toGoOn, set by initLevel or CanGoOn.
    /// </summary>
    private bool isGoOn;
    /// <summary>
    /// Seconds since the last light beam, reset to zero each time one spawns.
    /// </summary>
    private float nexttime;
    // Use this for initialization
    void Start () {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.UI_LevelUp);
	}
	
	// Update is called once per frame
	void Update () {
        // Integer Random.Range yields 0 to 99 and only 0 to 3 pass, so a rainbow spawns on about 4
        // percent of frames.
        int tmp = Random.Range(0, 100);
        if (tmp <= 3) {
            CreatRainBow();
        }
        nexttime += Time.deltaTime;
        if (nexttime > 0.5f) {
            nexttime = 0f;
            CreatLight1();
        }
	}

    //通知等级已经升级
    public void initLevel(int lLevel, int cLevel) {
        // Setting isGoOn here lets the page be dismissed as soon as the levels are shown.
        isGoOn = true;
        lastLevel.text = string.Empty + lLevel;
        currentLevel.text = string.Empty + cLevel;
    }

    public void CanGoOn() {
        isGoOn = true;
    }

    //控制进入下一页
    public void toGoOn() {
        if (isGoOn) {
            OverMenu over = GameObject.Find("OverMenu(Clone)").GetComponent<OverMenu>();
            if(over != null) {
            // selectID 0 continues to the next game and 1 replays it; any other value just closes
            // the page.
            if(over.selectID == 0) {
                over.nextGame();
            }
            else if(over.selectID == 1) {
                over.replayGame();
            }}
            Destroy(gameObject);

        }
    }

    //创建彩虹光
    public void CreatRainBow() {
        // Clones the template under the same parent with the template's scale, spins the clone to
        // a random whole-degree angle and destroys it after one second.
        GameObject obj = Instantiate(rainBow.gameObject, rainBow.gameObject.transform.position, rainBow.gameObject.transform.rotation) as GameObject;
        obj.transform.parent = rainBow.gameObject.transform.parent;
        obj.transform.localScale = rainBow.gameObject.transform.localScale;
        obj.gameObject.SetActive(true);
        obj.transform.Rotate(0, 0, Random.Range(0, 360));
        Destroy(obj, 1f);
    }

    //创建光束
    public void CreatLight1() {
        GameObject obj = Instantiate(light1.gameObject, light1.gameObject.transform.position, light1.gameObject.transform.rotation) as GameObject;
        obj.transform.parent = light1.gameObject.transform.parent;
        // Integer Random.Range(1, 3) gives 1 or 2, so each beam is either the template's size or
        // double it.
        obj.transform.localScale = light1.gameObject.transform.localScale*Random.Range(1,3);
        obj.gameObject.SetActive(true);
        obj.transform.Rotate(0, 0, Random.Range(0, 360));
        // The tween's end angle is a whole number from -40 to 39.
        obj.gameObject.GetComponent<TweenRotation>().to.z = Random.Range(-40, 40);
        Destroy(obj, 2f);
    }
    

    public static void CreatUpLevel(int lLevel, int cLevel) {
        GameObject obj = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/LevelUpPage", typeof(GameObject));
        GameObject newObj = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, obj);
        LevelUpPage tmp = newObj.GetComponent<LevelUpPage>();
        tmp.initLevel(lLevel, cLevel);
    }
}
