/*
 * Runs a daily lottery. Start makes the draw free when the stored day number differs from today
 * and paid otherwise, and Update refreshes the button text and remaining count. Buy1 and Buy10
 * trade hard currency for draws. GOLottery picks a gift from the table for the current type,
 * grants it, shows it and records today.
 */
using UnityEngine;


public class LotteryPage : MonoBehaviour {

    public enum GiftType {
        Coin = 0,
        Diamond,
        Energy,
        Telephone,
        Slow,
        Bullet,
    }

    public enum LotteryType {
        First = 0,
        Free,
        Pay,
    }

    /// <summary>
    /// The kind, count and percentage lists in each set must line up by index and be equally long,
    /// since one drawn index reads all three; the first-draw set is used only once.
    /// </summary>
    public System.Collections.Generic.List<GiftType> FirstGiftKind;
    public System.Collections.Generic.List<int> FirstGiftCount;
    public System.Collections.Generic.List<float> FirstLotteryPercentage;

    public System.Collections.Generic.List<GiftType> FreeGiftKind;
    public System.Collections.Generic.List<int> FreeGiftCount;
    public System.Collections.Generic.List<float> FreeLotteryPercentage;

    public System.Collections.Generic.List<GiftType> PayGiftKind;
    public System.Collections.Generic.List<int> PayGiftCount;
    public System.Collections.Generic.List<float> PayLotteryPercentage;

    public UILabel CountLable;
    public UILabel GetButtonLable;
    public GameObject GetGiftPanel;
    public UISprite GiftSprite;
    public UILabel GiftLable;

    private LotteryType lotteryType;

    /// <summary>
    /// Hard-currency prices: 40000 buys ten draws and 5000 buys one.
    /// </summary>
    private int diamond10 = 40000;
    private int diamond1 = 5000;

