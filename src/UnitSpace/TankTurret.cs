/*
 * Controls a tank turret that turns toward the player's current node, launches a missile at it,
 * and plays a recoil and recovery animation. It repeats until the unit's shot count is used.
 * Update runs a small state machine. WaitingToFire turns the turret and fires when allowed. Recoil
 * tilts the turret and body and pulls the barrel back over 0.2 s. RecoilBack reverses that over
 * 0.6 s and re-aims. The shot interval timer gates firing through m_bFireAllowed and, after the
 * last shot, invokes the ShootOver callback set by the owner. init has to run before activation,
 * and Start needs _unit for its child lookups.
 */
using UnityEngine;

namespace UnitSpace
{
    public class TankTurret : MonoBehaviour
    {
        Unit _unit;
        bool m_isActive;
        
        /// <summary>
        /// Invoked from ShootIntervalFinished once shootCounter reaches shootCount.
        /// </summary>
        public System.Action ShootOver;

        enum TankTState
        {
            None,
            WaitingToFire,
            ToPlayer,
            Foward,
            Recoil,
            RecoilBack,
        }

        TankTState state;

        /// <summary>
        /// Set on activation and after each interval that leaves shots remaining; each shot clears
        /// it, so one missile fires per interval.
        /// </summary>
        bool m_bFireAllowed;

        /// <summary>
        /// Captured when aiming: the missile flies to m_aimPoint and is handed m_shootNode.
        /// </summary>
        KTNode m_shootNode;

        Vector3 m_aimPoint = Vector3.zero;

        /// <summary>
        /// Shared by aiming and recoil. The aim methods write the turn, Recoil overwrites it with
        /// the tilt, and RecoilBack swaps the two ends.
        /// </summary>
        Quaternion _from;
        Quaternion _to;

        /// <summary>
        /// Eases between 0 and 1 over the aim turn time.
        /// </summary>
        MathUtil.InterpFloat _turretRotateTimer = new MathUtil.InterpFloat(0,MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN);

        ManualTimer _shootIntervalTimer = new ManualTimer();

        GameObject m_objBody;
        GameObject m_objBarrel;
        /// <summary>
        /// The recoil eases over 0.2 s and the recovery over 0.6 s.
        /// </summary>
        MathUtil.InterpFloat _recoilFXTimer = new MathUtil.InterpFloat(0,MathUtil.EInterpType.INTERP_TYPE_EASE_TO);
        MathUtil.InterpFloat _recoilBackFXTimer = new MathUtil.InterpFloat(0,MathUtil.EInterpType.INTERP_TYPE_EASE_TO);
        
        Quaternion _recoil_to;
        Quaternion _recoil_from;
        Vector3 _recoil_barrel_to;
        Vector3 _recoil_barrel_from;

        public TankTurret()
        {
        }

        public void init(Unit _parent)
        {
            _unit = _parent;
            _shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
        }
        public void ActiveTurret()
        {
            if(!m_isActive)
            {
                m_isActive = true;
                _unit.shootCounter =0;
                
                state = TankTState.WaitingToFire;
                m_bFireAllowed = true;

                // Already facing the player only takes the player's node as the aim and leaves the
                // rotate timer done, and Update then fires at once because m_bFireAllowed is set.
                if(!CheckTurretDirectionPointing())
                {
                    TurretRotateToPlayer();
                }
                else
                {
                    m_shootNode = SingletonMonoBehaviour<Main>.Instance.Player.currentNode;
                    m_aimPoint = m_shootNode.transform.position;
                }
            }
        }

        public void DeActiveTurret()
        {
            if(m_isActive)
            {
                m_isActive = false;
            }
        }

	    // Use this for initialization
	    void Start () {
            // Uses _unit set by init; the two objects found here are moved by the recoil
            // animation.
            m_objBody = _unit.gameObject.FindChildByName("Bone026");
            m_objBarrel = _unit.gameObject.FindChildByName("tank_gun");
	    }
	    
	    // Update is called once per frame
	    void Update () {
            if(m_isActive)
            {
                if(state == TankTState.WaitingToFire)
                {
                    if(!_turretRotateTimer.IsDone())
                    {
                        _turretRotateTimer.Update(Time.deltaTime);

                        transform.rotation = Quaternion.Lerp(_from, _to, _turretRotateTimer.Get());
                        // Firing at the end of a turn needs both a finished rotation and
                        // permission. A turn can therefore end before the interval allows a shot,
                        // and the else branch fires later.
                        if(_turretRotateTimer.IsDone() && m_bFireAllowed)
                        {
                            FireBullets();
                        }
                    }
                    else
                    {
                        if(m_bFireAllowed)
                        {
                            FireBullets();
                        }
                    }
                    // The interval timer ticks only in this state, so time spent in recoil does
                    // not count toward nextLoopTime.
                    _shootIntervalTimer.Update(Time.deltaTime);
                }
                else if(state == TankTState.Recoil)
                {
                    if(!_recoilFXTimer.IsDone())
                    {
                        _recoilFXTimer.Update(Time.deltaTime);

                        // One eased value drives the turret tilt, the body rotation and the barrel
                        // slide, so all three move together.
                        gameObject.transform.rotation = Quaternion.Lerp(_from, _to, _recoilFXTimer.Get());
                        m_objBody.transform.rotation = Quaternion.Lerp(_recoil_from, _recoil_to, _recoilFXTimer.Get());
                        m_objBarrel.transform.localPosition = Vector3.Lerp(_recoil_barrel_from, _recoil_barrel_to, _recoilFXTimer.Get());

                        if(_recoilFXTimer.IsDone())
                        {
                            RecoilBack();
                        }
                    }
                }
                else if(state == TankTState.RecoilBack)
                {
                    if(!_recoilBackFXTimer.IsDone())
                    {
                        _recoilBackFXTimer.Update(Time.deltaTime);

                        gameObject.transform.rotation = Quaternion.Lerp(_from, _to, _recoilBackFXTimer.Get());
                        m_objBody.transform.rotation = Quaternion.Lerp(_recoil_from, _recoil_to, _recoilBackFXTimer.Get());
                        m_objBarrel.transform.localPosition = Vector3.Lerp(_recoil_barrel_from, _recoil_barrel_to, _recoilBackFXTimer.Get());
                        
                        if(_recoilBackFXTimer.IsDone())
                        {
                            // After recovery the turret re-aims at the player's current node,
                            // which may have changed since the last shot.
                            state = TankTState.WaitingToFire;
                            TurretRotateToPlayer();
                        }
                    }
                }
            }
	    }

