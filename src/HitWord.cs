/*
 * Shows one hit badge at a time. Create removes any object named HitWord(Clone), adds the prefab
 * under the UI root and calls Init, which picks the sprite by hit type, resets the alpha and scale
 * tweens and restarts the timer. Update destroys the badge once more than two seconds have
 * accumulated.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitWord : MonoBehaviour {

    public UISprite sprite;
    public TweenAlpha alpha;
    public TweenScale scale;
    public UILabel hitword;

    public HitType hitType;
    private float realtime;
    


    //=========================

    public enum HitType { 
       Head = 0,
       Explorer,
       Normal,
    }

    //========================

    public void Init(HitType type, int count = 0) {
        hitType = type;
        if (type == HitType.Explorer) {//爆炸
            sprite.spriteName = "badge_bomb";
        }

        if (type == HitType.Normal) {//连击
             // Counts above 9 are capped, so a count of 12 picks sprite "badge_multi9" and a count
             // of 0 picks "badge_multi0".
             if (count > 9) {
                 count = 9;
             }
             sprite.spriteName = "badge_multi" + count.ToString();
        }

        // Head hits keep the prefab's sprite and only tint the emptied label red.
        hitword.text = string.Empty;
        if (type == HitType.Head) {//暴击
            hitword.color = Color.red;
        }

        realtime = 0f;
        // The sprite starts invisible at unit scale so the tweens replay from their start on every
        // Init.
        sprite.alpha = 0f;
        sprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        alpha.ResetToBeginning();
        scale.ResetToBeginning();
    }

    void Update() {
        realtime += RealtimeTime.deltaTime;
        if (realtime > 2f) {
            Destroy(gameObject);
        }
    }

    public void HitSound() {
        List<AudioClip> list = SingletonMonoBehaviour<DHSound>.Instance.char_player_grand;
    }

    public static void Clear() {
        GameObject hit = GameObject.Find("HitWord(Clone)");
        if (hit != null) {
            Destroy(hit);
        }

    }

    public static void Create(HitType type, int count = 0) {
        GameObject hit = GameObject.Find("HitWord(Clone)");
        if (hit != null) {
            Destroy(hit);
        }
        GameObject prefab = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/HitWord", typeof(GameObject));
        GameObject newObj = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, prefab);
        hit = newObj;
        HitWord hitWord = hit.GetComponent<HitWord>();
        hitWord.Init(type, count);
    }

}