	// Use this for initialization
	void Start () {


        PlayerData player = Main.Instance.PlayerData;
        int lastDay = player.GetLotterylastDay();
        // Ticks divided by TicksPerDay gives a whole day number, so the free draw returns once the
        // stored day differs from the current one.
        if (lastDay != (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay)) {
            //免费抽取
            lotteryType = LotteryType.Free;
        }
        else {
            lotteryType = LotteryType.Pay;
        }

        gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	
	// Update is called once per frame
    void Update() {
        if (lotteryType == LotteryType.Free) {
            GetButtonLable.text = "免费抽取";
        }
        else {
            GetButtonLable.text = "抽取1次";
        }
        CountLable.text = "剩余次数: " + PlayerData.Instance.GetLotteryCount();
	}

    public void Buy1() {
        // When the player is short, this shows the not-enough box under the page's root object and
        // closes the page without charging.
        if (PlayerData.Instance.GetCurrency(Enums.eCurrency.Hard) < diamond1) {
            NotEnoughHC.ShowBox(gameObject.transform.root.gameObject);
            Destroy(gameObject);
            return;
        }
        PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -diamond1, PlayerData.eCurrencyFrom.Count);
        int cout = PlayerData.Instance.GetLotteryCount() + 1;
        // A paid draw spends one stored draw; with none left the method returns before any gift.
        PlayerData.Instance.SetLotteryCount(cout);
    }
    public void Buy10() {
        if (PlayerData.Instance.GetCurrency(Enums.eCurrency.Hard) < diamond10) {
            NotEnoughHC.ShowBox(gameObject.transform.root.gameObject);
            Destroy(gameObject);
            return;
        }
        PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -diamond10, PlayerData.eCurrencyFrom.Count);
        int cout = PlayerData.Instance.GetLotteryCount() + 10;
        PlayerData.Instance.SetLotteryCount(cout);
    }

    public void GOLottery() {
        if (lotteryType == LotteryType.Pay) {
            if(PlayerData.Instance.GetLotteryCount() > 0) {
                int cout = PlayerData.Instance.GetLotteryCount() - 1;
                if (cout < 0) {
                    cout = 0;
                }
                PlayerData.Instance.SetLotteryCount(cout);
            }
            else {
                return;
            }
        }
        // The first draw ever overrides the free or paid table, even after a paid draw has already
        // been spent.
        if (PlayerData.Instance.GetLotteryFirstTime()) {
            lotteryType = LotteryType.First;
            PlayerData.Instance.SetLotteryFirstTime(false);
        }
        System.Collections.Generic.List<GiftType> kind;
        System.Collections.Generic.List<int> count;
        System.Collections.Generic.List<float> per;
        if (lotteryType == LotteryType.First) {
            kind = FirstGiftKind;
            count = FirstGiftCount;
            per = FirstLotteryPercentage;
        }
        else if (lotteryType == LotteryType.Free) {
            kind = FreeGiftKind;
            count = FreeGiftCount;
            per = FreeLotteryPercentage;
        }
        else {
            kind = PayGiftKind;
            count = PayGiftCount;
            per = PayLotteryPercentage;
        }
        bool isFind = false;
        int giftId = 0;
        // Rejection sampling picks an index evenly, then an integer from 0 to 99, and accepts when
        // it is at most that entry's percentage. An entry of 30 passes 31 times in 100 and one of
        // 10 passes 11 times, so between the two the first wins 31 of 42 draws. The loop repeats
        // until some entry passes.
        while (!isFind) {
            int tmpId = Random.Range(0, per.Count);
            float tmpPer = Random.Range(0, 100);
            if (tmpPer <= per[tmpId]) {
                isFind = true;
                giftId = tmpId;
            }
        }
        string spriteName = "GiftGet6";
        string giftname = "金币";
        if (kind[giftId] == GiftType.Coin) {
            spriteName = "GiftGet6";
            giftname = "金币";
            PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft, count[giftId], PlayerData.eCurrencyFrom.Gifting);
        }
        else if (kind[giftId] == GiftType.Diamond) {
            spriteName = "GiftGet5";
            giftname = "宝石";
            PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, count[giftId], PlayerData.eCurrencyFrom.Gifting);
            // Only the diamond prize is reported to analytics as a bonus.
            Umeng.GA.Bonus(count[giftId], Umeng.GA.BonusSource.Source2);        
        }
        else if (kind[giftId] == GiftType.Energy) {
            spriteName = "GiftGet4";
            giftname = "体力";
            EnergyManage.AddEnergy(count[giftId]);

        }
        else if (kind[giftId] == GiftType.Bullet) {
            spriteName = "GiftGet2";
            giftname = "火箭筒";
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, count[giftId]);
        }
        else if (kind[giftId] == GiftType.Slow) {
            spriteName = "GiftGet3";
            giftname = "医疗包";
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow, count[giftId]);
        }
        else if (kind[giftId] == GiftType.Telephone) {
            spriteName = "GiftGet1";
            giftname = "瞄准镜";
            PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolTelephoto, count[giftId]);
        }
        GiftSprite.spriteName = spriteName;
        GiftLable.text = giftname + " X " + count[giftId];
        GetGiftPanel.SetActive(true);
        // Storing today's day number and switching to Pay makes every later draw today paid, on
        // this page and on any page opened later.
        PlayerData.Instance.SetLotterylastDay((int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay));
        lotteryType = LotteryType.Pay;
    }

    public void LotteryCancel() {
        // Closing destroys the whole page, while GetPageCancel only hides the prize panel.
        Destroy(gameObject);
    }

    public void GetPageCancel() {
        GetGiftPanel.SetActive(false);
    }



    public static void Creat() {
        GameObject obj = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/LotteryPage", typeof(GameObject));
        // Parents the page under the object named "UI Root" rather than under
        // Main.Instance.UIRoot.
        NGUITools.AddChild(GameObject.Find("UI Root"), obj);

    }

}
