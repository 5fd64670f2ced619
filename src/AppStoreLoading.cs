/*
 * While the static isLoading flag is set, shows the loading object and nearly freezes game speed,
 * clearing the flag itself after a 60-second timeout.
 */
using UnityEngine;

public class AppStoreLoading : MonoBehaviour {

	public GameObject loading;
	public static bool isLoading = false;
	float loadingTime = 0;
	void Update () {
	
		if(loadingTime > 0){
			// Dividing by timeScale makes the countdown run in real seconds even while the game is
			// slowed.
			loadingTime -= Time.deltaTime / Time.timeScale;
			if(loadingTime <= 0){
				loadingTime = 0;
				isLoading = false;
			}
		}
		if(isLoading){
			if(!loading.activeSelf){
				loading.SetActive(true);
				loadingTime = 60;
				PauseManager.Instance.SetGameSpeed(0.0001f);
			}
		}else{
			if(loading.activeSelf){
				loading.SetActive(false);
				PauseManager.Instance.SetGameSpeed(1);
			}
		}
	}
}
