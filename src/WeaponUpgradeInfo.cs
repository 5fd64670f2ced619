/*
 * Shows the weapon's localized name, icon and type on the upgrade page. It also plays the upgrade
 * flourish: a sparkle effect plus an icon scale from 1 to 1.4 and back to 1. SetWeaponInfo must
 * run before StartUpgradeWeaponSpr, since it finds the icon sprite. The scale only advances while
 * the controller's IsUpgrading is true.
 */
using UnityEngine;
using Weapon;

/// <summary>
/// 武器升级信息
/// </summary>
public class WeaponUpgradeInfo : MonoBehaviour
{
		
	/// <summary>
    /// 升级菜单控制器
    /// </summary>
	public WeaponUpgradeController 	ScrUpgradeController;
		
	const string                    effect = "Kill_Shot_FX/Prefabs/GunShop/GunShop_Sparkle";
	
	
	public UILabel 					LabelType;
	UISprite 						m_weaponSprite;
	
	private float _from;
	private float _to;
	/// <summary>
	/// 0 while growing, 1 while shrinking back.
	/// </summary>
	int m_stage;

    private MathUtil.InterpFloat m_moveTimer = new MathUtil.InterpFloat();

    void Start()
    {		
    }

	void Update()
    {
		// m_stage keeps the switch to the shrinking half from firing twice; once stage 1 finishes
		// the timer is done and the scale rests at 1.0.
		if(ScrUpgradeController.IsUpgrading && !m_moveTimer.IsDone()) {
			m_moveTimer.Update(Time.deltaTime);
			float scale = Mathf.Lerp(_from, _to, m_moveTimer.Get());
            m_weaponSprite.transform.localScale = new Vector3(scale, scale, scale);
            if (m_moveTimer.IsDone() && m_stage == 0) {
                WeaponSprStage2();
            }
		}

	}
	
	/// <summary>
    /// 设置武器名称、描述以及类型
    /// </summary>
    public void SetWeaponInfo()
    {
        UILabel label = GetComponent<UILabel>();
        RangedWeaponConfig config = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(ScrUpgradeController.WeaponName);
        
        label.text = Localization.Get(config.DisplayName);
        UISprite backimage = gameObject.FindChildByName("Block").GetComponent<UISprite>();
        // Width is (characters + 1) times the font size, halved in integer math; a 4-character
        // name at font size 20 gives 5 * 20 / 2 = 50.
        int width = (label.text.ToCharArray().Length+1)*label.fontSize/2;
        label.SetDimensions(width,label.height);

        m_weaponSprite = gameObject.FindChildByName("WeaponImage").GetComponent<UISprite>();
        m_weaponSprite.spriteName = ScrUpgradeController.WeaponName;

		// Only four weapon types set the type label; any other type leaves its earlier text.
		if (config.WeaponType == RangedWeaponConfig.eWeaponType.Saw) {
			LabelType.text = Localization.Get("机关枪");
		} else if (config.WeaponType == RangedWeaponConfig.eWeaponType.Rifle) {
			LabelType.text = Localization.Get("狙击枪");
		} else if (config.WeaponType == RangedWeaponConfig.eWeaponType.Shotgun) {
			LabelType.text = Localization.Get("散弹枪");
		} else if (config.WeaponType == RangedWeaponConfig.eWeaponType.AssaultRifle) {
			LabelType.text = Localization.Get("冲锋枪");
		}
    } 
	
	public void StartUpgradeWeaponSpr()
	{
        // Spawns the sparkle 0.3 units toward negative z from the icon, then adds a ParticleTest
        // component if the object lacks one.
        GameObject particleInstance = SingletonMonoBehaviour<EffectsManager>.Instance.SpawnParticleEffect(
            effect,
            m_weaponSprite.transform.position + new Vector3(0, 0, -0.3f),
            Quaternion.identity);
        if (particleInstance.GetComponent<ParticleTest>() == null) {
            particleInstance.AddComponent<ParticleTest>();
        }
        _from = 1.0f;
        _to = 1.4f;
        m_stage = 0;
		m_moveTimer.Set(0f);
		// The timer restarts at 0 and heads for 1; Update uses its value to blend the scale from
		// _from to _to.
		m_moveTimer.InterpTo(1f, 0.5f);
	}

	void WeaponSprStage2()
	{
        _from = 1.4f;
        _to = 1.0f;
        m_stage = 1;
		m_moveTimer.Set(0f);
		m_moveTimer.InterpTo(1f, 0.5f);
	}

}
