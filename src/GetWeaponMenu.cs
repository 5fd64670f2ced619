/*
 * Drives the screen shown when the player gets a new weapon. InitGetWeaponMenuWithWeapon hides the
 * top menu and activates the GettingWeapon object, linking it back to this menu. It fills the name
 * and type labels while keeping them and the continue button hidden, and plays the buy sound.
 * ShowsWeaponInfo later reveals them with restarted tweens, drag input goes to GettingWeapon, and
 * GotoWeaponSelectMenu opens weapon selection for this weapon and restores the top menu.
 */
using UnityEngine;

public class GetWeaponMenu : MonoBehaviour 
{
	public ShopMenu.ShopUIController ScrShopUIController;
	public GameObject ParticleRef;
	public GameObject ObjContinueButton;
	public GameObject ObjWeaponName;
	public GameObject ObjWeaponType;
	
	GameObject m_topMenu;
	GettingWeapon ScrGettingWeapon;
	
	string m_weaponName;
	string m_weaponDisplayName;
	RangedWeaponConfig.eWeaponType m_weaponType;
	
	
	float m_timeCount = 0;
	
	public void InitGetWeaponMenuWithWeapon(string weapon_name)
	{

		m_topMenu = GameObject.Find("TopMenu");
		
		if(m_topMenu != null)
		{
			m_topMenu.SetActive(false);
		}
		// GameObject.Find only sees active objects, so GettingWeapon must already be active in the
		// scene for this lookup to work.
		ScrGettingWeapon = GameObject.Find("GettingWeapon").GetComponent<GettingWeapon>();
		ScrGettingWeapon.gameObject.SetActive(true);

		ScrGettingWeapon.ScrGetWeapon = this;

		ScrGettingWeapon.InitGetWeaponMenuWithWeapon( weapon_name);
		
		m_weaponName = weapon_name;
		m_weaponDisplayName = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(weapon_name).DisplayName;
		m_weaponType = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(weapon_name).WeaponType;
		ObjContinueButton.SetActive(false);
		ObjWeaponName.SetActive(false);
		ObjWeaponType.SetActive(false);
		
		ObjWeaponName.GetComponent<UILabel>().text =   m_weaponDisplayName;
		ObjWeaponType.GetComponent<UILabel>().text =   m_weaponType.ToString();

		// The type label defaults to the enum name; Rifle and Saw are replaced by localized text.
		if(m_weaponType == RangedWeaponConfig.eWeaponType.Rifle)
		{
			ObjWeaponType.GetComponent<UILabel>().text =  Localization.Get("狙击枪");
		}
		else if(m_weaponType == RangedWeaponConfig.eWeaponType.Saw)
		{
			ObjWeaponType.GetComponent<UILabel>().text =  Localization.Get("机关枪");
		}
		
		
		SoundManager.PlaySFX( SingletonMonoBehaviour<DHSound>.Instance.fx_buy_gun);
		
	}
	
	public void GotoWeaponSelectMenu()
	{
		
		ScrShopUIController.EnterSelectWeaponMenuWithTypeAndName(m_weaponType,m_weaponName);

		if(m_topMenu != null)
		{
			m_topMenu.SetActive(true);
		}
		// While the tutorial is in the WeaponOK state, this also advances the teaching menu's
		// sniper step.
		if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.WeaponOK)
		{
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	public void ShowsWeaponInfo()
	{
		ObjContinueButton.SetActive(true);
		ObjWeaponName.SetActive(true);
		ObjWeaponType.SetActive(true);
		
		// Each tween is reset before playing forward so the reveal animation restarts from the
		// beginning every time.
		ObjContinueButton.GetComponent<TweenAlpha>().ResetToBeginning();
		ObjContinueButton.GetComponent<TweenScale>().ResetToBeginning();
		ObjContinueButton.GetComponent<TweenAlpha>().PlayForward();
		ObjContinueButton.GetComponent<TweenScale>().PlayForward();
		ObjWeaponName.GetComponent<TweenAlpha>().ResetToBeginning();
		ObjWeaponName.GetComponent<TweenScale>().ResetToBeginning();
		ObjWeaponName.GetComponent<TweenAlpha>().PlayForward();
		ObjWeaponName.GetComponent<TweenScale>().PlayForward();
		
		ObjWeaponType.GetComponent<TweenAlpha>().ResetToBeginning();
		ObjWeaponType.GetComponent<TweenScale>().ResetToBeginning();
		ObjWeaponType.GetComponent<TweenAlpha>().PlayForward();
		ObjWeaponType.GetComponent<TweenScale>().PlayForward();
		
	}
	
	public void DragGun(Vector2 delta)
	{
		ScrGettingWeapon.DragGun(delta);
	}
	
	public void DragEnd()
	{
		ScrGettingWeapon.DragEnd();
	}
	
	
}
