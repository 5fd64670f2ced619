/*
 * Shows a countdown ring and number for a given time. CreatTimeRound builds it from a prefab under
 * the UI root and calls Init at once.
 */
using UnityEngine;
using System.Collections;

public class TimeRound : MonoBehaviour
{
    public UISprite round;
    public UILabel number;

    private float times = 0f;

    private float totalTime = 0f;
    
    void Start()
    {

    }

    void Update()
    {
        times -= Time.deltaTime;

        number.text = times.ToString("F1");
        // The fill grows from 0 to 1 as time runs out: with 4 s in total and 1 s left, it is 1 −
        // 1/4 = 0.75.
        round.fillAmount = 1f - times / totalTime;

        // Destroyed on the first frame the remaining time drops below 0.
        if (times < 0f)
        {
            Destroy(gameObject);
        }
    }

    public void Init(float times_)
    {
        times = times_;

        totalTime = times_;

        StartCoroutine(ShowRound());
    }

    private IEnumerator ShowRound()
    {
       // The sprite on this object becomes fully opaque 0.3 s after Init.
       yield return new WaitForSeconds(0.3f);
       gameObject.GetComponent<UISprite>().alpha = 1f;
    }

    public static void CreatTimeRound(float times_)
    {
        GameObject prefab = (GameObject)Main.Instance.ResourceManager.LoadAsset("LIP/Prefabs/TimeAround", typeof(GameObject));
        GameObject item = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, prefab);

        item.GetComponent<TimeRound>().Init(times_);
    }

    public static void Clear()
    {
        // Finds an instance by its clone name and destroys it; GameObject.Find returns only one
        // match.
        GameObject timeAround = GameObject.Find("TimeAround(Clone)");

        if (timeAround != null)
        {
            GameObject.Destroy(timeAround);
        }
    }
}
