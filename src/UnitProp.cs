/*
 * Holds the configurable properties of one unit kind: its category, movement and turn speeds,
 * health, combat timing ranges, damage values and behaviour choices. Each field is mapped to XML
 * through XmlBridge.Schema, except explorerKill. Field initialisers give the values a new instance
 * starts with. Two computed properties classify the unit by its type, and GetTypeName maps a type
 * to a display label.
 */
using System;
using XmlBridge;


public class UnitProp
{
    /// <summary>
    /// Members take implicit values by position, starting at None = 0. Inserting or reordering a
    /// member changes the numbers of every member after it.
    /// </summary>
    public enum Type
    {
        None,
        Rifleman,
        Sniper,
        DisguisedBomber,
        Civilian,
        Hostage,
        Stabber,
        MGOperator,
        Medic,
        RadioMan,
        Bombardier,
        MachineGun,
        ShotGunMan,
        TankTest,
        RocketMan,
        EnemyCarrier,
        Jeep,
        Panzer,
        Helicopter,
        Fighter,
        Drone,
    }

    /// <summary>
    /// The enum-typed fields below have no initialisers, so a new instance starts at each enum's
    /// first member. That is None for shootType, handleTargetType and hostageReaction, All for
    /// hitType, and Sniper for rocketManWeapon.
    /// </summary>
    public enum ShootType
    {
        None,
        Crouch,
        Stand,
    }

    public enum HandleTargetType
    {
        None,
        Holding,
        Aim,
    }
    
    public enum HostageReaction
    {
        None,
        Kneel,
        Pray,
    }

    public enum HitType
    {
       All,
       OnlySniper,
    }

    public enum RocketManWeapon
    {
        Sniper,
        Rifle,
    }

    /// <summary>
    /// name is the only field marked SchemaAccess.Name; every other XML-mapped field uses
    /// SchemaAccess.Shared.
    /// </summary>
    [XmlBridge.Schema(SchemaAccess.Name)]
    public string name;

    //主のユニットの型
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.Type type = UnitProp.Type.Rifleman;
    //走る速度
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float runSpeed = 5.6f; //最大 走る
    //歩く速度
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float walkSpeed = 1.5f;
    //怪我の時の歩く速度
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float woundedSpeed = 2.5f;
    //旋回の速度
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float anglurSpeed = 420; //旋回

    //体力
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public int health = 50;

    //１回戦闘、射撃回数の最小値
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public int shootCountMin = 1; //射撃回数最小
    //１回戦闘、射撃回数の最大値
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public int shootCountMax = 3;

    //警戒の最小時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float alertTimeMin = 1.0f; //alert
    //警戒の最大時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float alertTimeMax = 3.0f; //alert

    //防御モードの最小時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float idleTimeMin = 2.0f; //防御時間最小
    //防御モードの最大時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float idleTimeMax = 3.0f; //防御時間最大

    //休憩のモーションの可能性
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float fidgetPropabilaty = 0.5f;

    //走りのアニメションの速度
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float runAnimSpeed = 1.0f; //走りアニメション時間スケール 
    //戦死した後にのオブジェクトの削除時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public int deathRemoveTime = 1; //死んでから削除までの時間

    //ピンチヒッタのユニットの名前
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public string targetUnitName = string.Empty;

    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float brave = 1.0f;

    [XmlBridge.Schema(SchemaAccess.Shared)]
    public bool isAlwaysAlert;
    
    //ターゲットの処理タイプ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.HandleTargetType handleTargetType;
    //ターゲットを失うことまでの時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float handleTargetExpireTime; //戦闘繰り広げ時間
    //挟まれる時のリアクション
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.HostageReaction hostageReaction;
    //鏡映する確率
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float mirrorPropabilaty;

    //射撃のタイプ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.ShootType shootType;
    //味方射撃ダメージ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float damage;
    //味方射撃ダメージ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float secondDamage;
    //射撃までの時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float nextLoopTime;

    //射撃の範囲
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.HitType hitType;

    //狙撃ユニットの攻撃待ち時間
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float sniperAttackWaitTime;

    //RPGの武器の種類
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public UnitProp.RocketManWeapon rocketManWeapon;

    [XmlBridge.Schema(SchemaAccess.Shared)]
    public bool isOutSider; 

    /// <summary>
    /// True for every type except the seven listed here. None, MachineGun and all the remaining
    /// types therefore count as human, and a new type is excluded only if it is added to this list.
    /// </summary>
    public bool IsHuman
    {
        get { return !( type == Type.TankTest || type == Type.EnemyCarrier || type == Type.Jeep || type == Type.Panzer || type == Type.Helicopter || type == Type.Fighter || type == Type.Drone ); }
    }
   
    //友軍か
    public bool IsFriend
    {
        // Only Civilian and Hostage return true; every other type, None included, returns false.
        get { return type == UnitProp.Type.Civilian || type == UnitProp.Type.Hostage; }
    }

    //RPGダメージ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float RPGDamage;
    
    //GRENADEダメージ
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float GrenadeDamage;
    
    //パラシュート降下するか
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public bool isParachute;
    //探索で殺せる
    public bool explorerKill ;
    
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public string drone = string.Empty;
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public float changeCoverProbability = 0.75f;
    //Level
    [XmlBridge.Schema(SchemaAccess.Shared)]
    public int Level = 1;

    /// <summary>
    /// Maps each type to a display label through the switch. MachineGun, ShotGunMan, Fighter and
    /// Drone have no case and fall to default, so they return the initial empty string. Jeep and
    /// Panzer return the same label.
    /// </summary>
    public static string GetTypeName( UnitProp.Type type )
    {
        string name = string.Empty;
        switch( type )
        {
            case UnitProp.Type.None:
                name = "空";
                break;
            case UnitProp.Type.Rifleman:
                name = "步枪兵";
                break;
            case UnitProp.Type.Sniper:
                name = "狙击手";
                break;
            case UnitProp.Type.DisguisedBomber:
                name = "伪装炸弹兵";
                break;
            case UnitProp.Type.Civilian:
                name = "平民";
                break;
            case UnitProp.Type.Stabber:
                name = "刺刀兵";
                break;
            case UnitProp.Type.Hostage:
                name = "人质";
                break;
            case UnitProp.Type.MGOperator:
                name = "机枪兵";
                break;
            case UnitProp.Type.Medic:
                name = "医疗兵";
                break;
            case UnitProp.Type.RadioMan:
                name = "通讯兵";
                break;
            case UnitProp.Type.Bombardier:
                name = "投弹兵";
                break;
            case UnitProp.Type.TankTest:
                name = "坦克";
                break;
            case UnitProp.Type.RocketMan:
                name = "火箭兵";
                break;
            case UnitProp.Type.EnemyCarrier:
                name = "运兵车";
                break;
            case UnitProp.Type.Jeep:
                name = "战车";
                break;
            case UnitProp.Type.Panzer:
                name = "战车";
                break;
            case UnitProp.Type.Helicopter:
                name = "直升机";
                break;
            default:
                break;
        }

        return name;
    }
}
