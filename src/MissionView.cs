/*
 * One mission tile in a region list. Init sets the name, a preview or lock sprite, the star icons,
 * an arrow layout and offset that depend on elite status, and two requirement badges. The detail
 * flag and UnlockData passed in are kept and exposed read-only.
 */
using UnityEngine;

public class MissionView : MonoBehaviour
{
	public UILabel labelDiplayName;
	public UISprite[] stars;
	public UISprite[] starBgs;

	public UISprite bg;

	public GameObject arrow;

	public UISprite blackMask;

	public UISprite unlockBg1;
	public UISprite unlockBg2;
	public UILabel unlockLbl1;
	public UILabel unlockLbl2;

	private bool _showUnlockDetail = false;

	public bool showUnlockDetail
	{
		get { return _showUnlockDetail;}
	}

	private UnlockData _unlock;
	public UnlockData unlock
	{
		get { return _unlock;}
	}

	public void Init(MissionManager.Location mission,bool showUnlockDetail,UnlockData unlock)
	{
		_showUnlockDetail = showUnlockDetail;
		_unlock = unlock;

		MissionData missionData = mission.data;
		int starCount = PlayerData.Instance.GetMissionStarCount(missionData.Name);
		
		labelDiplayName.text = missionData.DisplayName;

		bool isUnlocked = SingletonMonoBehaviour<Main>.Instance.PlayerData.IsMissionUnlocked(missionData.Name);

		if( isUnlocked )
		{
			bg.spriteName = UIUtils.spriteName(missionData.PreviewImage);
		}
		else 
		{
			bg.spriteName = UIUtils.spriteName("锁住");
		}

		// Stars show only when the mission is unlocked and below the earned count: with 2 earned
		// and 3 icons, icons 0 and 1 show. starBgs is indexed alongside stars, so it must be at
		// least as long.
		for( int i = 0; i < stars.Length; i++ )
		{
			stars[i].enabled = isUnlocked && i < starCount;
			starBgs[i].enabled = isUnlocked;
		}

		blackMask.enabled = isUnlocked;

		// Non-elite tiles keep only the first arrow child and move the background to x -30; elite
		// tiles show every arrow child and sit at x 30.
		if (!missionData.IsElite)
		{
			for (int i = 0; i < arrow.transform.childCount; ++i)
			{
				arrow.transform.GetChild(i).gameObject.SetActive(i == 0);
			}
			bg.transform.localPosition = new Vector3(-30f, -13f, 0f);
		}
		else
		{
			for (int i = 0; i < arrow.transform.childCount; ++i)
			{
				arrow.transform.GetChild(i).gameObject.SetActive(true);
			}
			bg.transform.localPosition = new Vector3(30f, -13f, 0f);
		}

		// Each badge stays visible only while the player is still below that requirement (total
		// stars for the first, level for the second), showing the required number; once met it is
		// hidden. With no UnlockData, both badges stay visible with placeholder text.
		if( showUnlockDetail )
		{			
			unlockBg1.gameObject.SetActive(true);
			unlockBg2.gameObject.SetActive(true);

			if( unlock != null )
			{
				if( PlayerData.Instance.GetAllSatars() < unlock.Star )
				{
					unlockLbl1.text = unlock.Star.ToString();
				}
				else 
				{
					unlockBg1.gameObject.SetActive(false);
				}

				if( PlayerData.Instance.Level.Level < unlock.Level )
				{
					unlockLbl2.text = unlock.Level.ToString();
				}
				else 
				{
					unlockBg2.gameObject.SetActive(false);
				}
			}
			else 
			{
				unlockLbl1.text = "NULL";
				unlockLbl2.text = "NULL";
			}
		}
		else 
		{
			unlockBg1.gameObject.SetActive(false);
			unlockBg2.gameObject.SetActive(false);
		}
	}
}
