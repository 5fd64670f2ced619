/*
 * Icon cell for one recommended weapon or part. Init stores the UIRecommandViewData, maps its
 * SpriteType to an icon sprite name and its BadgeType to a badge sprite, and OnClick passes the
 * cell to onClick. SpriteTypeToChinese gives a display label for each type. The stored data
 * carries the mission and recIdx that the upgrade popup uses to look up the recommendation
 * priority and text.
 */
using UnityEngine;

public class RecommandTipData
{
	private bool isUpgrade = false; 
}

public class UIRecommandView : MonoBehaviour
{
	public UISprite icon;
	public UISprite badge;

	public enum BadgeType
	{
		Green,
		Yellow,
		Red,
	}
	
	public enum SpriteType
	{
		Rifle,
		AssaultRifle,
		Shotgun,
		Saw,
		Zoom,
		Magazine,
		Stability,
		Infrared,
	}

	private const string kSpritRifle 		= "狙击枪";
	private const string kSpritAssaultRifle = "狙击枪";
	private const string kSpritShotgun 		= "狙击枪";
	private const string kSpritSaw 			= "机关枪";
	private const string kSpritZoom 		= "放大 1";
	private const string kSpritMagazine 	= "弹夹";
	private const string kSpritStable 		= "稳定";
	private const string kSpritInfrared 	= "热感应";
	
	private const string kSpriteGreen		= "拥有";
	private const string kSpriteYellow 		= "黄色-叹号";
	private const string kSpriteRed 		= "红色-叹号";

	/// <summary>
	/// Input for one cell; recIdx selects which of the mission's recommendations this cell stands
	/// for.
	/// </summary>
	public class UIRecommandViewData
	{
		public MissionData missionData;
		public SpriteType spriteType;
		public BadgeType badge;
		public int       recIdx;

		//设置该标记，以确定装备不满足情况下必须是某些枪支才能过关，需特殊提示换枪支
		public bool needChangeWeapon;
	}

	private UIRecommandViewData _data;

	public UIRecommandViewData recData
	{
		get { return _data; }
	}

	/// <summary>
	/// Returns an empty string for any value that is not listed.
	/// </summary>
	public static string SpriteTypeToChinese( SpriteType type )
	{
		string str = string.Empty;
		switch( type )
		{
		case SpriteType.Rifle:
			str = "步枪";
			break;
		case SpriteType.AssaultRifle:
			str = "狙击枪";
			break;
		case SpriteType.Shotgun:
			str = "散弹枪";
			break;
		case SpriteType.Saw:
			str = "机枪";
			break;
		case SpriteType.Zoom:
			str = "瞄准镜";
			break;
		case SpriteType.Magazine:
			str = "弹夹";
			break;
		case SpriteType.Stability:
			str = "稳定性";
			break;
		case SpriteType.Infrared:
			str = "红外线";
			break;
		default:
			break;
		}

		return str;
	}

	public void Init(UIRecommandViewData data)
	{		
		_data = data;

		string spriteName = string.Empty;
		// Values that are not listed leave the icon sprite name empty.
		switch( data.spriteType )
		{
		case SpriteType.AssaultRifle:
			spriteName = kSpritAssaultRifle;
			break;
		case SpriteType.Rifle:
			spriteName = kSpritRifle;
			break;
		case SpriteType.Shotgun:
			spriteName = kSpritShotgun;
			break;
		case SpriteType.Saw:
			spriteName = kSpritSaw;
			break;
		case SpriteType.Zoom:
			spriteName = kSpritZoom;
			break;
		case SpriteType.Magazine:
			spriteName = kSpritMagazine;
			break;
		case SpriteType.Stability:
			spriteName = kSpritStable;
			break;
		case SpriteType.Infrared:
			spriteName = kSpritInfrared;
			break;
		default:
			break;
		}

		icon.spriteName = spriteName;

		// Any badge value other than Green or Yellow shows the red sprite.
		if( data.badge == BadgeType.Green )
		{
			badge.spriteName = kSpriteGreen;
		}
		else if( data.badge == BadgeType.Yellow )
		{
			badge.spriteName = kSpriteYellow;
		}
		else 
		{
			badge.spriteName = kSpriteRed;
		}
	}

	public delegate void OnSubViewClick(UIRecommandView view);

	public OnSubViewClick onClick;

	/// <summary>
	/// NGUI click message; it passes this cell so that a listener can read recData.
	/// </summary>
	private void OnClick()
	{
		if (onClick != null)
			onClick(this);
	}
}
