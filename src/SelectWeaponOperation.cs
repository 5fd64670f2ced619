/*
 * Sets which buy, equip and upgrade buttons of a weapon panel are visible for one weapon, based on
 * whether the player's inventory holds it, which weapon slot it fills, and the costs in its base
 * config. InitButton reads the player-data and config singletons, switches the widgets on or off
 * branch by branch, and writes each shown cost into the first UILabel under its buy widget. A last
 * tutorial check runs after every branch, so it overrides the equipped markers. Start is empty, so
 * nothing changes until InitButton is called.
 */
using UnityEngine;

public class SelectWeaponOperation : MonoBehaviour {

	public UIWidget Upgrade;
	public UIWidget EquitAsMain;
	public UIWidget EquitAsBackup;
	public UIWidget BuyWithSC;
	public UIWidget BuyWithHC;
	public UIWidget Or;
	public UIWidget HasEquiptToMain;
	public UIWidget HasEquiptToBackup;

	public void InitButton(string weapon_name) {
		Weapon.Inventory inventory = PlayerData.Instance.WeaponInventory;
		
		Weapon.RangedWeaponConfigTable ranged_weapon_config_table = 
				SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weapon_name);
		// The base config is only read in the not-owned branch, for its SoftCurrencyCost and
		// HardCurrencyCost.
		RangedWeaponConfig ranged_weapon_config = ranged_weapon_config_table.GetBaseConfigData();
		
		if (inventory.HasItem(weapon_name)) {
			
			BuyWithSC.gameObject.SetActive(false);
			BuyWithHC.gameObject.SetActive(false);
			EquitAsMain.gameObject.SetActive(true);
			EquitAsBackup.gameObject.SetActive(true);
			Or.gameObject.SetActive(true);
			
			string main_weapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
			string backuo_weapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
			// The weapon is owned but in neither slot, so both equip choices are offered with Or
			// between them, and upgrade is hidden.
			if (!string.Equals(main_weapon, weapon_name) && !string.Equals(backuo_weapon, weapon_name)) {
				Upgrade.gameObject.SetActive(false);
				EquitAsMain.gameObject.SetActive(true);
				EquitAsBackup.gameObject.SetActive(true);
				Or.gameObject.SetActive(true);
				
				HasEquiptToMain.gameObject.SetActive(false);
				HasEquiptToBackup.gameObject.SetActive(false);
			} else {
				// The weapon is in at least one slot: upgrade is offered and Or is hidden, because
				// at most one equip button stays.
				Upgrade.gameObject.SetActive(true);
				Or.gameObject.SetActive(false);
				if (string.Equals(main_weapon, weapon_name)) {
					EquitAsMain.gameObject.SetActive(false);
					EquitAsBackup.gameObject.SetActive(true);
					
					HasEquiptToMain.gameObject.SetActive(true);
					HasEquiptToBackup.gameObject.SetActive(false);
				}
				// This check runs after the primary check, so a weapon named in both slots ends in
				// the backup state: EquitAsBackup hidden and HasEquiptToBackup shown.
				if (string.Equals(backuo_weapon, weapon_name)) {
					EquitAsMain.gameObject.SetActive(true);
					EquitAsBackup.gameObject.SetActive(false);
					
					HasEquiptToMain.gameObject.SetActive(false);
					HasEquiptToBackup.gameObject.SetActive(true);
				}
			}
		} else {
			Upgrade.gameObject.SetActive(false);
			EquitAsMain.gameObject.SetActive(false);
			EquitAsBackup.gameObject.SetActive(false);
			
			BuyWithSC.gameObject.SetActive(true);
			BuyWithHC.gameObject.SetActive(true);
			Or.gameObject.SetActive(true);
			
			HasEquiptToMain.gameObject.SetActive(false);
			HasEquiptToBackup.gameObject.SetActive(false);
			
			// Both costs are positive, so both buy widgets stay on with Or between them. Each
			// widget's label gets its number, for example "500" and "20".
			if (ranged_weapon_config.SoftCurrencyCost > 0 && ranged_weapon_config.HardCurrencyCost > 0) {
				BuyWithSC.gameObject.SetActive(true);
				BuyWithHC.gameObject.SetActive(true);
				Or.gameObject.SetActive(true);
				
				UILabel sc_text = BuyWithSC.GetComponentInChildren<UILabel>();
				sc_text.text = ranged_weapon_config.SoftCurrencyCost.ToString();
				UILabel hc_text = BuyWithHC.GetComponentInChildren<UILabel>();
				hc_text.text = ranged_weapon_config.HardCurrencyCost.ToString();
			} else {
				// At most one cost is positive, so Or is hidden. For example, SC 500 and HC 0
				// hides BuyWithHC and sets the SC label to "500". If both are 0, both buy widgets
				// stay active from the lines above and no label text is written.
				Or.gameObject.SetActive(false);
				if (ranged_weapon_config.SoftCurrencyCost > 0 ) {
					BuyWithHC.gameObject.SetActive(false);
					UILabel sc_text = BuyWithSC.GetComponentInChildren<UILabel>();
					sc_text.text = ranged_weapon_config.SoftCurrencyCost.ToString();
				}
				if (ranged_weapon_config.HardCurrencyCost > 0) {
					BuyWithSC.gameObject.SetActive(false);
					UILabel hc_text = BuyWithHC.GetComponentInChildren<UILabel>();
					hc_text.text = ranged_weapon_config.HardCurrencyCost.ToString();
				} 
			}
			if(ranged_weapon_config.SoftCurrencyCost == 0 && ranged_weapon_config.HardCurrencyCost == 0) {
				Debug.Log("without money?!");
			}
		}

		// Until the tutorial state reaches End, the equipped markers are hidden whatever the
		// branches above chose.
		if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State != TeachManager.TeachState.End) {
			HasEquiptToMain.gameObject.SetActive(false);
			HasEquiptToBackup.gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	void Start() {
	}
}
