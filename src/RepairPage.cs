/*
 * Shows a repair prompt for the machine gun. Init registers the instance in a static field, and
 * CheckReapir opens the page when the repair flag is set and that gun is in either weapon slot.
 * Opening the page pauses the game, and hiding it by any path unpauses it. Button clicks switch
 * between the select and repair panes, or close the page.
 */
using AlviNia;
using UnityEngine;

public class RepairPage : MonoBehaviour
{
    public UISprite SelectPane;
    public UISprite RepairPane;
    /// <summary>
    /// Set by Init; CheckReapir can open the page only after Init has run on some instance.
    /// </summary>
    protected static RepairPage mInstance;

    void Start()
    {

    }

    void Update()
    {

    }

    public static bool CheckReapir()
    {
        if (Main.Instance.PlayerData.GetMachineGunNeedReapir())
        {
            string primaryWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
            string replaceWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
            // Both slots are checked, so the gun in either slot is enough to open the page.
            if (primaryWeapon == "ZedlerBlitzkrieg" || replaceWeapon == "ZedlerBlitzkrieg")
            {
                if (mInstance != null)
                {
                    mInstance.OpenPage();
                    return true;
                }
            }
        }
        return false;
    }

    public void Init()
    {
        mInstance = this;
    }

    public void OpenPage()
    {
        gameObject.SetActive(true);
        SelectPane.gameObject.SetActive(true);
        RepairPane.gameObject.SetActive(false);
        // OnDisable undoes this pause, so every path that hides the page also resumes the game.
        PauseManager.Instance.Pause();
    }

    public void ButtonAction()
    {
        UIButton button = UIButton.current;
        // Dispatches on the clicked button's object name, so renaming a button in the prefab
        // breaks its branch.
        if (button.name == "ToRepairButton")
        {
            SelectPane.gameObject.SetActive(false);
            RepairPane.gameObject.SetActive(true);
        }
        else if (button.name == "BuyButton")
        {

        }
        else if (button.name == "ContinueButton")
        {
            this.gameObject.SetActive(false);
        }
        else if (button.name == "RepairButton")
        {
            RepairPane.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            // Only this branch clears the repair flag. ContinueButton closes the page but leaves
            // the flag set, so the page opens again on the next check.
            Main.Instance.PlayerData.SetMachineGunNeedReapir(false);
        }
    }

    void OnDisable()
    {
        PauseManager.Instance.Unpause();
    }
}
