using UnityEngine;

public class MadelPage : MonoBehaviour {

    public TweenPosition tweenPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Replays the slide-in from the start each time the page is shown.
    /// </summary>
    void OnEnable()
    {
        tweenPosition.ResetToBeginning();
        tweenPosition.Play();
    }
}
