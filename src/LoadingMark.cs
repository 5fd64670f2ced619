/*
 *     主菜单logo 打开时的 呼吸闪烁 和 扫描光效旋转 负责脚本
 * 
 * 
 */
using UnityEngine;

public class LoadingMark : MonoBehaviour {

    public Transform mark;

    private float realTime;

	// Use this for initialization
	void Start () {
        transform.localScale = new Vector3(8000, 8000, 8000);
    }
	
	// Update is called once per frame
	void Update () {
        realTime += Time.deltaTime;
        // Scale starts at 8000 in Start, then shrinks linearly: 6000 at 0 s and 4000 at 0.5 s,
        // where it is clamped. For example, at 0.25 s it is 5000.
        float size = 4000f + (0.5f - realTime) * 4000f;
        if (size < 4000f) {
            size = 4000f;
        }
        transform.localScale = new Vector3(size, size, size);
        // The mark spins at 360 degrees per second during the first half second, then at 90.
        if (realTime <= 0.5f) {
            mark.Rotate(0, 0, 360 * Time.deltaTime);
        }
        else {
            mark.Rotate(0, 0, 90 * Time.deltaTime);
        }
	}
}
