/*
 * Shows one text popup at a time. Creat destroys any object named GetWordEffect, adds the menu
 * prefab under the UI root, renames the copy so the next lookup finds it, and sets its label.
 * Start plays a sound once the copy starts.
 */
using UnityEngine;

public class GetWordEffect : MonoBehaviour {
    public UILabel label;

	// Use this for initialization
	void Start () {
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.UI_Gold);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void toDestroy() {
        Destroy(gameObject);
    }

    public static void DestoryGetWord() {
        GameObject existing = GameObject.Find("GetWordEffect");
        if (existing != null) {
            Destroy(existing);
        }
    }

    public static void Creat(string text) {
        GameObject existing = GameObject.Find("GetWordEffect");
        if (existing != null) {
            Destroy(existing);
        }
        GameObject prefab = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/GetWordEffect", typeof(GameObject));
        GameObject newObj = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, prefab);
        newObj.name = "GetWordEffect";
        newObj.GetComponent<GetWordEffect>().label.text = text;
    }

}
