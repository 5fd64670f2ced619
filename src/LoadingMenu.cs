using UnityEngine;

/// <summary>
/// The start-up loading screen: goes on to the main scene when loading is done.
/// </summary>
public class LoadingMenu : MonoBehaviour
{
	public void GotoMainScene()
	{
		Application.LoadLevel("Scene");
	}
}
