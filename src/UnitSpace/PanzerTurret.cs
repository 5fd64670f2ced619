/*
 * Aims a panzer turret at the player camera, fires rounds of hits and then swings the turret back
 * to the unit's forward direction. ActiveTurret resets the counters and starts a timed rotation
 * toward the player. When that rotation finishes in Update, FireBullets applies damage and starts
 * the shot interval. Each finished interval counts a shot until the unit's shootCount is reached.
 * A 1.5 second round interval then either starts the next round or turns the turret forward, after
 * which it deactivates. Both timers advance only while the turret is active.
 */
using UnityEngine;

namespace UnitSpace
{
    public class PanzerTurret : MonoBehaviour
    {
        Unit _unit;
        bool m_isActive;

        /// <summary>
        /// Tells Update what the end of the current rotation means: fire when ToPlayer, deactivate
        /// when Foward.
        /// </summary>
        enum FTState
        {
            None,
            ToPlayer,
            Foward,
        }

        FTState state;

        /// <summary>
        /// m_fireRound is the number of rounds requested; m_fireRoundCounter counts the finished
        /// ones.
        /// </summary>
        int m_fireRound;
        int m_fireRoundCounter;

        Quaternion _initQuaternion;
        Quaternion _from;
        Quaternion _to;

        MathUtil.InterpFloat _turretRotateTimer = new MathUtil.InterpFloat();

        ManualTimer _shootIntervalTimer = new ManualTimer();
        ManualTimer _roundIntervalTimer = new ManualTimer();

        public PanzerTurret()
        {
        }

        /// <summary>
        /// Must be called before ActiveTurret, since activation writes to _unit and the timer
        /// callbacks are wired here.
        /// </summary>
        public void init(Unit _parent)
        {
            _unit = _parent;
            _shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
            _roundIntervalTimer.OnTimerFinished = RoundIntervalFinished;
            _initQuaternion = transform.localRotation;
        }
        /// <summary>
        /// A call while already active is ignored, so the round count of a running attack is not
        /// replaced.
        /// </summary>
        public void ActiveTurret(int round = 1)
        {
            if(!m_isActive)
            {
                m_isActive = true;
                m_fireRound = round;
                m_fireRoundCounter = 0;
                _unit.shootCounter =0;

                TurretRotateToPlayer();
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
	    }
	    
	    // Update is called once per frame
	    void Update () {
            if(m_isActive)
            {
                if(!_turretRotateTimer.IsDone())
                {
                    _turretRotateTimer.Update(Time.deltaTime);

                    // Interpolates world rotation between the captured start and end using the
                    // timer's 0 to 1 value.
                    transform.rotation = Quaternion.Lerp(_from, _to, _turretRotateTimer.Get());
                    if(_turretRotateTimer.IsDone())
                    {
                        if(state == FTState.ToPlayer)
                        {
                            FireBullets();
                        }
                        else if(state == FTState.Foward)
                        {
                            DeActiveTurret();
                        }
                    }
                }
                // Both timers keep ticking during rotation; their callbacks chain the shot and
                // round sequence.
                _shootIntervalTimer.Update(Time.deltaTime);
                _roundIntervalTimer.Update(Time.deltaTime);
            }
	    }

        void FireBullets()
        {
            // Snaps to the full look direction including height, while the timed turn before it
            // used a flattened direction.
            transform.rotation = Quaternion.LookRotation(KTPlayerCamera.Instance.transform.position - this.transform.position);
            // Each shot restarts the interval with the unit's nextLoopTime, and
            // ShootIntervalFinished fires again until shootCount is reached.
            _shootIntervalTimer.Start(_unit.prop.nextLoopTime);
            Main.Instance.Player.TakeDamage(new KTPlayer.HitSummary()
				{
					damage = 10,
                    unit = _unit
				}, _unit.prop.secondDamage);
            _unit.body.ShootEffect();
        }

        void ShootIntervalFinished()
        {
            _unit.shootCounter ++;
            Debug.Log("shootCounter:" + _unit.shootCounter);

            // Example with shootCount 3: shot one, counter 1, shot two, counter 2, shot three,
            // counter 3, then the 1.5 s pause.
            if(_unit.shootCounter >= _unit.shootCount)
            {
                _roundIntervalTimer.Start(1.5f);
                return;
            }

            FireBullets();
        }

        void RoundIntervalFinished()
        {
            m_fireRoundCounter ++;
            Debug.Log("m_fireRoundCounter:" + m_fireRoundCounter);
            
            // Example with 2 rounds: after the first pause the counter is 1, so the shot counter
            // resets and the turret re-aims. After the second pause it turns forward.
            if(m_fireRoundCounter >= m_fireRound)
            {
                TurretRotateFoward();
            }
            else
            {
                _unit.shootCounter =0;
                TurretRotateToPlayer();
            }
        }

        void TurretRotateToPlayer()
        {
            state = FTState.ToPlayer;
            
            Vector3 _v3Dir = KTPlayerCamera.Instance.transform.position - this.transform.position;
            _v3Dir.y = 0;
            _to = Quaternion.LookRotation(_v3Dir);
            _from = transform.rotation;

            // The turn speed is 260 degrees per second, so a 130 degree turn takes 0.5 s. A zero
            // angle fires at once.
            float speed = 260.0f;
            float turnTime = Quaternion.Angle(_from, _to)/speed;

            if(turnTime <= 0.0f)
            {
                FireBullets();
            }
            else
            {
                _turretRotateTimer.Set(0);
                _turretRotateTimer.InterpTo(1, turnTime);
            }
        }

        void TurretRotateFoward()
        {
            state = FTState.Foward;
            Vector3 _v3Dir = _unit.transform.forward;
            _v3Dir.y = 0;
            _to = Quaternion.LookRotation(_v3Dir);
            _from = transform.rotation;

            float speed = 260.0f;
            float turnTime = Quaternion.Angle(_from, _to)/speed;

            _turretRotateTimer.Set(0);
            _turretRotateTimer.InterpTo(1, turnTime);

            // With no angle to cover, the turret deactivates at once and restores the local
            // rotation saved in init. Otherwise Update deactivates it when the timer finishes.
            if(turnTime <=0.0f)
            {
                DeActiveTurret();
                transform.localRotation = _initQuaternion;
            }
        }
    }
}
