/*
 * Builds a scrolling row of weapon buttons from a WeaponInfo list, labels each with its display
 * name and hides the owned marker on any weapon the player's inventory lacks.
 * InitListWithWeaponTypeAndList rebuilds the buttons and records the initial index. The next
 * Update scrolls once to center that button, with the same panel-offset method as the upgrade
 * list, and only then attaches PlaySound as the centering callback. PlaySound advances the
 * tutorial's sniper step while the tutorial is in its weapon-select state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateWeaponsButtonList : MonoBehaviour
{
	public SelectWeaponMenu ScrSelectWeaponMenu;
	public UIScrollView ScrScrollView;
	public UICenterOnChild ScrCenterOnChild;
	
	private List<GameObject> m_weaponButtons;
	private bool m_isFirstReposition = false;
	public bool IsFirstReposition
	{
		get{return m_isFirstReposition;}
	}
		
	private int m_initIndex = 0;
	
	public void InitListWithWeaponTypeAndList(RangedWeaponConfig.eWeaponType weapon_type, List<WeaponInfo> list, int init_index)
	{
		m_isFirstReposition = false;
		// The centering callback is detached while the list is rebuilt, and Update attaches it
		// again after the first centering.
		ScrCenterOnChild.onFinished = null;
		if(m_weaponButtons == null) 
		{
			m_weaponButtons = new List<GameObject>();
		}		
		
		if(m_weaponButtons.Count > 0)
		{
			
			m_weaponButtons.Clear();
			
			foreach(Transform child in transform)
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		
		Weapon.Inventory inventory = PlayerData.Instance.WeaponInventory;
		for(int i = 0; i<list.Count; i++)
		{
			WeaponInfo info = list[i];
						
			// Null entries are skipped, so m_initIndex refers to a position in m_weaponButtons,
			// not in the given list.
			if(info != null)
			{
				GameObject resource = Resources.Load ("Gunshop/prefabs/WeaponButton") as GameObject;
				GameObject weaponButton = NGUITools.AddChild (gameObject, resource);
				
				weaponButton.gameObject.name = info.WeaponName;
	
				m_weaponButtons.Add(weaponButton);
				UILabel label = weaponButton.FindChildByName("Label").GetComponent<UILabel>();

				label.text = info.ConfigData.GetBaseConfigData().DisplayName;
				
				if(!inventory.HasItem(info.WeaponName))
				{
					GameObject ownedTip = weaponButton.FindChildByName("Owned");
					ownedTip.SetActive(false);
				}
				

			}
		}
		UIWidget ui = m_weaponButtons[0].GetComponent<UIWidget>();
		
		Vector2 viewsize = ScrScrollView.GetComponent<UIPanel>().GetViewSize();
		UIGrid uiGrid = gameObject.GetComponent<UIGrid>();
		uiGrid.cellHeight = (int)viewsize.y;
		// Cells are as tall as the view and as wide as the first button.
		uiGrid.cellWidth = ui.width;
		
		m_initIndex = init_index;
	}

	public void PlaySound()
	{
		if(Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponSelect)
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
	}

	public void CenterToObjWithIndex(int index)
	{
		ScrCenterOnChild.CenterOn(m_weaponButtons[index].transform);
	}
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// The null check keeps this from running before the first init.
		if(!m_isFirstReposition && m_weaponButtons != null)
		{
			UIGrid uiGrid = gameObject.GetComponent<UIGrid>();

			uiGrid.Reposition();
			Transform origin = ScrScrollView.panel.cachedTransform; 
			Vector3[] origin_corner = ScrScrollView.panel.worldCorners; //获取view框的四个点
			Vector3 origin_center = (origin_corner[2] + origin_corner[0]) * 0.5f;
			Vector3 dest_to_center = origin.InverseTransformPoint(m_weaponButtons[m_initIndex].transform.position); 
			Vector3 origin_to_center = origin.InverseTransformPoint(origin_center);
			Vector3 dest_delta = dest_to_center - origin_to_center;

			if (!ScrScrollView.canMoveHorizontally) dest_delta.x = 0f;
			if (!ScrScrollView.canMoveVertically) dest_delta.y = 0f;
			dest_delta.z = 0f;
			//视野没有改变， 而按钮的相对位置改变，只需要把按钮的位置转换到视野坐标中 ，并减去差值

			origin.localPosition = (origin.localPosition - dest_delta);
			Vector4 clipOffset = ScrScrollView.panel.clipOffset;
			clipOffset.x += dest_delta.x;
			clipOffset.y += dest_delta.y;
			ScrScrollView.panel.clipOffset = clipOffset; 
			
			gameObject.GetComponent<UICenterOnChild>().Recenter();
			// Recenter runs first, then the centering on the initial button.
			CenterToObjWithIndex(m_initIndex);
			
			m_isFirstReposition = true;


            ScrCenterOnChild.onFinished = PlaySound;
		}
	}
}
