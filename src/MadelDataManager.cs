/*
 * Turns the medal rows loaded from "Data/MadelData" into display units that pair each row's goal
 * with the player's progress and claim state. MadelData holds one raw row and builds its
 * description text. LoadData reads every row, looks up the player's running counter for the row's
 * kind, derives a stage and collects the gifts into MadelDataUnit values in madelDataUnit. A
 * unit's list index is also the key of its stored claim flag, and the scroll and grid pages index
 * the list the same way, so row order matters. GetNewMadelCount reads that list and returns 0
 * before LoadData has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One medal row as read from the data file; kind selects which player counter tracks it and
/// needcount is the goal.
/// </summary>
public class MadelData
{
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public string title ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int type ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public string describe ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int kind ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int needcount ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift1 ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift1count ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift2 ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift2count ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift3 ;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.External)]
    public int gift3count ;

	/// <summary>
	/// Picks a localized format string by kind and puts needcount into it, e.g. kind 5 with
	/// needcount 200 gives the reload line with 200 filled in; kind 1 has no count, and kind 2 or
	/// any unlisted kind returns an empty string.
	/// </summary>
	public string GetDescribeString()
	{
		string outString = string.Empty ;
		switch(kind)
		{
		case 1:
			outString = Localization.Get("新手奖励礼包");
			break;
		case 3:
			outString = string.Format(Localization.Get("累计击杀{0}个已警觉的敌人"), needcount);
			break;
		case 4:
			outString = string.Format(Localization.Get("使用狙击枪，累计完成{0}击杀"), needcount);
			break;
		case 5:
			outString = string.Format(Localization.Get("累计填弹{0}次"), needcount);
			break;
		case 6:
			outString = string.Format(Localization.Get("累计击杀{0}个敌人"), needcount);
			break;
		case 7:
			outString = string.Format(Localization.Get("使用机关枪，累计完成{0}击杀"), needcount);
			break;
		case 8:
			outString = string.Format(Localization.Get("累计爆头击杀{0}次"), needcount);
			break;
		case 9:
			outString = string.Format(Localization.Get("累计躯干击杀{0}次"), needcount);
			break;
		case 10:
			outString = string.Format(Localization.Get("累计手臂击杀{0}次"), needcount);
			break;
		case 11:
			outString = string.Format(Localization.Get("累计手部击杀{0}次"), needcount);
			break;
		case 12:
			outString = string.Format(Localization.Get("累计腿部击杀{0}次"), needcount);
			break;
		case 13:
			outString = string.Format(Localization.Get("累计引爆{0}个会爆炸的桶"), needcount);
			break;
		}
		return outString ;
	}
}

public class MadelDataManager
{
	/// <summary>
	/// Player counters read by LoadData; the enum order does not follow kind numbers (kind 3 reads
	/// KillAlertEnemy, kind 7 reads KillBySaw).
	/// </summary>
	public enum MadelType
	{
		Active,
		Pay,
		KillMission,
		KillAlertEnemy,
		KillEnemy,
		Reload,
		KillByRifle,
		KillBySaw,
		KillHead,
		KillBody,
		KillHand,
		KillAim,
		KillLeg,
		ShootBarrel,
	}
	
	/// <summary>
	/// Display-ready medal, built once per row by LoadData; giftList and giftCountList are parallel
	/// and hold zero to three entries.
	/// </summary>
	public struct MadelDataUnit
	{
		public string title ;
		public int type ;
		public string describe ;
		public int kind ;
		public float percentage ;
		public List<int> giftList;
		public List<int> giftCountList;
		public float needcount;
		public float currentcount;
		/// <summary>
		/// 0 means goal not reached, 1 reached but unclaimed, 2 claimed.
		/// </summary>
		public int stage ;
	}
	
	public List<MadelDataUnit> madelDataUnit ;
	
	/// <summary>
	/// Rebuilds madelDataUnit from scratch, so units from an earlier call are dropped.
	/// </summary>
	public void LoadData()
	{
		PlayerData playerData = Main.Instance.PlayerData ;
		madelDataUnit = new List<MadelDataUnit>();
		MissionManager _missionManager = Main.Instance.MissionManager;
		List<object> list = ConfigDataUtil.LoadAndImportData(AssetManager.Instance.ResourceManager, "Data/MadelData");
		for(int i = 0 ; i < list.Count ; ++i)
		{
			MadelData data = list[i] as MadelData;
			MadelDataUnit madelUnit ;
			madelUnit = new MadelDataUnit();
			madelUnit.giftList = new List<int>();
			madelUnit.giftCountList = new List<int>();
			madelUnit.title = data.title ;
			madelUnit.type = data.type ;
			madelUnit.describe = data.GetDescribeString() ;
			madelUnit.kind = data.kind ;
			madelUnit.needcount = data.needcount ;
			
			// Kinds outside 1 to 13 match no branch below and keep a progress of zero.
			madelUnit.currentcount = 0f;
			if(madelUnit.kind == 1)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.Active);
			}
			else if(madelUnit.kind == 2)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.Pay);
			}
			else if(madelUnit.kind == 3)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillAlertEnemy);
			}
			else if(madelUnit.kind == 4)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillByRifle);
			}
			else if(madelUnit.kind == 5)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.Reload);
			}
			else if(madelUnit.kind == 6)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillEnemy);
			}
			else if(madelUnit.kind == 7)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillBySaw);
			}
			else if(madelUnit.kind == 8)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillHead);
			}
			else if(madelUnit.kind == 9)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillBody);
			}
			else if(madelUnit.kind == 10)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillAim);
			}
			else if(madelUnit.kind == 11)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillHand);
			}
			else if(madelUnit.kind == 12)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.KillLeg);
			}
			else if(madelUnit.kind == 13)
			{
				madelUnit.currentcount = playerData.GetMadelCurrency(MadelType.ShootBarrel);
			}
			
			madelUnit.stage = 0;
			// Worked case: needcount 100 and a counter of 120 reach the goal, so the claim flag
			// for this row index is read (row 4 uses key "4"); stage becomes 2 if that flag is
			// set, else 1.
			if(madelUnit.currentcount >= madelUnit.needcount)
			{
				bool bGot = playerData.GetMadelGot(string.Empty + i) ;
				madelUnit.stage = 1;
				if(bGot)
				{
					madelUnit.stage = 2;
				}
			}
			
			// A gift slot is kept only when its count is nonzero, so counts 5, 0, 2 yield giftList
			// [gift1, gift3] and giftCountList [5, 2], keeping both lists aligned.
			if(data.gift1count != 0)
			{
				madelUnit.giftList.Add(data.gift1);
				madelUnit.giftCountList.Add(data.gift1count);
			}
			if(data.gift2count != 0)
			{
				madelUnit.giftList.Add(data.gift2);
				madelUnit.giftCountList.Add(data.gift2count);
			}
			if(data.gift3count != 0)
			{
				madelUnit.giftList.Add(data.gift3);
				madelUnit.giftCountList.Add(data.gift3count);
			}
			
			madelDataUnit.Add(madelUnit);
		}
	}
	/// <summary>
	/// Counts medals whose goal is reached but whose claim flag, read now from PlayerData, is still
	/// unset; progress comes from the values stored at load time.
	/// </summary>
	public int GetNewMadelCount()
	{
		PlayerData playerData = Main.Instance.PlayerData ;
		int count = 0;
		if(madelDataUnit != null)
		for(int j = 0 ; j < madelDataUnit.Count ; ++j)
		{
			if(madelDataUnit[j].currentcount >= madelDataUnit[j].needcount && playerData.GetMadelGot(string.Empty + j) == false)
			{
				++count;
			}
		}
		return count ;
	}
}
