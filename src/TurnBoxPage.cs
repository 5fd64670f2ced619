/*
 * Spins a horizontal strip of 250-wide items by tweening its scroll view to the left, and keeps
 * the panel's clip offset opposite the view's position each frame.
 */
using UnityEngine;

public class TurnBoxPage : MonoBehaviour
{

    public UIScrollView scrollView;
    public UIPanel panel;
    public TweenPosition tweenPosition;
    private const float itemCount = 8f;
    private const float itemWidth = 250f;
    private const float round = 6f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        panel.clipOffset = new Vector2(-scrollView.transform.localPosition.x- 232.9969f, panel.clipOffset.y);

    }

    public void TurnBegin()
    {
        float addition = 5;
        tweenPosition.enabled = true;
        tweenPosition.from = scrollView.transform.localPosition;
        // shengyu is x modulo 2000, truncated toward zero. For example, x = -2300 gives -300 and a
        // target of -2300 - (12000 - 300 + 1250) = -15250.
        float shengyu = (scrollView.transform.localPosition.x - (int)(scrollView.transform.localPosition.x / (itemWidth * itemCount)) * (itemWidth * itemCount));
        tweenPosition.to = scrollView.transform.localPosition - new Vector3(itemWidth * itemCount * round + shengyu + addition * itemWidth, 0, 0);
        tweenPosition.ResetToBeginning();
        tweenPosition.Play();
    }

    public void TurnFinish()
    {

    }
}