        void FireBullets()
        {
            // The missile spawns at the Weapon child's position and angles and is sent toward
            // m_aimPoint at speed 30.
            GameObject weaponSlot = _unit.gameObject.FindChildByName("Weapon");
            GameObject missilePrefab = Resources.Load("Units/Vehicle/Missile") as GameObject;
            GameObject missileObj = (GameObject) Instantiate(missilePrefab);
            missileObj.transform.position = weaponSlot.transform.position;
            missileObj.transform.eulerAngles = weaponSlot.transform.eulerAngles;

            RPGBullet missile = missileObj.AddComponent<RPGBullet>();
            missile.Init(m_aimPoint);
            missile.moveSpeed = 30f;
            missile.setPlayer(m_shootNode, _unit);

            // The shot is counted at launch; the check against shootCount waits until the interval
            // finishes.
            _unit.shootCounter ++;

            m_bFireAllowed = false;
            _shootIntervalTimer.Start(_unit.prop.nextLoopTime);

            // Recoil moves the state out of WaitingToFire right after the shot.
            Recoil();
        }
        void ShootIntervalFinished()
        {
            Debug.Log("shootCounter:" + _unit.shootCounter);
            // Example with shootCount 2: shot one makes the counter 1 and allows another shot.
            // Shot two makes it 2, and the next finished interval calls ShootOver.
            if(_unit.shootCounter >= _unit.shootCount)
            {
                ShootOver();
            }
            else
            {
                m_bFireAllowed = true;
            }
        }

        bool CheckTurretDirectionPointing()
        {
            Vector3 _v3Dir = SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.position - this.transform.position;
            _v3Dir.y = 0;
            _to = Quaternion.LookRotation(_v3Dir);
            _from = transform.rotation;

            float speed = 12.0f;
            // Returns true only for an exact zero angle; any turn at all makes ActiveTurret start
            // a timed rotation.
            float turnTime = Quaternion.Angle(_from, _to)/speed;
            if(turnTime <= 0.0f)
            {
                return true;
            }
            return false;
        }

        void TurretRotateToPlayer()
        {
            m_shootNode = SingletonMonoBehaviour<Main>.Instance.Player.currentNode;
            m_aimPoint = m_shootNode.transform.position;
            Vector3 _v3Dir = SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.position - this.transform.position;
            _v3Dir.y = 0;
            _to = Quaternion.LookRotation(_v3Dir);
            _from = transform.rotation;

            float speed = 12.0f;
            // The turn speed is 12 degrees per second, so a 90 degree turn takes 7.5 s.
            float turnTime = Quaternion.Angle(_from, _to)/speed;

            _turretRotateTimer.Set(0);
            _turretRotateTimer.InterpTo(1, turnTime);
        }

        void Recoil()
        {
            state = TankTState.Recoil;

            _recoilFXTimer.Set(0);
            _recoilFXTimer.InterpTo(1, 0.2f);

            Vector3 _dir = gameObject.transform.forward;
            // Raising the forward direction by 0.025 tips the turret slightly upward.
            _to = Quaternion.LookRotation(_dir + new Vector3(0, 0.025f, 0));
            _from = gameObject.transform.rotation;

            Vector3 axis = gameObject.transform.right;
            Vector3 point = m_objBody.transform.position;

            _recoil_from = m_objBody.transform.rotation;
            // Rotates the body by −1 degree only to read the target rotation, then restores it;
            // Update performs the actual animation.
            m_objBody.transform.RotateAround(point, axis, -1);
            _recoil_to = m_objBody.transform.rotation;
            m_objBody.transform.rotation = _recoil_from;

            _recoil_barrel_from = m_objBarrel.transform.localPosition;
            _recoil_barrel_to = _recoil_barrel_from + new Vector3(0, 0, -0.15f);
        }

        void RecoilBack()
        {
            state = TankTState.RecoilBack;

            _recoilBackFXTimer.Set(0);
            _recoilBackFXTimer.InterpTo(1, 0.6f);
            
            // Swapping the endpoints makes the recovery run the same tilt in reverse.
            Quaternion tmp = _from;
            _from = _to;
            _to = tmp;
            
            tmp = _recoil_from;
            _recoil_from = _recoil_to;
            _recoil_to = tmp;

            // The barrel starts wherever the recoil left it and moves 0.15 forward, undoing the
            // −0.15 slide.
            _recoil_barrel_from = m_objBarrel.transform.localPosition;
            _recoil_barrel_to = _recoil_barrel_from + new Vector3(0, 0, 0.15f);
        }
    }
}
