/*
 * Fills its widget with EnergyCount copies of the EnergyUnit prefab at start, spaced evenly and
 * centred horizontally, a quarter of the height below centre.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour {
    public GameObject EnergyUnit; 
    public int EnergyCount = 10;
    UIWidget widget;

	// Use this for initialization
    void Start()
    {
        widget = transform.GetComponent<UIWidget>();
        Vector2 widgetSize = widget.localSize;
        for (int i = 0; i < EnergyCount; i++)
        {
            GameObject go = Instantiate(EnergyUnit) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            // Each unit's x is its step times the offset from the middle index. For example, width
            // 200 and count 10 give x = 20 * (i - 4.5), running from -90 to 90.
            go.transform.localPosition = new Vector2(widgetSize.x / EnergyCount * (i - (EnergyCount - 1) * 0.5f), -0.25f * widgetSize.y);
            UISprite sprite = go.GetComponent<UISprite>();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
