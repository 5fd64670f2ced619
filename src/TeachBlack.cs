using UnityEngine;

/// <summary>
/// The black screen that hides a level load in the tutorial: doorClose fades it in, doorOpen fades
/// it out and then hides it.
/// </summary>
public class TeachBlack : MonoBehaviour
{
	public TweenAlpha fade;

	public void doorClose()
	{
		CancelInvoke("Hide");
		gameObject.SetActive(true);
		fade.PlayForward();
	}

	public void doorOpen()
	{
		fade.PlayReverse();
		Invoke("Hide", fade.duration);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
