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
	/// Shows or hides the HUD.
	/// </summary>
	public static void Show(bool show)
	{
		if (Instance != null)
		{
			Instance.gameObject.SetActive(show);
		}
	}

	private KTPlayerControl Control
	{
		get { return SingletonMonoBehaviour<Main>.Instance.Player.control; }
	}

	public void OnShoot()
	{
		Control.Shoot();
	}

	public void OnSight()
	{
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
