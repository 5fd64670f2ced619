/*
 * Runs the weapon-selection screen. It builds one hidden 3D model for each configured ranged
 * weapon under the gun camera and groups them under four category roots. It then shows one
 * category at a time, with the chosen gun centered and its neighbours parked at left and right
 * locators. InitMenu must run first to fill the category lists; EnterWeaponRoomWithType or
 * EnterWeaponRoomWithTypeAndName then picks a list and a weapon, fits its sight, muzzle and
 * magazine models from the player's inventory, and fills the stat labels. Each frame Update spins
 * the centered gun and, when the scrolling button list settles on a different button, swaps the
 * displayed weapon and animates the old one away. The buy and equip handlers change the player's
 * currency, inventory and weapon slots, then refresh the operation button and description panels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the weapon room's root UI widget, whose size AdaptScreen reads to lay out the stat
/// cells.
/// </summary>
public class SelectWeaponMenu : MonoBehaviour
{
    /// <summary>
    /// Parent passed to NotEnoughHC.ShowBox when a hard-currency purchase cannot be paid for.
    /// </summary>
    public GameObject ObjUIRoot;
    /// <summary>
    /// Assigned at run time by InitMenu, which looks up the scene object named GunCamera; every
    /// category root and weapon model is parented under it.
    /// </summary>
    [HideInInspector]
    public Camera GunCamera;

    //it will control the ui on the right screen
    public ShopMenu.ShopUIController ScrShopUIController;
    /// <summary>
    /// Its children are the stat cells. UpdateAttributes matches them by object name, and
    /// AdaptScreen lays them out in eight columns.
    /// </summary>
    public GameObject Attributes;
    //it controls the moving of the button lists
    public UIScrollView ScrollView;
    /// <summary>
    /// Builds the scrolling weapon buttons; Update waits for its IsFirstReposition flag before
    /// treating the centered button as a selection.
    /// </summary>
    public CreateWeaponsButtonList ScrCreateWeaponButtonList;
    /// <summary>
    /// InitButton on this and UpdateDescription on the description script are called after every
    /// selection, equip or purchase, so both panels match the current weapon and slots.
    /// </summary>
    public SelectWeaponOperation ScrSelectWeaponOperation;
    public SelectWeaponDescription ScrSelectWeaponDescription;
    public SelectWeaponType ScrSelectWeaponType;

    /// <summary>
    /// Its centeredObject seeds m_centeredObj each time a room is entered.
    /// </summary>
    public UICenterOnChild ScrCenterOnChild;
    /// <summary>
    /// Parent of the weapon buttons. FindNearestObjToCenter scans its children, and Update looks up
    /// the centered child's name as a weapon name.
    /// </summary>
    public GameObject WeaponsButtonList;

    //it controls the center object in the scene
    private GameObject m_centeredObj;

    //Drag motion
    private bool m_isDragging = false;
    /// <summary>
    /// Seconds since the last DragEnd; it drives the ease from m_startRotateV to m_normalRotateV in
    /// Update. Mathf.Lerp clamps its factor, so once this passes m_rotateEaseDuration the spin
    /// stays at the idle speed.
    /// </summary>
    private float m_rotateEaseTime = 0;
    private float m_rotateEaseDuration = 0.85f;
    /// <summary>
    /// Negated horizontal delta of the last drag event, used as the starting spin speed in degrees
    /// per second after release; a final delta.x of 40 gives -40.
    /// </summary>
    private float m_startRotateV;
    /// <summary>
    /// Idle spin speed in degrees per second. Its negative sign turns the gun the same way as a
    /// drag to the right.
    /// </summary>
    private float m_normalRotateV = -2.5f;
    /// <summary>
    /// Current auto-spin speed, recomputed on every frame the spin runs.
    /// </summary>
    private float m_rotateV = -2.5f;

    //delivery messageBox
    private DeliveryMessageBox m_deliveryBox;

    //the below datas may needs to be changed based on the architect
    private RangedWeaponConfig.eWeaponType m_weaponType;
    /// <summary>
    /// One list per weapon category, indexed by enum value minus one. A null first slot tells
    /// CreateWeaponList it has not run yet.
    /// </summary>
    List<WeaponInfo>[] m_weaponInfoList = new List<WeaponInfo>[4];
    /// <summary>
    /// Category root objects, in the same order as m_weaponInfoList; only the root of the shown
    /// category is active.
    /// </summary>
    List<GameObject> m_gunList = new List<GameObject>();
    /// <summary>
    /// Refers to one of the m_weaponInfoList entries rather than a copy, so an index found in the
    /// category list is also valid here. It stays null until a room is entered, which keeps
    /// Update's spin idle.
    /// </summary>
    private List<WeaponInfo> m_showedWeaponsList = null;
    private WeaponInfo m_selectedWeapon;
    /// <summary>
    /// Index of the centered weapon within m_showedWeaponsList; weapons before it sit at the left
    /// locator and weapons after it at the right.
    /// </summary>
    private int m_selectedWeaponIndex = 0;
    //weapon status
    private RangedWeaponConfig m_weaponCurrentConfig = new RangedWeaponConfig();
    private RangedWeaponConfig m_weaponMaxConfig = new RangedWeaponConfig();
    /// <summary>
    /// Category currently shown, set on each room entry.
    /// </summary>
    public RangedWeaponConfig.eWeaponType WeaponType
    {
        get
        {
            return m_weaponType;
        }
    }
    /// <summary>
    /// Returns the live category list, not a copy; null until a room has been entered.
    /// </summary>
    public List<WeaponInfo> ShowedWeaponList
    {
        get
        {
            return m_showedWeaponsList;
        }
    }
    /// <summary>
    /// Instantiates each configured ranged weapon once and sorts the WeaponInfo components into the
    /// four category lists, in the order of the configured names. It needs GunCamera to be set, so
    /// it is reached through InitMenu.
    /// </summary>
    private void CreateWeaponList()
    {
        // Returns at once on later calls, so the models are not instantiated twice.
        if (m_weaponInfoList[0] != null)
        {
            return;
        }
        for (int i = 0; i < 4; ++i)
        {
            m_weaponInfoList[i] = new List<WeaponInfo>();
            //create 4 mother game objects
            GameObject gun = new GameObject();
            m_gunList.Add(gun);
            gun.transform.parent = GunCamera.gameObject.transform;
            gun.name = ((RangedWeaponConfig.eWeaponType)(i + 1)).ToString();
        }
        List<string> gunNameList = SingletonMonoBehaviour<ConfigDataManager>.Instance.RangedWeaponNames;
        for (int i = 0; i < gunNameList.Count; ++i)
        {
            string weaponName = gunNameList[i];
            var table = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weaponName);
            var config = table.GetBaseConfigData();
            // Config types start at one, so a weapon of enum value 1 lands in list 0; anything
            // outside 0 to 3 falls into the log branch below.
            int weaponType = (int)config.WeaponType - 1;
            var gunAssetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetWeaponAssetData(config.AssetKey);
            // A weapon without asset data is skipped and never appears in any list.
            if (gunAssetData == null)
                continue;
            UnityEngine.Object gunPrefab = Resources.Load(gunAssetData.ModelPath);
            if (weaponType <= 3 && weaponType >= 0 && gunPrefab != null)
            {
                GameObject gun = Instantiate(gunPrefab) as GameObject;
                gun.transform.parent = m_gunList[weaponType].transform;
                // The shop's display offset for this weapon decides where its ShopLocator child
                // sits. That child is the pivot for spinning and the anchor for placement in
                // InitWeaponsPosition.
                ShopGunAdditionalData shopData = (ShopGunAdditionalData)ScrShopUIController.GetGunDisplayDataByName(weaponName);
                if (shopData != null)
                {
                    ScrShopUIController.AddDisplayPartToShowedWeapon(gun, "ShopLocator",
                        shopData.ShopLocatorPos, shopData.ShopLocatorEuler);
                }
                else
                {
                    // Without shop data the locator is placed at the model's own origin with no
                    // rotation.
                    Debug.Log("weapon:" + weaponName + " has no locator");
                    ScrShopUIController.AddDisplayPartToShowedWeapon(gun, "ShopLocator",
                                Vector3.zero, Vector3.zero);
                }
                // A prefab that already carries WeaponInfo keeps its own data, and Init is not
                // called on it.
                WeaponInfo weaponInfo = gun.GetComponent<WeaponInfo>();
                if (weaponInfo == null)
                {
                    weaponInfo = gun.AddComponent<WeaponInfo>();
                    weaponInfo.Init(weaponName, table);
                }
                m_weaponInfoList[weaponType].Add(weaponInfo);
            }
            else
            {
                Debug.Log("check your weapon type!");
            }
        }
    }
    /// <summary>
    /// Recomputes the stat configs for the weapon at the given index of the shown list, then swaps
    /// its sight, muzzle and magazine models to match the inventory. Each call to
    /// CalcCombinedBaseData produces its own config, so the current and max configs are combined
    /// into separately.
    /// </summary>
    private void AssembleWeapon(int index)
    {
        var weaponInfo = m_showedWeaponsList[index];
        var weapon = weaponInfo.gameObject;
        if (weaponInfo != null)
        {
            var inventory = PlayerData.Instance.WeaponInventory;
            var baseConfig = weaponInfo.ConfigData.CalcCombinedBaseData();
            m_weaponCurrentConfig = weaponInfo.ConfigData.CalcCombinedBaseData();
            m_weaponMaxConfig = weaponInfo.ConfigData.CalcCombinedBaseData();
            //characterize max weapon status
            for (int i = 0; i < 9; ++i)
            {
                // Upgrade types one to nine are walked in turn; each type present in the weapon's
                // config adds its highest possible stage to the max config.
                var upgradeType = (RangedWeaponConfig.eUpgradeType)(1 + i);
                var upgradeSet = weaponInfo.ConfigData.GetUpgradeSet(upgradeType);
                if (upgradeSet != null)
                {
                    var upgradedConfig = upgradeSet.GetUpgrade(upgradeSet.MaxUpgradeStagePossible);
                    if (upgradedConfig != null)
                    {
                        m_weaponMaxConfig.Combine(upgradedConfig);
                    }
                }
            }

            //characterize current weapon status
            if (inventory.HasItem(weaponInfo.WeaponName))
            {
                // Only an owned weapon gets its upgrades applied, using the stage the inventory
                // stores for each type.
                for (int i = 0; i < 9; ++i)
                {
                    var upgradeType = (RangedWeaponConfig.eUpgradeType)(1 + i);
                    int upgradeIndex = inventory.GetUpgradeForItem(weaponInfo.WeaponName, upgradeType);
                    var upgradeSet = weaponInfo.ConfigData.GetUpgradeSet(upgradeType);
                    if (upgradeSet != null)
                    {
                        var upgradedConfig = upgradeSet.GetUpgrade(upgradeIndex);
                        if (upgradedConfig != null)
                        {
                            m_weaponCurrentConfig.Combine(upgradedConfig);
                        }
                    }
                }
            }
            else
            {
                // An unowned weapon shows base stats. This assigns the baseConfig object itself,
                // so the current config and baseConfig are then one instance.
                m_weaponCurrentConfig = baseConfig;
            }

            //prepare sight
            var upgradeSetSight = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight);
            RangedWeaponConfig upgradedConfigSight = null;
            // Stays -1 unless the player owns the weapon, so an unowned weapon falls back to the
            // base sight upgrade.
            int upgradeIndexSight = -1;
            if (inventory.HasItem(weaponInfo.WeaponName))
            {
                upgradeIndexSight = inventory.GetUpgradeForItem(weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Sight);
            }
            // An index of zero or more picks that stage from the sight upgrade set; -1 picks the
            // base upgrade.
            if (upgradeIndexSight > -1)
            {
                upgradedConfigSight = upgradeSetSight.GetUpgrade(upgradeIndexSight);
            }
            else
            {
                upgradedConfigSight = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Sight);
            }
            // A null result means no sight model, so the else branch only removes whatever sight
            // was attached before.
            if (upgradedConfigSight != null)
            {
                var sightAssetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetSightAssetData(upgradedConfigSight.AssetKey);
                var sightPath = sightAssetData.ModelPath;
                Assert.Check(false == string.IsNullOrEmpty(sightPath));
                Debug.Log("sightPath" + sightPath);
                // The sight model is loaded through the game's ResourceManager, unlike the gun
                // models, which come from Resources.Load.
                GameObject sightResource = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject));
                GameObject sight = Instantiate(sightResource) as GameObject;
                weaponInfo.Sight.AssetData = sightAssetData;

                //destory previous child
                if (weaponInfo.Sight.Asset != null)
                {
                    // DestroyImmediate removes the old sight at once instead of at the end of the
                    // frame, so only the new model is attached at the hotspot afterwards.
                    DestroyImmediate(weaponInfo.Sight.Asset);
                }
                // The new instance is registered on the part, then parented at the weapon's Sight
                // hotspot.
                weaponInfo.Sight.SetAsset(sight);
                weaponInfo.Sight.AttachTo(weaponInfo.gameObject,
                    weaponInfo.HotSpots[Weapon.RangedWeaponHotSpots.eType.Sight]);
            }
            else
            {
                //destory previous child
                DestroyImmediate(weaponInfo.Sight.Asset);
            }

            //prepare muzzle
            var upgradeSetMuzzle = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Muzzle);
            RangedWeaponConfig upgradedConfigMuzzle = null;
            // The muzzle uses the same rule as the sight: the inventory stage when owned,
            // otherwise the base muzzle upgrade.
            int upgradeIndexMuzzle = -1;
            if (inventory.HasItem(weaponInfo.WeaponName))
            {
                upgradeIndexMuzzle = inventory.GetUpgradeForItem(weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Muzzle);
            }
            if (upgradeIndexMuzzle > -1)
            {
                upgradedConfigMuzzle = upgradeSetMuzzle.GetUpgrade(upgradeIndexMuzzle);
            }
            else
            {
                upgradedConfigMuzzle = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Muzzle);
            }
            if (upgradedConfigMuzzle != null)
            {
                var muzzleAssetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMuzzleAttachmentAssetData(upgradedConfigMuzzle.AssetKey);
                var muzzlePath = muzzleAssetData.ModelPath;
                Assert.Check(false == string.IsNullOrEmpty(muzzlePath));
                Debug.Log("muzzlePath" + muzzlePath);
                GameObject muzzleResource = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(muzzlePath, typeof(GameObject));
                GameObject muzzle = Instantiate(muzzleResource) as GameObject;
                weaponInfo.MuzzleAttachment.AssetData = muzzleAssetData;

                //destory previous child
                if (weaponInfo.MuzzleAttachment.Asset != null)
                {
                    DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
                }
                weaponInfo.MuzzleAttachment.SetAsset(muzzle);
                weaponInfo.MuzzleAttachment.AttachTo(weaponInfo.gameObject,
                    weaponInfo.HotSpots[Weapon.RangedWeaponHotSpots.eType.Muzzle]);
            }
            else
            {
                //destory previous child
                DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
            }

            //prepare magazine
            var upgradeSetMagazine = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Magazine);
            RangedWeaponConfig upgradedConfigMagazine = null;
            // The magazine uses the same rule once more.
            int upgradeIndexMagazine = -1;
            if (inventory.HasItem(weaponInfo.WeaponName))
            {
                upgradeIndexMagazine = inventory.GetUpgradeForItem(weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Magazine);
            }
            if (upgradeIndexMagazine > -1)
            {
                upgradedConfigMagazine = upgradeSetMagazine.GetUpgrade(upgradeIndexMagazine);
            }
            else
            {
                upgradedConfigMagazine = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Magazine);
            }
            if (upgradedConfigMagazine != null)
            {
                // The magazine lookup returns a record with a Path field, and unlike the sight and
                // muzzle, no AssetData is stored on the part.
                var magazineAssetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMagazineAssetPath(upgradedConfigMagazine.AssetKey);
                var magazinePath = magazineAssetData.Path;
                Assert.Check(false == string.IsNullOrEmpty(magazinePath));
                Debug.Log("magazinePath" + magazinePath);
                GameObject magazineResource = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(magazinePath, typeof(GameObject));
                GameObject magazine = Instantiate(magazineResource) as GameObject;
                //destory previous child
                if (weaponInfo.Magazine.Asset != null)
                {
                    DestroyImmediate(weaponInfo.Magazine.Asset);
                }
                weaponInfo.Magazine.SetAsset(magazine);
                weaponInfo.Magazine.AttachTo(weaponInfo.gameObject,
                    weaponInfo.HotSpots[Weapon.RangedWeaponHotSpots.eType.Magazine]);
            }
            else
            {
                //destory previous child
                DestroyImmediate(weaponInfo.Magazine.Asset);
            }
        }
    }
    /// <summary>
    /// Writes one formatted value into the Label child of each stat cell under Attributes, choosing
    /// the value by the cell's object name. It must run after AssembleWeapon and after
    /// m_selectedWeapon is set, because it reads both configs and the selected weapon's upgrade
    /// sets.
    /// </summary>
    private void UpdateAttributes()
    {
        for (int i = 0; i < Attributes.transform.childCount; ++i)
        {
            //update attributes child label
            GameObject child = Attributes.transform.GetChild(i).gameObject;
            // Every value starts with the NGUI colour tag for white.
            string modifiedText = "[ffffff]";
            bool foundInfo = true;
            if (string.Equals(child.name, "damage"))
            {
                modifiedText += m_weaponCurrentConfig.Damage.ToString("0.0");
            }
            else if (string.Equals(child.name, "accuracy"))
            {
                // Accuracy is shown as the complement of sway: a sway of 0.25 displays 75.0%.
                modifiedText += ((1f - m_weaponCurrentConfig.Sway) * 100f).ToString("0.0") + "%";
            }
            else if (string.Equals(child.name, "fullzoom"))
            {
                modifiedText += "× " + m_weaponCurrentConfig.SightMaxPower.ToString();
            }
            else if (string.Equals(child.name, "magsize"))
            {
                modifiedText += m_weaponCurrentConfig.MagazineCapacity.ToString();
            }
            else if (string.Equals(child.name, "thermal"))
            {
                // The thermal cell shows battery life only when the weapon has an Infrared upgrade
                // set; otherwise the whole text, colour tag included, becomes N/A.
                if (m_selectedWeapon.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared) != null)
                {
                    modifiedText += m_weaponCurrentConfig.BatteryLife.ToString() + " sec";
                }
                else
                {
                    modifiedText = "N/A";
                }
            }
            else if (string.Equals(child.name, "maxdamage"))
            {
                // Max damage, reload and rate read the max config, so they show the fully upgraded
                // figures rather than the player's current ones.
                modifiedText += m_weaponMaxConfig.Damage.ToString("0.0");
            }
            else if (string.Equals(child.name, "reload"))
            {
                modifiedText += m_weaponMaxConfig.ReloadTime.ToString("0.0") + " sec";
            }
            else if (string.Equals(child.name, "rate"))
            {
                // The rate has two decimals, so an AutoFireStart of 0.1 shows as 0.10/s.
                modifiedText += m_weaponMaxConfig.AutoFireStart.ToString("0.00") + "/s";
            }
            else
            {
                // A cell with an unknown name is left untouched, because foundInfo stops its label
                // from being written.
                modifiedText += "error!";
                foundInfo = false;
            }
            if (foundInfo)
            {
                GameObject labelObject = child.FindChildByName("Label");
                UILabel label = labelObject.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = modifiedText;

                }
            }
        }
    }

    //select the weapon by type
    public void EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType weapon_type)
    {
        // Chooses the weapon to open the category on with FindInitWeaponNameInList, then enters
        // the room with it.
        string name = FindInitWeaponNameInList(weapon_type);
        EnterWeaponRoomWithTypeAndName(weapon_type, name);
    }
    /// <summary>
    /// Makes the given category visible, centers the named weapon and refreshes every panel. The
    /// order matters: the list and index must be set before positioning, AssembleWeapon must fill
    /// the configs before UpdateAttributes reads them, and the button list is built with the same
    /// index so the scroll view starts on the centered gun.
    /// </summary>
    public void EnterWeaponRoomWithTypeAndName(RangedWeaponConfig.eWeaponType weapon_type, string name)
    {
        m_weaponType = weapon_type;
        m_showedWeaponsList = ActiveListWithType(weapon_type);
        m_selectedWeaponIndex = GetIndexWithNameInList(weapon_type, name);
        if (m_selectedWeaponIndex == -1)
        {
            Debug.Log("there is no such weapon type " + weapon_type.ToString());
        }
        m_selectedWeapon = m_showedWeaponsList[m_selectedWeaponIndex];
        SetSelectedAroundWeaponActive();
        InitWeaponsPosition();
        // The gun camera is switched on here; InitMenu leaves it off, and GotoUpgradeMenu turns it
        // off again.
        GunCamera.gameObject.SetActive(true);
        AssembleWeapon(m_selectedWeaponIndex);
        UpdateAttributes();

        ScrCreateWeaponButtonList.InitListWithWeaponTypeAndList(m_weaponType, m_showedWeaponsList, m_selectedWeaponIndex);
        // Recording the button the list starts centered on lets Update compare later scrolling
        // against it and react only to an actual change.
        m_centeredObj = ScrCenterOnChild.centeredObject;

        //Init the operate button
        ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
        ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
        ScrSelectWeaponType.UpdateSelectWeaponTypeButton(weapon_type);
    }
    /// <summary>
    /// Activates only the category root for the given type and returns its list; a type of value 2,
    /// for example, enables root 1 and disables roots 0, 2 and 3.
    /// </summary>
    private List<WeaponInfo> ActiveListWithType(RangedWeaponConfig.eWeaponType weapon_type)
    {
        int index = (int)weapon_type - 1;
        for (int i = 0; i < m_gunList.Count; ++i)
        {
            if (i == index)
            {
                m_gunList[i].SetActive(true);
            }
            else
            {
                m_gunList[i].SetActive(false);
            }
        }
        return m_weaponInfoList[index];
    }
    /// <summary>
    /// For each weapon in the shown list, computes the world pose that puts its ShopLocator on each
    /// of the camera's three locators and stores the results as ShowPos, LeftPos and RightPos. It
    /// then moves each gun to the pose that fits its place relative to the selection.
    /// </summary>
    private void InitWeaponsPosition()
    {
        for (int i = 0; i < m_showedWeaponsList.Count; ++i)
        {
            GameObject weapon = m_showedWeaponsList[i].gameObject;
            GameObject locator = weapon.FindChildByName("ShopLocator");
            GameObject gunLocator = GunCamera.gameObject.FindChildByName("CameraGunLocator");
            GameObject leftGunLocator = GunCamera.gameObject.FindChildByName("LeftCameraGunLocator");
            GameObject rightGunLocator = GunCamera.gameObject.FindChildByName("RightCameraGunLocator");
            if (locator == null || gunLocator == null)
            {
                Debug.Log("without shop locator,can not place a gun!");
            }
            // The local-to-world matrices of the three camera locators give the target frames.
            Matrix4x4 showLocator = gunLocator.transform.localToWorldMatrix;
            Matrix4x4 leftLocator = leftGunLocator.transform.localToWorldMatrix;
            Matrix4x4 rightlocator = rightGunLocator.transform.localToWorldMatrix;
            //for the problem that the ShopLocator has been rotated and scale
            Matrix4x4 inverseLocatorMatrix = locator.transform.worldToLocalMatrix;
            
            // The weapon's local position and rotation with unit scale, so any scale on the model
            // root does not enter the stored poses.
            Matrix4x4 weaponLocalMatrix = Matrix4x4.TRS(weapon.transform.localPosition, weapon.transform.localRotation, Vector3.one);
            // The locator's world-to-local matrix undoes its current placement, and the camera
            // locator's matrix re-applies it at the display spot, so the product carries the
            // ShopLocator onto the camera's gun locator.
            Matrix4x4 showMatrix = showLocator * inverseLocatorMatrix;
            Matrix4x4 showWeaponMatrix = showMatrix * weaponLocalMatrix;
            // Column 3 of a transform matrix holds its translation, which becomes the stored
            // position.
            m_showedWeaponsList[i].ShowPos = showWeaponMatrix.GetColumn(3);

            Matrix4x4 leftMatrix = leftLocator * inverseLocatorMatrix;
            Matrix4x4 leftWeaponMatrix = leftMatrix * weaponLocalMatrix;
            m_showedWeaponsList[i].LeftPos = leftWeaponMatrix.GetColumn(3);

            Matrix4x4 rightMatrix = rightlocator * inverseLocatorMatrix;
            Matrix4x4 rightWeaponMatrix = rightMatrix * weaponLocalMatrix;
            m_showedWeaponsList[i].RightPos = rightWeaponMatrix.GetColumn(3);

            // Columns 2 and 1 are the forward and up axes, so LookRotation recovers the display
            // orientation; the same rotation is used at all three positions.
            m_showedWeaponsList[i].InitEuler = Quaternion.LookRotation(
                showWeaponMatrix.GetColumn(2),
                showWeaponMatrix.GetColumn(1)).eulerAngles;

            weapon.transform.eulerAngles = m_showedWeaponsList[i].InitEuler;
            // For five weapons with index 2 selected, guns 0 and 1 go to the left locator, gun 2
            // to the center, and guns 3 and 4 to the right.
            if (i < m_selectedWeaponIndex)
            {
                weapon.transform.position = m_showedWeaponsList[i].LeftPos;
            }
            else if (i > m_selectedWeaponIndex)
            {
                weapon.transform.position = m_showedWeaponsList[i].RightPos;
            }
            else
            {
                weapon.transform.position = m_showedWeaponsList[i].ShowPos;
            }
        }
    }
    private void SetSelectedAroundWeaponActive()
    {
        int up;
    }

    /// <summary>
    /// Must be called before any room is entered, because it fills the category lists that the
    /// other methods index.
    /// </summary>
    public void InitMenu()
    {
        //turn on the camera to load model display for initialization
        GunCamera = GameObject.Find("GunCamera").GetComponent<Camera>();
        GunCamera.gameObject.SetActive(true);
        CreateWeaponList();
        //turn off the camera to fit the adapscreen position
        GunCamera.gameObject.SetActive(false);
    }
    void Awake()
    {
        Debug.Log("Test sequence awake");
    }
    void Start()
    {
        Debug.Log("Test sequence start");
        // Lays the stat cells out for the current screen size before the banner is requested.
        AdaptScreen();
		// Requests a banner at the bottom left and marks it shown; OnEnable and OnDisable toggle
		// the same flag afterwards.
		SingletonMonoBehaviour<BusinessApi>.Instance.RequestBanner(BusinessApi.BannerSize.Banner,BusinessApi.BannerPosition.BottomLeft);
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = true;
    }
    void Update()
    {
        // Auto-spin runs only on a settled, undragged weapon. The speed eases from the last drag
        // speed to the idle speed over m_rotateEaseDuration seconds; for example, 0.425 s after
        // release it is halfway between them.
        if (m_showedWeaponsList != null && 
            m_showedWeaponsList[m_selectedWeaponIndex] != null && 
            !m_isDragging && 
            !m_showedWeaponsList[m_selectedWeaponIndex].IsMoving)
        {
            m_rotateEaseTime += Time.deltaTime;
            m_rotateV = Mathf.Lerp(m_startRotateV, m_normalRotateV, m_rotateEaseTime / m_rotateEaseDuration);

            // The spin pivots on the ShopLocator's position and up axis, the same pivot DragGun
            // uses, so manual and automatic turning share one centre.
            GameObject locator = m_showedWeaponsList[m_selectedWeaponIndex].gameObject.FindChildByName("ShopLocator");
            m_showedWeaponsList[m_selectedWeaponIndex].gameObject.transform.RotateAround(
                locator.transform.position,
                locator.transform.up,
                m_rotateV * Time.deltaTime);
        }
        // The nearest button is found every frame, but a change of selection is acted on only
        // after the button list reports its first repositioning.
        GameObject centeredObject = FindNearestObjToCenter();
        if (ScrCreateWeaponButtonList.IsFirstReposition)
        {
            // A change is either the first centered button or a different one from the last
            // recorded; the click sound plays on every such change, even when it maps to the
            // weapon already selected.
            if (m_centeredObj == null ||
                (m_centeredObj != null && !m_centeredObj.Equals(centeredObject)))
            {
                m_centeredObj = centeredObject;
                SoundManager.PlaySFX(
                    SingletonMonoBehaviour<DHSound>.Instance.button_click_select,
                    false,
                    0,
                    float.MaxValue,
                    float.MaxValue,
                    new Vector3(),
                    null,
                    SoundDuckingSetting.DoNotDuck,
                    0f,
                    1);
            
                // Button objects are named after weapons, so the centered button's name gives the
                // weapon's index in the shown list, or -1 if no name matches.
                int index = GetWeaponIndexWithName(m_centeredObj.name);
                if (index == -1)
                {
                    Debug.Log("no such weapon!");
                }
                //init the selected weapon
                if (m_selectedWeaponIndex != index)
                {
                    // The previous index is kept to decide which side the old gun slides out to.
                    int prevIndex = m_selectedWeaponIndex;
                    m_selectedWeaponIndex = index;
                    AssembleWeapon(m_selectedWeaponIndex);

                    // m_selectedWeapon must be updated before UpdateAttributes, which reads its
                    // upgrade sets for the thermal cell.
                    m_selectedWeapon = m_showedWeaponsList[m_selectedWeaponIndex];
                    ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
                    ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
                    UpdateAttributes();
                    SetSelectedAroundWeaponActive();
                
                    // Moving from weapon 1 to weapon 3, for example, slides weapon 3 in and sends
                    // weapon 1 left; moving back from 3 to 1 sends weapon 3 right, which matches
                    // the layout InitWeaponsPosition set up.
                    m_showedWeaponsList[m_selectedWeaponIndex].SetMove(WeaponInfo.eMoveType.Show);
                    if (prevIndex < m_selectedWeaponIndex)
                    {
                        m_showedWeaponsList[prevIndex].SetMove(WeaponInfo.eMoveType.HideToLeft);
                    }
                    else
                    {
                        m_showedWeaponsList[prevIndex].SetMove(WeaponInfo.eMoveType.HideToRight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search of the shown list by exact, case-sensitive name; the first match wins, and -1
    /// is returned when the name is absent.
    /// </summary>
    private int GetWeaponIndexWithName(string name)
    {
        for (int index = 0; index < m_showedWeaponsList.Count; ++index)
        {
            if (string.Equals(m_showedWeaponsList[index].WeaponName, name))
            {
                return index;
            }
        }
        return -1;
    }

    //find the nearest object to the center in the panel
    private GameObject FindNearestObjToCenter()
    {
        // With no buttons there is nothing to center on, so null is returned.
        if (WeaponsButtonList.transform.childCount == 0)
        {
            return null;
        }

        Vector3[] corners = ScrollView.panel.worldCorners;   // it's a Rect actually: lower left, upper left, upper right, lower right

        // Corners 0 and 2 are opposite corners, so their midpoint is the panel centre in world
        // space.
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Transform trans = ScrollView.panel.cachedTransform;

        // Distances are measured in the panel's local space, so the panel's scale and rotation do
        // not skew the comparison.
        Vector3 panelLocalCenter = trans.InverseTransformPoint(panelCenter);

        GameObject nearestObject = WeaponsButtonList.transform.GetChild(0).gameObject;

        Vector3 localNearestPos = trans.InverseTransformPoint(nearestObject.transform.position);
        Vector3 localOffset = localNearestPos - panelLocalCenter;
        float nearestLen = Mathf.Abs(localOffset.magnitude);
        for (int i = 1; i < WeaponsButtonList.transform.childCount; ++i)
        {
            GameObject obj = WeaponsButtonList.transform.GetChild(i).gameObject;
            Vector3 localPosObj = trans.InverseTransformPoint(obj.transform.position);
            Vector3 temp = localPosObj - panelLocalCenter;
            float newLen = Mathf.Abs(temp.magnitude);
            // The comparison is strict, so among equally distant buttons the one earliest in the
            // hierarchy is kept.
            if (newLen < nearestLen)
            {
                nearestLen = newLen;
                nearestObject = obj;
            }
        }
        return nearestObject;
    }

    /// <summary>
    /// Handles a drag over the gun. It turns the centered weapon around its ShopLocator's up axis
    /// in proportion to the horizontal movement, scaled by screen width so the same fraction of a
    /// swipe turns it equally at any resolution. While the weapon is still sliding into place, the
    /// drag only sets the dragging flag.
    /// </summary>
    public void DragGun(Vector2 delta)
    {
        if (!m_isDragging)
        {
            m_isDragging = true;
        }
        Debug.Log("delta()" + delta.x);
        if (!m_showedWeaponsList[m_selectedWeaponIndex].IsMoving)
        {
            // The last delta becomes the starting spin speed after release, with raw pixels used
            // as degrees per second.
            m_startRotateV = -delta.x;
            // On a screen 1000 pixels wide, a 100-pixel drag gives 31, so the gun turns -31
            // degrees for that event.
            float rotateNum = delta.x / Screen.width * 310;
            GameObject locator = m_showedWeaponsList[m_selectedWeaponIndex].gameObject.FindChildByName("ShopLocator");
            m_showedWeaponsList[m_selectedWeaponIndex].gameObject.transform.RotateAround(
                locator.transform.position,
                locator.transform.up,
                -rotateNum);
        }
    }
    /// <summary>
    /// Ends a drag. Resetting the ease timer makes Update restart the ease from m_startRotateV
    /// toward the idle speed; a call made while not dragging does nothing.
    /// </summary>
    public void DragEnd()
    {
        if (m_isDragging)
        {
            m_isDragging = false;
            m_rotateEaseTime = 0;
        }
    }

    //按钮直接导到对应的商店界面
    public void GotoUpgradeMenu()
    {
        //set this gun's camera to false
        ScrShopUIController.EnterUpgradeMenuWithWeapon(m_selectedWeapon.WeaponName);
        // Hands the selected weapon to the shop controller's upgrade menu before the click sound
        // plays and the gun camera is switched off.
        SoundManager.PlaySFX(
            SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
            false,
            0,
            float.MaxValue,
            float.MaxValue,
            new Vector3(),
            null,
            SoundDuckingSetting.DoNotDuck,
            0f,
            1);
        GunCamera.gameObject.SetActive(false);
        Debug.Log("GotoUpgradeMenu");
        Umeng.Analytics.Event("ClickUpgradeMenu", "ClickUpgradeMenu");
    }
    /// <summary>
    /// Puts the selected weapon in the primary slot. If it already sits in the secondary slot, the
    /// two slots swap so it is not equipped twice; otherwise the primary is overwritten and the
    /// secondary is kept.
    /// </summary>
    public void EquiptAsMain()
    {

        if (string.Equals(m_selectedWeapon.WeaponName, PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary)))//in button text
        {
            var weaponPrimary = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);//in button
            var weaponSecondary = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);//in button
            PlayerData.Instance.SetWeaponForSlot(weaponSecondary, PlayerData.eWeaponSlot.Primary);
            PlayerData.Instance.SetWeaponForSlot(weaponPrimary, PlayerData.eWeaponSlot.Secondary);
        }
        else
        {
            PlayerData.Instance.SetWeaponForSlot(m_selectedWeapon.WeaponName, PlayerData.eWeaponSlot.Primary);
        }
        // The operation button and description are refreshed because their state depends on the
        // slots just changed.
        ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
        ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
        Debug.Log("EquiptAsMain");
        SoundManager.PlaySFX(
            SingletonMonoBehaviour<DHSound>.Instance.button_click_equipweapon,
            false,
            0f,
            float.MaxValue,
            float.MaxValue,
            new Vector3(),
            null,
            SoundDuckingSetting.DoNotDuck,
            0f,
            1);
        
    }
    /// <summary>
    /// Mirrors EquiptAsMain for the secondary slot: a weapon already in primary trades places with
    /// the secondary, and any other weapon overwrites the secondary.
    /// </summary>
    public void EquiptAsBackup()
    {
        if (string.Equals(m_selectedWeapon.WeaponName, PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary)))
        {
            var weaponPrimary = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
            var weaponSecondary = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
            PlayerData.Instance.SetWeaponForSlot(weaponSecondary, PlayerData.eWeaponSlot.Primary);
            PlayerData.Instance.SetWeaponForSlot(weaponPrimary, PlayerData.eWeaponSlot.Secondary);
        }
        else
        {
            PlayerData.Instance.SetWeaponForSlot(m_selectedWeapon.WeaponName, PlayerData.eWeaponSlot.Secondary);
        }
        ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
        ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
        Debug.Log("EquiptAsBackup");
        SoundManager.playSoundZR(SingletonMonoBehaviour<DHSound>.Instance.button_click_equipweapon,
                    0);
        // During the tutorial's WeaponUse step, equipping a backup weapon advances the tutorial.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.WeaponUse)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
        }
    }
    /// <summary>
    /// Buys the selected weapon for soft currency at the price passed in as text; int.Parse throws
    /// on text that is not a whole number. Equal funds are enough: 500 coins buy a 500-coin gun and
    /// leave 0.
    /// </summary>
    public void BuyWithSoftCurrency(string sc)
    {
        int price = int.Parse(sc);
        int currencyNum = PlayerData.Instance.GetCurrency(Enums.eCurrency.Soft);
        if (currencyNum >= price)
        {
            // The weapon is added to the inventory before the button and description are
            // refreshed, so they show it as owned; the price is then deducted by adding its
            // negative.
            PlayerData.Instance.WeaponInventory.AddItem(m_selectedWeapon.WeaponName);
            ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
            ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
            ScrShopUIController.EnterGetWeaponMenu(m_selectedWeapon.WeaponName);
            PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft, -price, PlayerData.eCurrencyFrom.Bank, null);
            Umeng.Analytics.Event("BuyWeapon", m_selectedWeapon.WeaponName);
            // After the purchase, AutoEquipt may put the new weapon straight into a slot.
            AutoEquipt();
        }
        else
        {
            // When funds are short, the not-enough-coin page opens instead; the click sound below
            // plays in both cases.
            BuyPage.initPage(BuyPage.PageType.NotEnoughCoin,25000);
        }
        SoundManager.PlaySFX(
            SingletonMonoBehaviour<DHSound>.Instance.button_click_select,
            false,
            0,
            float.MaxValue,
            float.MaxValue,
            new Vector3(),
            null,
            SoundDuckingSetting.DoNotDuck,
            0f,
            1);
        Debug.Log("BuyWithSoftCurrency");
    }
    /// <summary>
    /// Same flow as BuyWithSoftCurrency but with hard currency, plus a purchase record for
    /// analytics and a tutorial step when the tutorial waits at WeaponBuy.
    /// </summary>
    public void BuyWithHardCurrency(string hc)
    {
        int price = int.Parse(hc);
        int currencyNum = PlayerData.Instance.GetCurrency(Enums.eCurrency.Hard);
        if (currencyNum >= price)
        {
            PlayerData.Instance.WeaponInventory.AddItem(m_selectedWeapon.WeaponName);
            ScrSelectWeaponOperation.InitButton(m_selectedWeapon.WeaponName);
            ScrSelectWeaponDescription.UpdateDescription(m_selectedWeapon.WeaponName);
            ScrShopUIController.EnterGetWeaponMenu(m_selectedWeapon.WeaponName);
            PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -price, PlayerData.eCurrencyFrom.Bank, null);
            Umeng.GA.Buy("Weapon", 1, price);
            Umeng.Analytics.Event("BuyWeapon", m_selectedWeapon.WeaponName);
            if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.WeaponBuy)
            {
                GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
            }
            AutoEquipt();
        }
        else
        {
            // When funds are short, the not-enough-hard-currency box opens under ObjUIRoot.
            NotEnoughHC.ShowBox(ObjUIRoot);
        }
        SoundManager.PlaySFX(
            SingletonMonoBehaviour<DHSound>.Instance.button_click_select,
            false,
            0,
            float.MaxValue,
            float.MaxValue,
            new Vector3(),
            null,
            SoundDuckingSetting.DoNotDuck,
            0f,
            1);
        Debug.Log("BuyWithHardCurrency");
    }
    /// <summary>
    /// Decides after a purchase whether the new weapon should be equipped. Only rifles and saws are
    /// handled; a weapon of any other type, or a primary of any other type, leaves the slots
    /// unchanged. A slot whose weapon name yields no config counts as empty.
    /// </summary>
    private void AutoEquipt()
    {
        string primaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
        string secondaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
        RangedWeaponConfig primaryWeaponConfig = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(primaryWeaponName);
        RangedWeaponConfig secondaryWeaponConfig = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(secondaryWeaponName);
        // A rifle takes an empty primary slot. Beside a saw primary it goes to the backup slot,
        // and against a rifle primary it replaces it only at an equal or higher class or stage.
        if (m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponType == RangedWeaponConfig.eWeaponType.Rifle)
        {
            if (primaryWeaponConfig == null)
            {
                EquiptAsMain();
            }
            else
            {
                if (primaryWeaponConfig.WeaponType == RangedWeaponConfig.eWeaponType.Saw)
                {
                    // An empty backup slot takes the weapon; otherwise it competes with the backup.
                    if (secondaryWeaponConfig == null || m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponClassOrStage >= secondaryWeaponConfig.WeaponClassOrStage)
                    {
                        EquiptAsBackup();
                    }
                }
                else if (primaryWeaponConfig.WeaponType == RangedWeaponConfig.eWeaponType.Rifle)
                {

                    // For example, a class-3 rifle replaces a class-2 or class-3 rifle primary,
                    // but not a class-4 one.
                    if (m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponClassOrStage >= primaryWeaponConfig.WeaponClassOrStage)
                    {
                        EquiptAsMain();
                    }
                }
            }
        }
        else if (m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponType == RangedWeaponConfig.eWeaponType.Saw)
        {
            if (primaryWeaponConfig == null)
            {
                EquiptAsMain();
            }
            else
            {
                if (primaryWeaponConfig.WeaponType == RangedWeaponConfig.eWeaponType.Saw)
                {
                    if (m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponClassOrStage >= primaryWeaponConfig.WeaponClassOrStage)
                    {
                        EquiptAsMain();
                    }
                }
                else if (primaryWeaponConfig.WeaponType == RangedWeaponConfig.eWeaponType.Rifle)
                {

                    if (secondaryWeaponConfig == null || m_selectedWeapon.ConfigData.GetBaseConfigData().WeaponClassOrStage >= secondaryWeaponConfig.WeaponClassOrStage)
                    {
                        EquiptAsBackup();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Switches the shown category from the type buttons, keyed by the button's object name. A
    /// button whose category has no weapons, or is already shown, does nothing, and the sound plays
    /// only on a real switch.
    /// </summary>
    public void ChangeWeaponList(GameObject button)
    {
        Umeng.Analytics.Event("ChangeWeaponList", button.name);
        if (string.Equals(button.name, "Sniper"))
        {
            if (m_weaponInfoList[0].Count == 0 || m_weaponType == RangedWeaponConfig.eWeaponType.Rifle)
            {
                return;
            }
            // Only the Sniper button advances the tutorial, at its WeaponType step.
            if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.WeaponType)
            {
                GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
            }
            EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType.Rifle);
            SoundManager.PlaySFX(
                    SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
                    false,
                    0,
                    float.MaxValue,
                    float.MaxValue,
                    new Vector3(),
                    null,
                    SoundDuckingSetting.DoNotDuck,
                    0f,
                    1);
        }
        if (string.Equals(button.name, "Assault"))
        {
            if (m_weaponInfoList[1].Count == 0 || m_weaponType == RangedWeaponConfig.eWeaponType.AssaultRifle)
            {
                return;
            }
            EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType.AssaultRifle);
            SoundManager.PlaySFX(
                    SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
                    false,
                    0,
                    float.MaxValue,
                    float.MaxValue,
                    new Vector3(),
                    null,
                    SoundDuckingSetting.DoNotDuck,
                    0f,
                    1);
        }
        if (string.Equals(button.name, "Shotgun"))
        {
            if (m_weaponInfoList[2].Count == 0 || m_weaponType == RangedWeaponConfig.eWeaponType.Shotgun)
            {                
                return;
            }
            EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType.Shotgun);
            SoundManager.PlaySFX(
                    SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
                    false,
                    0,
                    float.MaxValue,
                    float.MaxValue,
                    new Vector3(),
                    null,
                    SoundDuckingSetting.DoNotDuck,
                    0f,
                    1);
        }
        if (string.Equals(button.name, "Saw"))
        {
            if (m_weaponInfoList[3].Count == 0 || m_weaponType == RangedWeaponConfig.eWeaponType.Saw)
            {
                return;
            }
            EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType.Saw);
            SoundManager.PlaySFX(
                    SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
                    false,
                    0,
                    float.MaxValue,
                    float.MaxValue,
                    new Vector3(),
                    null,
                    SoundDuckingSetting.DoNotDuck,
                    0f,
                    1);
        }
    }

    /// <summary>
    /// Returns the position of the named weapon within its whole category list, which is the same
    /// list the shown list refers to; it logs and returns -1 when the name is absent.
    /// </summary>
    public int GetIndexWithNameInList(RangedWeaponConfig.eWeaponType type, string name)
    {
        List<WeaponInfo> list = m_weaponInfoList[(int)type - 1];
        for (int i = 0; i < list.Count; ++i)
        {
            WeaponInfo info = list[i];
            if (string.Equals(info.WeaponName, name))
            {
                return i;
            }
        }
        Debug.Log("cannot find this weapon");
        return -1;
    }
    /// <summary>
    /// Chooses which weapon a category opens on: the first weapon the player does not own,
    /// otherwise the first one equipped in either slot, otherwise the first in the list. For a list
    /// of A (owned and equipped), B (unowned) and C (owned), it returns B.
    /// </summary>
    public string FindInitWeaponNameInList(RangedWeaponConfig.eWeaponType type)
    {
        List<WeaponInfo> list = m_weaponInfoList[(int)type - 1];
        // An empty category returns the literal "0" rather than a weapon name.
        if (list.Count == 0)
        {
            Debug.Log("no such type weapon");
            return "0";
        }

        Weapon.Inventory inventory = PlayerData.Instance.WeaponInventory;
        int unownedIndex = -1;
        int usingIndex = -1;
        string primaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
        string secondaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
        for (int i = 0; i < list.Count; ++i)
        {
            WeaponInfo info = list[i];
            // Both scans keep only their first hit, so later matches never replace an earlier
            // index.
            if (unownedIndex == -1 && !inventory.HasItem(info.WeaponName))
            {
                unownedIndex = i;
            }
            if (usingIndex == -1)
            {
                if (string.Equals(primaryWeaponName, info.WeaponName) ||
                     string.Equals(secondaryWeaponName, info.WeaponName))
                {
                    usingIndex = i;
                }
            }
        }
        if (unownedIndex != -1)
        {
            return list[unownedIndex].WeaponName;
        }
        if (usingIndex != -1)
        {
            return list[usingIndex].WeaponName;
        }
        return list[0].WeaponName;
    }
    /// <summary>
    /// Spreads the eight stat cells across the root widget's width in equal columns and places
    /// seven Slice separators on the column boundaries. For a root 1600 wide, each column is 200:
    /// damage centers at -700, rate at 700, and each cell becomes 190 wide after truncating 200 /
    /// 1.05.
    /// </summary>
    private void AdaptScreen()
    {

        //the following modifications are for adapting different resolutions
        //the first child element of the Attributes is the size box
        Vector2 rootSize = gameObject.GetComponent<UIWidget>().localSize;
        float columnWidth = rootSize.x / 8;
        // With no Attributes object nothing is laid out; otherwise each named cell and all seven
        // slices are looked up and used directly.
        if (Attributes != null)
        {
            UIWidget attributesWidget = Attributes.GetComponent<UIWidget>();
            float attrHeight = attributesWidget.localSize.y;

            //damage
            GameObject child = Attributes.FindChildByName("damage");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            // Each cell is made slightly smaller than its column and than the Attributes height,
            // which leaves a gap around it.
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //accuracy
            child = Attributes.FindChildByName("accuracy");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 3 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //fullzoom
            child = Attributes.FindChildByName("fullzoom");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 5 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //magsize
            child = Attributes.FindChildByName("magsize");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 7 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //thermal
            child = Attributes.FindChildByName("thermal");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 9 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //maxdamage
            child = Attributes.FindChildByName("maxdamage");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 11 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //reload
            child = Attributes.FindChildByName("reload");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 13 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //rate
            child = Attributes.FindChildByName("rate");
            child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * 15 / 2, child.transform.localPosition.y, child.transform.localPosition.z);
            child.GetComponent<UIWidget>().SetDimensions((int)(columnWidth / 1.05f), (int)(attrHeight / 1.02f));

            //Slices
            for (int i = 0; i < 7; ++i)
            {
                // Slice i sits at the right edge of column i; in the 1600 example the slices run
                // from -600 to 600 in steps of 200.
                child = Attributes.FindChildByName("Slice" + i);
                child.transform.localPosition = new Vector3(-rootSize.x / 2 + columnWidth * (i + 1), child.transform.localPosition.y, child.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Each time the screen is shown, an analytics page view starts and the banner is turned on.
    /// </summary>
    void OnEnable()
    {
        Umeng.Analytics.PageBegin("武器库");
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = true;
    }
    /// <summary>
    /// The banner is hidden when the screen closes, because Start and OnEnable turn it on.
    /// </summary>
    void OnDisable()
    {
        // Uses the same page name as PageBegin in OnEnable, so the view that was opened is the one
        // closed.
        Umeng.Analytics.PageEnd("武器库");
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = false;
    }
}
