/*
 * Builds a horizontal scrolling list of upgrade-type buttons for the weapon the shop controller is
 * showing, each button carrying rows of dark and lit stars. InitListWithIndex destroys the old
 * buttons, creates one per upgrade type from 0 to 9 that has an upgrade set, sizes the grid cells
 * to the scroll view's height and builds the stars. It also clears m_isFirstReposition, so the
 * next Update scrolls once to the chosen button through FocusToPart, which shifts the scroll panel
 * to put the button in the view center and then lets UICenterOnChild snap to it.
 * UpgradeOptionButtons and UpdateButtonShows redraw the lit stars from the player's equipped
 * upgrade levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateUpgradeOptionList : MonoBehaviour
{
	private List<GameObject> m_buttons = new List<GameObject>();
	public ShopMenu.ShopUIController ScrShopUIController;
	private UIScrollView m_scrollView;
	public UICenterOnChild ScrCenterOnChild;
	private Vector2 m_viewSize;
	private string m_weaponName;
	
	
	private Weapon.RangedWeaponConfigTable m_weaponConfigTable;
	
	
	public bool IsFirstReposition
	{
		get{return m_isFirstReposition;}
	}
	public List<GameObject> ButtonList
	{
		get{return m_buttons;}
	}
	
	private int m_buttonCount = 0;
	private GameObject m_initObj;
	private bool m_isFirstReposition;
	
	public void CLickButton()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
	}
	
	private bool isFirst = true;
	
	// Use this for initialization
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// This runs a frame after InitListWithIndex, because GameObject.Destroy only removes the
		// old buttons at the end of that frame.
		if(!m_isFirstReposition)
		{
			FocusToPart(m_initObj.transform);
			m_isFirstReposition = true;
		}
	}
	
	
	public void FocusToPart(Transform trans)
	{
		UIGrid uiGrid = gameObject.GetComponent<UIGrid>();

		uiGrid.Reposition();
		Transform origin = m_scrollView.panel.cachedTransform; 
		Vector3[] origin_corner = m_scrollView.panel.worldCorners; //获取view框的四个点
		// Corners 0 and 2 are opposite corners of the view, so their midpoint is its center.
		Vector3 origin_center = (origin_corner[2] + origin_corner[0]) * 0.5f;
		Vector3 dest_to_center = origin.InverseTransformPoint(trans.position); 
		Vector3 origin_to_center = origin.InverseTransformPoint(origin_center);
		// Offset of the target button from the view center, in the panel's local space.
		Vector3 dest_delta = dest_to_center - origin_to_center;
		// The offset is zeroed on any axis the view cannot scroll along.
		if (!m_scrollView.canMoveHorizontally) dest_delta.x = 0f;
		if (!m_scrollView.canMoveVertically) dest_delta.y = 0f;
		dest_delta.z = 0f;
		//视野没有改变， 而按钮的相对位置改变，只需要把按钮的位置转换到视野坐标中 并减去差值
		
		origin.localPosition = (origin.localPosition - dest_delta);
		// The panel moves by -delta and the clip offset by +delta, so the visible clip area stays
		// in place while the content slides under it.
		Vector4 clipOffset = m_scrollView.panel.clipOffset;
		clipOffset.x += dest_delta.x;
		clipOffset.y += dest_delta.y;
		m_scrollView.panel.clipOffset = clipOffset; 
		
		UICenterOnChild center = gameObject.GetComponent<UICenterOnChild>();
		center.Recenter();
		center.CenterOn(trans);
		
		m_initObj = trans.gameObject;
	}
	
	public void InitListWithIndex(int init_index)
	{
		Debug.Log("wocao!");
		m_isFirstReposition = false;
		m_weaponName = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		m_weaponConfigTable = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfigTable;
		
		if(m_buttons.Count > 0)
		{
			m_buttons.Clear();
			
			foreach(Transform child in transform)
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		
		m_scrollView =  NGUITools.FindInParents<UIScrollView>(transform);
		m_viewSize = m_scrollView.GetComponent<UIPanel>().GetViewSize();
		

		GameObject initObject = null;
		//循环实例化Upgrade button,加入list列表	
		for(int i = 0; i<10; i++)
		{
			// Types with no upgrade set are skipped, so a button's list index can differ from its
			// enum value.
			Weapon.RangedWeaponUpgradeSet upgradeSet = m_weaponConfigTable.GetUpgradeSet((RangedWeaponConfig.eUpgradeType)i);
			if(upgradeSet != null)
			{
				GameObject resource = Resources.Load ("Gunshop/prefabs/OptionButton") as GameObject;;
				GameObject upgradeButton = NGUITools.AddChild (gameObject, resource);
				
				upgradeButton.gameObject.name = ((RangedWeaponConfig.eUpgradeType)i).ToString(); 
				
				m_buttons.Add(upgradeButton);
				if(init_index == i)
				{
					initObject = upgradeButton;
				}
			}   
		}
		
		
		if(initObject == null)
		{				
			// Fallback used when init_index has no button; for example, with init_index 3 and 5
			// buttons it picks (3+5-1)%5 = 2.
			initObject = m_buttons[(init_index+m_buttons.Count-1)%m_buttons.Count];
		}
		
		m_initObj = initObject;
		
		UIWidget ui = m_buttons[0].GetComponent<UIWidget>();
			
		UIGrid uiGrid = gameObject.GetComponent<UIGrid>();
		// Cells are as tall as the view and as wide as that height times the first button's aspect
		// ratio.
		uiGrid.cellHeight =  (int)m_viewSize.y;
		uiGrid.cellWidth = (uiGrid.cellHeight)*ui.aspectRatio;
		

		initButton();
	}
	
	void initButton()
	{
		//添加够价按钮list
		for(int i = 0; i<m_buttons.Count; i++)
		{
			
			GameObject upgradeButton = m_buttons[i];
			UIWidget widget = upgradeButton.GetComponent<UIWidget>();
			widget.SetDimensions((int)(m_viewSize.y*widget.aspectRatio), (int)(m_viewSize.y));

			UILabel label = upgradeButton.transform.FindChild("Label").GetComponent<UILabel>();
			// The type is read back from the object name set at creation, so button names must
			// stay equal to the enum names.
			RangedWeaponConfig.eUpgradeType type = (RangedWeaponConfig.eUpgradeType)System.Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType), upgradeButton.name);
			string namestr = RangedWeaponConfig.GetUpgradeTypeString(type);
			if(namestr.Length == 2) 
				namestr = namestr.Insert(1, " ");
			label.text = namestr;
			
			Weapon.Inventory inventory = PlayerData.Instance.WeaponInventory;

			Weapon.RangedWeaponUpgradeSet upgradeSet = m_weaponConfigTable.GetUpgradeSet(type);
			int numUpgrades = upgradeSet.NumUpgrades;
			
			GameObject darkLevelStarGrid = upgradeButton.transform.FindChild("DarkStarGrid").gameObject;
			UIGrid darkLevelGrid = darkLevelStarGrid.GetComponent<UIGrid>();
			
			GameObject lightLevelStarGrid = upgradeButton.transform.FindChild("LightStarGrid").gameObject;
			UIGrid lightLevelGrid = lightLevelStarGrid.GetComponent<UIGrid>();
			
			// Spreads the stars over 70% of the width; a set with only one upgrade is spaced as one
			// with two.
			float starSpaceSize = (widget.width - widget.width*0.3f)/Mathf.Max(numUpgrades-1, 1);
			// The star is 80% of its spacing: a 200-wide button with 5 upgrades gets a spacing of
			// 140/4 = 35 and stars 28 wide.
			int starSize = (int)(starSpaceSize*0.8f);
			
			darkLevelGrid.cellWidth = starSpaceSize;
			darkLevelGrid.cellHeight = starSpaceSize;
			
			lightLevelGrid.cellWidth = starSpaceSize;
			lightLevelGrid.cellHeight = starSpaceSize;
			
			// Creates one dark and one lit star per upgrade; UpdateButtonShows later switches the
			// lit stars on or off by their child index.
			for(int j = 0; j<upgradeSet.NumUpgrades; j++)
			{
				//实例化暗五角星
				GameObject resource1 = Resources.Load ("Gunshop/prefabs/DarkStar") as GameObject;
				GameObject darkStar = NGUITools.AddChild (darkLevelStarGrid, resource1);
				UIWidget tempwidget1 = darkStar.GetComponent<UIWidget>();
				tempwidget1.SetDimensions(starSize, starSize);			
				
				//实例化亮五角星
				GameObject resource2 = Resources.Load ("Gunshop/prefabs/LightStar") as GameObject;
				GameObject lightStar = NGUITools.AddChild (lightLevelStarGrid, resource2);
				UIWidget tempwidget2 = lightStar.GetComponent<UIWidget>();
				tempwidget2.SetDimensions(starSize, starSize);

			}
			UpdateButtonShows(upgradeButton);
			
			Debug.Log("!!");
		}
	}

	
	public void UpdateButtonShows(GameObject button)
	{
		m_weaponName = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		m_weaponConfigTable = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfigTable;
		RangedWeaponConfig.eUpgradeType type = (RangedWeaponConfig.eUpgradeType)System.Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType), button.name);
		int equip = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(m_weaponName, type);
		Weapon.RangedWeaponUpgradeSet upgradeSet = m_weaponConfigTable.GetUpgradeSet(type);
		
		GameObject lightLevelStarGrid = button.transform.FindChild("LightStarGrid").gameObject;

         
		for(int i = 0; i < upgradeSet.NumUpgrades; i++)
		{
			GameObject startmp = lightLevelStarGrid.transform.GetChild(i).gameObject;
			// Lit stars run up to the equipped index: an equip of 2 lights the first three, and
			// any value below 0 lights none.
			if(i <= equip)
			{
				startmp.SetActive(true);
			}
			else
			{
				startmp.SetActive(false);
			}
		}
		
		// Lays the grid out again after the set of active stars has changed.
		lightLevelStarGrid.GetComponent<UIGrid>().Reposition();
	}
	
	//更新升级按钮显示
	public void UpgradeOptionButtons()
	{
		m_weaponName = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		m_weaponConfigTable = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfigTable;
		
		for(int i = 0; i<m_buttons.Count; i++)
		{
			UpdateButtonShows(m_buttons[i]);
		}
	}


	public string GetLabelString(GameObject button)
	{
		return button.transform.FindChild("Label").GetComponent<UILabel>().text;
	}

	public GameObject GetButtonWithName(string name)
	{
		return gameObject.FindChildByName(name);
	}

	/// <summary>
	/// Turns the colliders of all upgrade buttons on or off together.
	/// </summary>
	public void EnableOrDis(bool b)
	{
		for(int i = 0; i < m_buttons.Count; i++)
		{
			m_buttons[i].GetComponent<BoxCollider>().enabled = b;
		}
	}
}
