/*
 * Drives one of three in-game tool buttons, chosen by its GameObject name (ButtonTelephoto,
 * ButtonSpeed or ButtonLastHit), each tied to a tool stock in the shared PlayerData. Start and
 * OnEnable write the stock to toolCount, and Update rewrites it every frame. The public Button
 * methods are the click handlers: each checks the stock (two also check the player control's
 * state), opens the buy page when the stock is empty after the tutorial, and otherwise spends one
 * unit, logs analytics and triggers its effect. StopTool clears the control's tool flags when the
 * button is disabled while open.
 */
using UnityEngine;
using Umeng;

public class ToolButton : MonoBehaviour {

    private KTPlayerControl m_control;
	
    public UILabel toolCount;
    public GameObject cloneEffect;
    PlayerData playerdata;
    bool isOpen;
    float nextTime;
    /// <summary>
    /// Every ToolButton assigns itself here in Start, so this refers to whichever button started
    /// last.
    /// </summary>
    public static ToolButton instence;
	// Use this for initialization
	void Start () {
        instence = this;
        m_control = SingletonMonoBehaviour<Main>.Instance.Player.control;
        playerdata = SingletonMonoBehaviour<Main>.Instance.PlayerData;
        isOpen = false;
        nextTime = 0.5f;
        if (gameObject.name == "ButtonTelephoto")
        {
            toolCount.text = ""+playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto);
        }
        else if (gameObject.name == "ButtonSpeed")
        {
            toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolSlow);
        }
        else if (gameObject.name == "ButtonLastHit")
        {
            toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolBullet);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (isOpen)
        {
            // Because nextTime starts at 0.5, the first pulse fires on the first frame after
            // isOpen becomes true. After that, one pulse follows each 0.5 s that passes.
            nextTime += Time.deltaTime;
            if (nextTime >0.5f)
            {
                nextTime = 0;
                AddCloneEffect();
            }
        }
        // The count is polled every frame so it follows stock changes made elsewhere. A zero stock
        // shows "+" here, while Start and OnEnable print the number as it is.
        if (gameObject.name == "ButtonTelephoto")
        {
            int currentTelephotoCount = playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto);
            if (currentTelephotoCount == 0)
                toolCount.text = "+";
            else
                toolCount.text = "" + currentTelephotoCount;
        }
        else if (gameObject.name == "ButtonSpeed")
        {
            int currentSlowCount = playerdata.GetToolCurrency(Enums.eTool.ToolSlow);
            if (currentSlowCount == 0)
                toolCount.text = "+";
            else
                toolCount.text = "" + currentSlowCount;
        }
        else if (gameObject.name == "ButtonLastHit")
        {
            int currentLastHitCount = playerdata.GetToolCurrency(Enums.eTool.ToolBullet);
            if (currentLastHitCount == 0)
                toolCount.text = "+";
            else
                toolCount.text = "" + currentLastHitCount;
        }
	}

    /// <summary>
    /// Clearing the tool flags here keeps them from staying set on the player control after the
    /// button is hidden while open.
    /// </summary>
    void OnDisable()
    {
        if (isOpen)
        {
            StopTool();
        }
    }

    void OnEnable()
    {
        // PlayerData is fetched again here because Unity calls OnEnable before Start the first
        // time the component is enabled, when playerdata is still unset.
        playerdata = SingletonMonoBehaviour<Main>.Instance.PlayerData;
        if (gameObject.name == "ButtonTelephoto")
        {
            toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto);
        }
        else if (gameObject.name == "ButtonSpeed")
        {
            toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolSlow);
        }
        else if (gameObject.name == "ButtonLastHit")
        {
            toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolBullet);
        } 
    }

    public void ButtonSlow()
    {
        // && binds tighter than ||. So the click is refused when isOpen is set, or when the stock
        // is zero or below and the tutorial has reached End; before End, an empty stock does not
        // block use. The buy page opens only in the empty-stock case.
        if (playerdata.GetToolCurrency(Enums.eTool.ToolSlow) <= 0 && SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.End || isOpen)
        {
            if (playerdata.GetToolCurrency(Enums.eTool.ToolSlow) <= 0)
                BuyPage.initPage(BuyPage.PageType.ToolSlow, 25000);
            return;
        }
        KTPlayer player = SingletonMonoBehaviour<Main>.Instance.Player;
        // Despite the Slow naming, this handler refills the player's health to healthMax and
        // spends one ToolSlow unit.
        player.health = player.healthMax;
        string flashPath = "Kill_Shot_FX/Prefabs/HuShi";
        // The effect comes from the resource pool; if none is returned, the health refill and the
        // spending still happen. A SimpleMover is added when missing so the pooled object gets its
        // 3 s lifespan.
        GameObject go = SingletonMonoBehaviour<ResourcePool>.Instance.Activate(flashPath);
        if (go != null)
        {
            go.transform.position = player.gameObject.transform.position;
            SimpleMover newflash = go.GetComponent<SimpleMover>();
            if (newflash == null)
            {
                newflash = go.AddComponent<SimpleMover>();
            }
            newflash.LifeSpan = 3.0f;
            newflash.Init();
        }
        playerdata.AddToolCurrency(Enums.eTool.ToolSlow, -1);
        GA.Use("Slow", 1, 60);
        Analytics.Event("UseTool", "Health");
        toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolSlow);
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentUseHealthCount++;
    }

    public void ButtonSpotter()
    {
        // The click is refused while an RPG, a grenade, a person transition or a shot is in
        // progress, and no buy page opens in that case.
        if (SingletonMonoBehaviour<Main>.Instance.Player.control.isRPG || SingletonMonoBehaviour<Main>.Instance.Player.control.isGrenades
             || SingletonMonoBehaviour<Main>.Instance.Player.control.IsPersonTransition || SingletonMonoBehaviour<Main>.Instance.Player.control.IsShoot)
        {
            return;
        }
        if (playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto) <= 0 && SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.End || isOpen)
        {
            if (playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto) <= 0)
                BuyPage.initPage(BuyPage.PageType.ToolTel, 25000);
            return;
        }
        playerdata.AddToolCurrency(Enums.eTool.ToolTelephoto, -1);
        GA.Use("Telephoto", 1, 60);
        Analytics.Event("UseTool", "Telephoto");
        toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolTelephoto);
        // In the tutorial's Find step, using this tool advances the TeachMenu to its next step.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.Find)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().NextButton();
        }
        SingletonMonoBehaviour<Main>.Instance.MissionManager.MissionResults.NumSpotter++;
        // The telephoto tool ends in the control's TakeGrenades and is counted both as NumSpotter
        // and as a grenade use.
        SingletonMonoBehaviour<Main>.Instance.Player.control.TakeGrenades();
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentUseGrenadeCount++;
    }

    public void ButtonPiercing()
    {
        if (SingletonMonoBehaviour<Main>.Instance.Player.control.isRPG || SingletonMonoBehaviour<Main>.Instance.Player.control.isGrenades
            || SingletonMonoBehaviour<Main>.Instance.Player.control.IsPersonTransition || SingletonMonoBehaviour<Main>.Instance.Player.control.IsShoot)
        {
            return;
        }
        if (playerdata.GetToolCurrency(Enums.eTool.ToolBullet) <= 0 && SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.End||isOpen)
        {
            if (playerdata.GetToolCurrency(Enums.eTool.ToolBullet) <= 0)
                BuyPage.initPage(BuyPage.PageType.ToolBullet, 25000);
            return;
        }
        // This follows the same flow as ButtonSpotter with the ToolBullet stock: the tutorial
        // advances in its Bullet step, and the control's TakeRPG is called.
        playerdata.AddToolCurrency(Enums.eTool.ToolBullet, -1);
        GA.Use("Bullet", 1, 60);
        Analytics.Event("UseTool", "RPG");
        toolCount.text = "" + playerdata.GetToolCurrency(Enums.eTool.ToolBullet);
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.Bullet)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().NextButton();
        }
        SingletonMonoBehaviour<Main>.Instance.MissionManager.MissionResults.NumPiercing++;
        SingletonMonoBehaviour<Main>.Instance.Player.control.TakeRPG();
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentUseRPGCount++;
    }


    void AddCloneEffect()
    {
        // Clones the cloneEffect template at its own position and rotation under the same parent,
        // turns on its scale and alpha tweens, and removes the copy after 2 s.
        GameObject dot = Instantiate(cloneEffect, cloneEffect.transform.position, cloneEffect.transform.rotation) as GameObject;
        dot.transform.parent = cloneEffect.transform.parent;
        dot.GetComponent<TweenScale>().enabled = true;
        dot.GetComponent<TweenAlpha>().enabled = true;
        Destroy(dot, 2f);
    }

    /// <summary>
    /// Static helper for any unit: it adds a health bar, creates a UnitLoading component if there
    /// is none, and resets loadingtime to maxtime.
    /// </summary>
    public static void unitAddSpotte(UnitSpace.Unit _unit)
    {
        _unit.AddHealthBar();
        UnitLoading loading = _unit.gameObject.GetComponent<UnitLoading>();
        if (loading == null)
        {
            loading = _unit.gameObject.AddComponent<UnitLoading>();
        }
        loading.loadingtime = loading.maxtime;
    }

    /// <summary>
    /// Clears isOpen and all three tool flags on the control, whichever button calls it.
    /// </summary>
    void StopTool()
    {
        isOpen = false;
        m_control.EnableSpotter = false;
        m_control.EnableSlow = false;
        m_control.EnablePiercing = false;
    }
}
