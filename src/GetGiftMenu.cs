/*
 * Shows the rewards of one medal unit and grants them when the player claims them. Init chooses a
 * large or small panel and fills its Gift slots with an icon, a name and a count for each gift id.
 * GetGift credits each gift, marks the medal as got, refreshes the top menu label, logs the claim
 * and closes the menu. GetButton closes the menu without granting anything.
 */
using System;
using UnityEngine;

public class GetGiftMenu : MonoBehaviour
{
	public GameObject BackBig;

	public GameObject BackSmall;

	public GameObject[] GiftList = new GameObject[3];

	public OverGiftShow OverGift;

	private MadelDataManager.MadelDataUnit unit;

	private int madelID;

	public void Init(MadelDataManager.MadelDataUnit Unit_, int madelId_)
	{
		this.unit = Unit_;
		this.madelID = madelId_;
		// The loop below decides which panel to use by whether BackBig is active, so that choice
		// depends on BackBig starting inactive.
		if (this.unit.giftList.Count > 2)
		{
			this.BackBig.SetActive(true);
		}
		else
		{
			this.BackSmall.SetActive(true);
		}
		for (int i = 0; i < this.unit.giftList.Count; i++)
		{
			GameObject panel = this.BackBig;
			if (!panel.activeSelf)
			{
				panel = this.BackSmall;
			}
			GameObject slot = panel.FindChildByName("Gift" + (i + 1));
			// The icon sprite is named from the gift id, so id 5 gives GiftGet5. Ids outside 1 to
			// 5 leave the name in the label empty.
			slot.GetComponent<UISprite>().spriteName = "GiftGet" + this.unit.giftList[i];
			string giftName = string.Empty;
			if (this.unit.giftList[i] == 1)
			{
				giftName = Localization.Get("手雷");
			}
			if (this.unit.giftList[i] == 2)
			{
				giftName = Localization.Get("火箭筒");
			}
			if (this.unit.giftList[i] == 3)
			{
				giftName = Localization.Get("医疗包");
			}
			if (this.unit.giftList[i] == 4)
			{
				giftName = Localization.Get("体力");
			}
			if (this.unit.giftList[i] == 5)
			{
				giftName = Localization.Get("宝石");
			}
			slot.FindChildByName("Label").GetComponent<UILabel>().text = string.Empty + giftName + " X " + this.unit.giftCountList[i];
			// With a single gift, its slot is moved to x = 0, and the first object named Gift2
			// under this menu is hidden.
			if (this.unit.giftList.Count == 1 && i == 0)
			{
				slot.transform.localPosition = new Vector3(0f, slot.transform.localPosition.y, slot.transform.localPosition.z);
				base.gameObject.FindChildByName("Gift2").SetActive(false);
			}
		}
	}

	public void GetGift()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		for (int i = 0; i < this.unit.giftList.Count; i++)
		{
			// Each entry is handled on its own, with its count taken from giftCountList at the
			// same index: 1 adds ToolTelephoto, 2 adds ToolSlow, 3 adds ToolBullet, 4 adds energy
			// and 5 adds hard currency.
			if (this.unit.giftList[i] == 1)
			{
				Main.Instance.PlayerData.AddToolCurrency(Enums.eTool.ToolTelephoto, this.unit.giftCountList[i]);
			}
			if (this.unit.giftList[i] == 2)
			{
				Main.Instance.PlayerData.AddToolCurrency(Enums.eTool.ToolSlow, this.unit.giftCountList[i]);
			}
			if (this.unit.giftList[i] == 3)
			{
				Main.Instance.PlayerData.AddToolCurrency(Enums.eTool.ToolBullet, this.unit.giftCountList[i]);
			}
			if (this.unit.giftList[i] == 4)
			{
				EnergyManage.AddEnergy(this.unit.giftCountList[i]);
			}
			if (this.unit.giftList[i] == 5)
			{
				Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, this.unit.giftCountList[i], PlayerData.eCurrencyFrom.Gifting, null);
				Umeng.GA.Bonus(this.unit.giftCountList[i], Umeng.GA.BonusSource.Source2);
			}
		}
		Main.Instance.PlayerData.SetMadelGot(string.Empty + this.madelID, true);
		SingletonMonoBehaviour<TopMenu>.Instance.UpDataMadelLable();
		Umeng.Analytics.Event("MadelGet", string.Empty + this.madelID);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void GetButton()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
