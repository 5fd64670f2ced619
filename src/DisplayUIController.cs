/*
 * Waits until its first Update to fetch the ShopUIController from the assigned ShopUIRoot, then
 * runs the swap-button and attribute setup once. SwapGun runs that setup again.
 */
using UnityEngine;

public class DisplayUIController : MonoBehaviour {

    bool isFirst = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The flag puts the lookup off until the first frame and is then cleared, so this block
        // runs only once.
        if (isFirst)
        {
            m_UIController = ShopUIRoot.GetComponent<ShopMenu.ShopUIController>();
            InitSwapButton();
            initAttributes();
            isFirst = false;
        }
    }

    public UIRoot ShopUIRoot;

    public GameObject BottomButtons;
    
    public GameObject SwapButton;

    public GameObject Attributes;

    public GameObject GunInfo;


    ShopMenu.ShopUIController m_UIController;

    GameObject m_swapSprite;
    UISprite m_spriteScript;

    private void InitSwapButton()
    {
    }

    private void initAttributes()
    {
    }

    public void SwapGun()
    {
        InitSwapButton();
        initAttributes();
    }
}
