using UnityEngine;

/// <summary>
/// The battle HUD ("HUDMenu" under the UI root's HUD): its buttons ask the player's control to
/// shoot, raise the sight, reload and swap; it shows the player's health and the rounds left.
/// </summary>
public class HUDActionHandler : SingletonMonoBehaviour<HUDActionHandler>
{
	public UIButton shootButton;
	public UIButton sightButton;
	public UIButton reloadButton;
	public UIButton swapButton;
	public UIButton PauseButton;
	public GameObject InfoButtonContainer;
	public GameObject ContralMark;
	public GameObject ButtonSpeed;
	public GameObject ButtonTelephoto;
	public GameObject ButtonBullet;
	public UISlider healthBar;
	public UILabel ammoLabel;

	/// <summary>
	/// Shows or hides the HUD's buttons, its info and the view's touch control. The HUD object
	/// itself stays as it is, so the tutorial can bring single parts of a hidden HUD back.
	/// </summary>
	public static void Show(bool show)
	{
		if (Instance == null)
		{
			return;
		}
		UIButton[] buttons = { Instance.shootButton, Instance.sightButton, Instance.reloadButton, Instance.swapButton, Instance.PauseButton };
		foreach (UIButton button in buttons)
		{
			button.gameObject.SetActive(show);
		}
		GameObject[] parts = { Instance.InfoButtonContainer, Instance.ContralMark, Instance.ButtonSpeed, Instance.ButtonTelephoto, Instance.ButtonBullet };
		foreach (GameObject part in parts)
		{
			part.SetActive(show);
		}
		Instance.GetComponent<HUDViewTouchControl>().enabled = show;
	}

	private KTPlayerControl Control
	{
		get { return SingletonMonoBehaviour<Main>.Instance.Player.control; }
	}

	public void OnShoot()
	{
		Control.Shoot();
	}

	/// <summary>
	/// Raises or lowers the sight; in the tutorial's sight step the press also moves the tutorial on.
	/// </summary>
	public void OnSight()
	{
		if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.SightTelescope)
		{
			TeachMenu.Instance.NextButton();
		}
		Control.ToggleSight();
	}

	public void OnReload()
	{
		Control.Reload();
	}

	public void OnSwap()
	{
		Control.SwapWeapon();
	}

	void Update()
	{
		KTPlayer player = SingletonMonoBehaviour<Main>.Instance.Player;
		if (player == null)
		{
			return;
		}
		healthBar.value = player.health / player.healthMax;
		ammoLabel.text = player.ActiveWeapon.Ammo + "/" + player.ActiveWeapon.ConfigData.MagazineCapacity;
	}
}
