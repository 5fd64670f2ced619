/*
 * A quit-confirmation dialog: OK closes the application and Cancel removes the dialog.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OKButton(){
		Application.Quit();
	}

	public void CancleButton(){
		Destroy (this.gameObject);
	}

	public static void Creat(){
		// Creation is skipped while an exit or settings menu clone is open, so only one of them
		// shows.
		if (GameObject.Find ("ExitMenu(Clone)") == null&& GameObject.Find ("SetMenu(Clone)") == null) {
			GameObject exitMenuPrefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset ("Prefabs/Menus/ExitMenu", typeof(GameObject));
			NGUITools.AddChild (GameObject.Find ("UI Root"), exitMenuPrefab);
		}
	}

}
