/*
 * Lets the player tune the camera turn rate with a slider, mapping slider values 0 to 1 linearly
 * onto rates 0.01 to 0.41. Start loads the saved rate into the slider. ValueChange pushes the
 * slider value back to the camera and the player data. Cancel restores the rate captured on
 * opening.
 */
using UnityEngine;

public class TurnSpeedSet : MonoBehaviour
{
	private float LastTurnRate;
	public UISlider BarSlider;
	public UILabel BarText;
	public UIButton ButtonAdd;
	public UIButton ButtonReduce;
	void Start ()
	{
		SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetPlayerTurnRate();
		// This is the inverse of the mapping in ValueChange: a saved rate of 0.21 gives (0.21 -
		// 0.01) / 0.4 = 0.5.
		BarSlider.value = (SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate - 0.01f) / (0.41f - 0.01f);
		ValueChange ();
		// It is captured after ValueChange, so it holds the rate as recomputed from the slider,
		// and Cancel restores exactly that value.
		LastTurnRate = SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate;
	}

	void Update ()
	{
		if(IsButtonPressed(ButtonAdd)){
			// While a button is held, the slider moves 0.01 every frame, which is about one unit
			// of the label.
			BarSlider.value += 0.01f;
		}
		if (IsButtonPressed (ButtonReduce)) {
			BarSlider.value -= 0.01f;	
		}
	}

	public void ValueChange ()
	{
		BarText.text = "" + (int)(BarSlider.value * 100);
		// A slider value of 0.5 gives 0.5 * 0.4 + 0.01 = 0.21, and the label shows 50.
		SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate = (BarSlider.value) * (0.41f - 0.01f) + 0.01f;
		SingletonMonoBehaviour<Main>.Instance.PlayerData.SetPlayerTurnRate(SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate);
	}
	
	private bool IsButtonPressed (UIButton button)
	{
		if (button != null && button.state == UIButtonColor.State.Pressed) {
			return true;
		}
		
		return false;
	}

	public void ButtonSubmit(){
		Umeng.Analytics.Event("AdjustTouchSensitivity",""+(int)(BarSlider.value * 100));
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		Destroy(gameObject);
	}

	public void ButtonCancel(){
		// Both the saved rate and the camera's rate go back to the one in effect on opening.
		SingletonMonoBehaviour<Main>.Instance.PlayerData.SetPlayerTurnRate(LastTurnRate);
		SingletonMonoBehaviour<KTPlayerCamera>.Instance.TurnRate = LastTurnRate;
		Destroy(gameObject);
	}

	public void ExitGame ()
	{
		Application.Quit();
	}

	public static void CreatSetMenu ()
	{
		// Nothing is created while either menu is open, so a second settings menu isn't stacked.
		// The names carry the (Clone) suffix that Unity gives instantiated objects.
		if (GameObject.Find ("SetMenu(Clone)") == null && GameObject.Find("ExitMenu(Clone)")== null) {
			GameObject gameObj = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset ("Prefabs/Menus/SetMenu", typeof(GameObject));
			NGUITools.AddChild (SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, gameObj);
		}
	}

}
