/*
 * Refreshes one upgrade row: its name, its level text, and whether the minus and plus buttons
 * work, given the equipped and owned upgrade indices, where -1 stands for the stock part.
 * EnableOrDis only sets a flag, and the flag takes effect on the next UpdateChangePart call, which
 * then greys both buttons to half alpha and turns off their colliders.
 */
using UnityEngine;

public class ChangePart : MonoBehaviour
{
	public UIButton 	Minus;
	public UIButton 	Add;
	public UILabel 		Name;
	public UILabel 		Level;
	bool m_bNeedToDisable = false;


	public void UpdateChangePart(RangedWeaponConfig.eUpgradeType upgrade_type, int equipped, int owned)
	{
		string namestr = RangedWeaponConfig.GetUpgradeTypeString(upgrade_type);
		// A two-character name gets a space between its characters.
		if(namestr.Length == 2) 
			namestr = namestr.Insert(1, " ");
		Name.text = namestr;
		// equipped is zero-based, so index 0 shows as level 1; the text is replaced below when
		// equipped is -1.
		Level.text = string.Format(Localization.Get("等级 {0}"), (equipped+1));
		
		if(equipped == -1)
		{
			Level.text = Localization.Get("原装");
			Minus.SetState(UIButtonColor.State.Disabled, true);
			Minus.GetComponent<BoxCollider>().enabled = false;	
		}
		else
		{
			Minus.SetState(UIButtonColor.State.Normal, true);
			Minus.GetComponent<BoxCollider>().enabled = true;
		}
		
		//更改末端添加可用性
		if(equipped == owned)
		{
			// Plus is disabled when the equipped index already equals the highest owned one.
			Add.SetState(UIButtonColor.State.Disabled, true);
			Add.GetComponent<BoxCollider>().enabled = false;
			
		}
		else
		{
			Add.GetComponent<BoxCollider>().enabled = true;
			Add.SetState(UIButtonColor.State.Normal, true);
		}
		
		//在teachManager环节下让部件显示灰色 并不可用
		if(m_bNeedToDisable)
		{
			Add.GetComponent<BoxCollider>().enabled = false;
			UISprite temp1 = Add.GetComponent<UISprite>();
			temp1.alpha = 0.5f;
			
			Minus.GetComponent<BoxCollider>().enabled = false;
			UISprite temp2 = Minus.GetComponent<UISprite>();
			temp2.alpha = 0.5f;
		} 
		else
		{
			// This branch restores full alpha only; the colliders keep whatever state the checks
			// above gave them.
			UISprite temp1 = Add.GetComponent<UISprite>();
			temp1.alpha = 1.0f;
			
			UISprite temp2 = Minus.GetComponent<UISprite>();
			temp2.alpha = 1.0f;
		}
	}
	
	public void EnableOrDis(bool b)
	{
		m_bNeedToDisable = !b;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
}
