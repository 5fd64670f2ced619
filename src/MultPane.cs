/*
 * Singleton overlay showing a countdown bar and a multiplier count; it starts hidden and show
 * drives both.
 */
using UnityEngine;

public class MultPane : SingletonMonoBehaviour<MultPane>
{
    public UISprite bar;
    public UILabel multNumber;
    public UISprite effectWord;

    // Use this for initialization
    void Start () {
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The bar assumes a five-second window, so time 2.5 fills half; a time of zero or below hides
    /// the pane.
    /// </summary>
    public void show(float time, int count)
    {
        bar.fillAmount = time / 5.0f;
        multNumber.text = string.Empty + count;
        if (time > 0f)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public static void Create()
    {
        GameObject multPanePrefab = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/MultPane", typeof(GameObject));
        NGUITools.AddChild(Main.Instance.UIRoot.gameObject, multPanePrefab);
    }
}
