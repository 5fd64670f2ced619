/*
 * Start launches a coroutine that loads scene index 0 asynchronously and logs an analytics page
 * start. Until loading finishes, the coroutine logs progress and turns the object 20 degrees on
 * each pass.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

    // Use this for initialization
    void Start() {
        StartCoroutine(loadScene());
        Umeng.Analytics.PageBegin("游戏打开loading");
    }

    // Update is called once per frame
    void Update() {
    }


    IEnumerator loadScene() {
        

        AsyncOperation op = Application.LoadLevelAsync(0);
        op.allowSceneActivation = true;
        while (!op.isDone) {
            Umeng.Analytics.PageEnd("游戏打开loading");
            Debug.Log(op.progress);
            transform.Rotate(0, 0, 20);
            yield return new WaitForEndOfFrame();
        }
    }
}
