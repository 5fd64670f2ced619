/*
 * Builds a scrolling list of weapon cards ordered by price, with one page dot for every two cards.
 * Start first sorts the config's weapon names into rangedWeaponNames, then calls CreatWeaponList.
 * CreatWeaponList clears both grids, spawns a GameShopWeaponItem for each shown weapon, and
 * reopens the grids a moment later. ResetList runs on enable and when ChangeWeaponPage closes; it
 * refreshes the existing cards through ResetInfo without rebuilding them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameWeaponShop : MonoBehaviour
{
	public enum WeaponType
	{
		Normal,
		Special
	}

	public UIGrid weaponGrid;

	public UISprite weaponItem;

	public UIGrid dotGird;

	public UISprite dot;

	public UICenterOnChild centerOnChild;

	public GameWeaponShop.WeaponType weaponType;

	/// <summary>
	/// Holds the names in display order: soft-currency weapons by rising price, then hard-currency
	/// weapons by rising price.
	/// </summary>
	private List<string> rangedWeaponNames = new List<string>();

	private void Start()
	{
		this.SortWeaponNameList();
		this.CreatWeaponList(this.weaponType);
	}

	private void SortWeaponNameList()
	{
		// The config manager hands out a copy of its list, and matched names are removed from that
		// copy, so it is emptied as it sorts.
		List<string> rangedWeaponNames = SingletonMonoBehaviour<ConfigDataManager>.Instance.RangedWeaponNames;
		List<int> softCosts = new List<int>();
		List<int> hardCosts = new List<int>();
		for (int i = 0; i < rangedWeaponNames.Count; i++)
		{
			Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(rangedWeaponNames[i]);
			RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
			if (GetWeaponData.GetWeaponCostIsHard(rangedWeaponNames[i]))
			{
				hardCosts.Add(baseConfigData.HardCurrencyCost);
			}
			else
			{
				softCosts.Add(baseConfigData.SoftCurrencyCost);
			}
		}
		// For example, soft prices 300, 100, 100 sort to 100, 100, 300. The first two passes each
		// take the first remaining weapon that costs 100, and the third pass takes the one that
		// costs 300.
		hardCosts.Sort();
		softCosts.Sort();
		for (int j = 0; j < softCosts.Count; j++)
		{
			for (int k = 0; k < rangedWeaponNames.Count; k++)
			{
				Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(rangedWeaponNames[k]);
				RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
				// Weapons with the same price are matched in their config order, one per sorted
				// entry; hard-currency weapons are left for the second pass.
				if (baseConfigData.SoftCurrencyCost == softCosts[j] && !GetWeaponData.GetWeaponCostIsHard(rangedWeaponNames[k]))
				{
					this.rangedWeaponNames.Add(rangedWeaponNames[k]);
					rangedWeaponNames.Remove(rangedWeaponNames[k]);
					break;
				}
			}
		}
		// Each soft price entry has already removed one soft weapon, so only hard-currency weapons
		// remain for this pass to match by HardCurrencyCost.
		for (int l = 0; l < hardCosts.Count; l++)
		{
			for (int m = 0; m < rangedWeaponNames.Count; m++)
			{
				Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(rangedWeaponNames[m]);
				RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
				if (baseConfigData.HardCurrencyCost == hardCosts[l])
				{
					this.rangedWeaponNames.Add(rangedWeaponNames[m]);
					rangedWeaponNames.Remove(rangedWeaponNames[m]);
					break;
				}
			}
		}
	}

	public void CreatWeaponList(GameWeaponShop.WeaponType type)
	{
		int shownCount = 0;
		for (int i = 0; i < this.weaponGrid.GetChildList().Count; i++)
		{
			// Destroy takes effect at the end of the frame, so the child count does not change
			// while this loop runs and every old card is reached.
			UnityEngine.Object.Destroy(this.weaponGrid.GetChildList()[i].gameObject);
		}
		for (int j = 0; j < this.dotGird.GetChildList().Count; j++)
		{
			UnityEngine.Object.Destroy(this.dotGird.GetChildList()[j].gameObject);
		}
		for (int k = 0; k < this.rangedWeaponNames.Count; k++)
		{
			string weaponName = this.rangedWeaponNames[k];
			Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weaponName);
			RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
			bool show = false;
			// Hidden weapons are skipped before the type check, and Special skips every weapon as
			// well, so only Normal produces cards.
			if (baseConfigData.IsHidden)
			{
				continue;
			}
			if (type == GameWeaponShop.WeaponType.Normal)
			{
				show = true;
			} 
			else if (type == GameWeaponShop.WeaponType.Special)
			{
				continue;
			}
			if (show)
			{
				GameObject item = UnityEngine.Object.Instantiate(this.weaponItem.gameObject) as GameObject;
				item.transform.parent = this.weaponGrid.transform;
				item.transform.localScale = this.weaponItem.transform.localScale;
				item.gameObject.SetActive(true);
				item.gameObject.name = weaponName;
				GameShopWeaponItem shopItem = item.GetComponent<GameShopWeaponItem>();
				shopItem.Init(weaponName);
				// Counting only shown cards, cards 0, 2, 4 and so on get a new dot, so 5 cards
				// give 3 dots. A card that gets no new dot keeps the dot value from the template.
				if (shownCount % 2 == 0)
				{
					GameObject dotObject = UnityEngine.Object.Instantiate(this.dot.gameObject) as GameObject;
					dotObject.transform.parent = this.dotGird.transform;
					dotObject.transform.localScale = this.dot.transform.localScale;
					dotObject.gameObject.SetActive(true);
					shopItem.dot = dotObject.gameObject.FindChildByName("Dot").GetComponent<UISprite>();
				}
				shownCount++;
			}
		}
		this.weaponGrid.repositionNow = true;
		this.dotGird.repositionNow = true;
		this.weaponGrid.Reposition();
		this.dotGird.Reposition();
		// Both grids are hidden, and OpenGrid shows them again 0.01 s later. Invoke finds the
		// method by its name, so renaming OpenGrid stops the grids from reopening.
		this.weaponGrid.gameObject.SetActive(false);
		this.dotGird.gameObject.SetActive(false);
		Invoke("OpenGrid", 0.01f);
	}

	public void OpenGrid()
	{
		this.weaponGrid.gameObject.SetActive(true);
		this.dotGird.gameObject.SetActive(true);
	}

	public void ResetList()
	{
		for (int i = 0; i < this.weaponGrid.GetChildList().Count; i++)
		{
			GameShopWeaponItem item = this.weaponGrid.GetChildList()[i].gameObject.GetComponent<GameShopWeaponItem>();
			item.ResetInfo();
		}
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		// Unity calls OnEnable before Start, so the first call runs before Start builds any cards.
		// Later enables, such as switching to this tab, refresh the existing cards.
		this.ResetList();
	}
}
