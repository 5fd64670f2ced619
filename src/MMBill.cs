/*
 * Grants purchase rewards. BuyMMSuccess finds the object named MMBill and calls AddDiamond.
 * AddDiamond matches the pay code against the business API's product ids and the two ids set in
 * Start, then grants currency, energy, tools or a weapon. It counts every purchase toward the pay
 * medal and, for a matched code, reports price and amount to analytics and adds the price to the
 * player's total pay. Start must run before any code can match ProductId_Model or ProductId_RPK.
 */
using UnityEngine;

public class MMBill : MonoBehaviour {

    public static string ProductId_Model = null;
    public static string ProductId_RPK = null;
    /// <summary>
    /// Filled in Start; AddDiamond reads only ProductId_Model and ProductId_RPK, not this array.
    /// </summary>
    public static string[] ProductId = new string[6];
    //元
    private int[] payMoney = new int[8];
    /// <summary>
    /// payMoney and diamondCount are indexed by the buyId set in AddDiamond, so both need eight
    /// entries in the same order as its branches.
    /// </summary>
    private int[] diamondCount = new int[8];
	void Start () {
        ProductId[0] = "YOUR_MM_PAYCODE_14";
        ProductId[1] = "YOUR_MM_PAYCODE_15";
        ProductId[2] = "YOUR_MM_PAYCODE_08";
        ProductId[3] = "YOUR_MM_PAYCODE_09";
        ProductId[4] = "YOUR_MM_PAYCODE_10";
        ProductId[5] = "YOUR_MM_PAYCODE_11";
        ProductId_Model = "YOUR_MM_PAYCODE_12";
        ProductId_RPK = "YOUR_MM_PAYCODE_13";


        payMoney[0] = 12;
        payMoney[1] = 25;
        payMoney[2] = 6;
        payMoney[3] = 6;
        payMoney[4] = 6;
        payMoney[5] = 6;
        payMoney[6] = 6;
        payMoney[7] = 6;

        diamondCount[0] = 50000;
        diamondCount[1] = 150000;
        diamondCount[2] = 50000;
        diamondCount[3] = 0;
        diamondCount[4] = 0;
        diamondCount[5] = 0;
        diamondCount[6] = 2888;
        diamondCount[7] = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void BuyMMSuccess(string p_id) {
      // Throws if no active object named MMBill with this component exists when a purchase
      // succeeds.
      GameObject.Find("MMBill").GetComponent<MMBill>().AddDiamond(p_id);
    }

    public static void BuyMMProduct(string p_id) {

    }

    public void AddDiamond(string pay_code) {
        int buyId = -1;
        // Codes are compared with ordinal string equality, and a null code matches only a null id.
        if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_chaozi)) {
            //50000宝石，120体力，10个医疗包10火箭筒
            Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 50000,PlayerData.eCurrencyFrom.Bank);
            EnergyManage.AddEnergy(120);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow, 10);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, 10);
            buyId = 0;
        }
        else if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_tuhao)) {
            //150000宝石，200体力，15个 医疗包火箭筒，QuinnOsprey
            Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 150000,PlayerData.eCurrencyFrom.Bank);
            EnergyManage.AddEnergy(200);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow, 15);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, 15);
            // Weapon grants are skipped when the weapon is already owned, while currency, energy
            // and tools stack on every purchase.
            if (!PlayerData.Instance.WeaponInventory.HasItem("QuinnOsprey")) {
                PlayerData.Instance.WeaponInventory.AddItem("QuinnOsprey");
            }
            buyId = 1;
        }
        else if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_baoshi)) {
            //50000宝石
            Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 50000,PlayerData.eCurrencyFrom.Bank);
            buyId = 2;
        }
        else if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_huojiantong)) {
            //5个火箭筒
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, 5);
            buyId = 3;
        }
        else if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_zhencha)) {
            //5个狙击镜
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolTelephoto, 5);
            buyId = 4;
        }
        else if (string.Equals(pay_code, SingletonMonoBehaviour<BusinessApi>.Instance.pid_yiliao)) {
            //5个医疗包
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow, 5);
            buyId = 5;
        }
        else if (string.Equals(pay_code, ProductId_Model)) {
            //2888宝石，1个瞄准镜，1个火箭筒，Archer LMG-6E1
            Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 2888,PlayerData.eCurrencyFrom.Bank);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolTelephoto, 1);
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, 1);
            if (!PlayerData.Instance.WeaponInventory.HasItem("1_Archer LMG-6E1")) {
                PlayerData.Instance.WeaponInventory.AddItem("1_Archer LMG-6E1");
                // If the weapon page is open, it is told about the new weapon too.
                GameObject obj = GameObject.Find("WeaponPage");
                if(obj != null) {
                    obj.GetComponent<WeaponPage>().BuyWeapon("1_Archer LMG-6E1");
                }
            }
            // This product also unlocks the main menu and refreshes it at once.
            PlayerData.Instance.unlockMainMenu = true;
            SingletonMonoBehaviour<TopMenu>.Instance.MainMenu.Refresh();
            buyId = 6;
        }
        else if (string.Equals(pay_code, ProductId_RPK)) {
            //QuinnOsprey
            if (!PlayerData.Instance.WeaponInventory.HasItem("QuinnOsprey")) {
                PlayerData.Instance.WeaponInventory.AddItem("QuinnOsprey");
                GameObject obj = GameObject.Find("WeaponPage");
                if (obj != null) {
                    obj.GetComponent<WeaponPage>().BuyWeapon("QuinnOsprey");
                }
            }
            buyId = 7;
        }
        else {
            // An unmatched code still grants one hard currency and the medal point, but buyId
            // stays at -1, so nothing is reported.
            Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 1,PlayerData.eCurrencyFrom.Bank);
        }
        Main.Instance.PlayerData.AddMadelCurrency(MadelDataManager.MadelType.Pay, 1);
        if (buyId >= 0) {
            // For example, the pid_tuhao branch sets buyId to 1, so analytics gets price 25 with
            // amount 150000 and total pay grows by 25.
            Umeng.GA.Pay(payMoney[buyId], Umeng.GA.PaySource.AppStore, diamondCount[buyId]);
            Umeng.Analytics.Event("BuyDiamond", pay_code);
            PlayerData.Instance.AddTotalPay(payMoney[buyId]);
        }
    }
}
