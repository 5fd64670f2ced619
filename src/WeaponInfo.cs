/*
 * Holds the runtime state of one ranged weapon model. Init stores its name and config, builds its
 * hot spots and makes sure a Magazine, Sight and MuzzleAttachment are attached to the matching
 * spots. SetMove and Update slide the model over 0.2 seconds from where it is to one of three
 * preset local positions, such as on screen or off to either side. The three positions and
 * InitEuler must be set before SetMove, since they otherwise stay at zero.
 */
using UnityEngine;
using Weapon;

public class WeaponInfo : MonoBehaviour
{
    public enum eMoveType
    {
        Show,
        HideToLeft,
        HideToRight,
    }

    float m_moveTime = 0.2f;
    string m_weaponName;
    RangedWeaponConfigTable m_configData;

    Vector3 m_leftPos;
    Vector3 m_showPos;
    Vector3 m_rightPos;

    Vector3 m_initEuler;

    bool m_bIsMoving;
    Vector3 m_startPos;
    Vector3 m_endPos;
    float m_moveCount;

    MuzzleAttachment m_muzzleAttachment;
    Sight m_sight;
    Magazine m_magazine;
    RangedWeaponHotSpots m_hotSpots;

    public Vector3 LeftPos { get { return m_leftPos; } set { m_leftPos = value; } }
    public Vector3 ShowPos { get { return m_showPos; } set { m_showPos = value; } }
    public Vector3 RightPos { get { return m_rightPos; } set { m_rightPos = value; } }

    public Vector3 InitEuler { get { return m_initEuler; } set { m_initEuler = value; } }
    public bool IsMoving { get { return m_bIsMoving; } }
    public string WeaponName { get { return m_weaponName; } }
    public Magazine Magazine { get { return m_magazine; } private set { m_magazine = value; } }
    public MuzzleAttachment MuzzleAttachment { get { return m_muzzleAttachment; } private set { m_muzzleAttachment = value; } }
    public Sight Sight { get { return m_sight; } private set { m_sight = value; } }

    public RangedWeaponConfigTable ConfigData { get { return m_configData; } }

    public RangedWeaponHotSpots HotSpots { get { return m_hotSpots; } }

    /// <summary>
    /// Call once per weapon object; the hot spots must be built before the attachments, because
    /// each attachment looks up its spot by type.
    /// </summary>
    public void Init(string weapon_name, RangedWeaponConfigTable config_data)
    {
        m_weaponName = weapon_name;
        m_configData = config_data;

        m_hotSpots = new RangedWeaponHotSpots();
        m_hotSpots.Init(this.gameObject);

        // An existing component is reused and a new one is added only when none is present, so
        // calling Init again does not stack duplicates.
        m_magazine = GetComponent<Magazine>();
        if (m_magazine == null)
        {
            m_magazine = this.gameObject.AddComponent<Magazine>();
        }
        m_magazine.AttachTo(this.gameObject, m_hotSpots[RangedWeaponHotSpots.eType.Magazine]);

        m_sight = GetComponent<Sight>();
        if (m_sight == null)
        {
            m_sight = this.gameObject.AddComponent<Sight>();
        }
        m_sight.AttachTo(this.gameObject, m_hotSpots[RangedWeaponHotSpots.eType.Sight]);

        m_muzzleAttachment = GetComponent<MuzzleAttachment>();
        if (m_muzzleAttachment == null)
        {
            m_muzzleAttachment = this.gameObject.AddComponent<MuzzleAttachment>();
        }
        m_muzzleAttachment.AttachTo(this.gameObject, m_hotSpots[RangedWeaponHotSpots.eType.Muzzle]);
    }

    public void SetMove(eMoveType dir)
    {
        m_bIsMoving = true;
        m_moveCount = 0;
        // Each move first snaps the rotation back to InitEuler.
        transform.localEulerAngles = m_initEuler;
        // Starting from the current position lets a new move take over smoothly from one still in
        // progress.
        m_startPos = transform.localPosition;
        if (dir == eMoveType.Show)
        {
            m_endPos = m_showPos;
        }
        else if (dir == eMoveType.HideToLeft)
        {
            m_endPos = m_leftPos;
        }
        else if (dir == eMoveType.HideToRight)
        {
            m_endPos = m_rightPos;
        }
    }

    void Update()
    {
        if (m_bIsMoving)
        {
            m_moveCount += Time.deltaTime;
            // Lerp clamps its factor at 1, so the last frame lands exactly on the end point. With
            // 0.05-second frames, the move takes 4 frames.
            transform.localPosition = Vector3.Lerp(m_startPos, m_endPos, m_moveCount / m_moveTime);
            // Movement stops once 0.2 seconds have built up; until then IsMoving stays true.
            if (m_moveCount >= m_moveTime)
                m_bIsMoving = false;
        }
    }
}
