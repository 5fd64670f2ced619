/*
 * Makes a unit advance on the player while firing a machine gun from the hip. Finishing the start
 * pose moves Idle to Cover, where each tick walks the unit toward the player until it is within 5
 * units, then switches to Shoot. Damage is not tied to animations: in Cover or Shoot, a tick timer
 * hits the player every nextLoopTime seconds. Cover just ahead, another unit within 1 unit, or the
 * player within 3 units sends the unit running through a child MovementExecutor to a random
 * reachable point near the player's node, in state FindNextFireNode.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
    public class AttackMachineGunExecutor : AttackExecutor
    {
        private bool needMove = false;
        private Transform player;
        public AttackMachineGunExecutor(UnitMind mind) : base(mind)
        {
        }

        public override void OnStart()
        {
            // Starting from Idle this only plays an animation and doesn't use player, so it is
            // safe to run before player is cached. OnTick needs player.
            ChooseNextStateAction();
            this.player = SingletonMonoBehaviour<Main>.Instance.Player.transform;
            _mind.unit.transform.LookAt(this.player.position);
        }

        public override string GetName()
        {
            return "AttackMachineGunExecutor";
        }

        private float shootTime = 0;
        private float checkTime = 0;
        public override void OnTick(float deltaTimeSec)
        {
            // Lets the inherited aim and shot-interval timers advance.
            base.OnTick(deltaTimeSec);
            if (_mind.unit.attackState == AttackExecutor.State.Cover || _mind.unit.attackState == AttackExecutor.State.Shoot)
            {
                // Beyond 5 units the unit must move. A unit already in Shoot drops back to Cover
                // and restarts the walking pose.
                if (Vector3.Distance(_mind.unit.transform.position, this.player.position) > 5)
                {
                    needMove = true;
                    if (_mind.unit.attackState == AttackExecutor.State.Shoot)
                    {
                        _mind.unit.attackState = AttackExecutor.State.Cover;
                        ChooseNextStateAction();
                    }
                }
                else
                {
                    needMove = false;
                }

                _mind.unit.transform.LookAt(this.player.position);
                if (_mind.unit.attackState == AttackExecutor.State.Cover)
                {
                    if (needMove == true)
                    {
                        // LookAt has just turned the unit to the player, so this moves it straight
                        // at them at 0.7 units per second.
                        _mind.unit.transform.Translate(0, 0, deltaTimeSec * 0.7f);
                        CheckLineWay();
                    }
                    else
                    {
                        // Within 5 units, Cover switches to Shoot through OnPathComplete.
                        OnPathComplete();
                    }
                }
                if (_mind.unit.attackState == AttackExecutor.State.Shoot)
                {
                    // Closer than 3 units while shooting, the unit moves away to a new spot.
                    if (Vector3.Distance(_mind.unit.transform.position, this.player.position) < 3)
                    {
                        RunToNext();
                    }
                }
                // Example: with nextLoopTime 0.5, the player is hit every 0.5 s of Cover or Shoot.
                // The count resets in any other state, so time spent running doesn't carry over.
                shootTime += deltaTimeSec;
                if (shootTime >= _mind.unit.prop.nextLoopTime)
                {
                    shootTime = 0;
                    SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary { unit = _mind.unit }, 0);
                    _mind.unit.body.ShootEffect();
                }
                checkTime += deltaTimeSec;
                if (checkTime > 1)
                {
                    checkTime = 0;
                    CheckUnitAround();
                }
            }
            else
            {
                shootTime = 0;
            }



        }

        public override void OnCancel()
        {
            base.OnCancel();
        }

        protected override void ChooseNextStateAction()
        {
            if (_mind.unit.attackState == AttackExecutor.State.Idle)
            {
                _activeAnimation = _mind.unit.body.StartShootingMachinePose();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.Cover)
            {
                _activeAnimation = _mind.unit.body.WalkShootingMachinePose();
                _mind.unit.unitNav.navMeshAgent.enabled = false;
            }
        }

        public override void OnPathComplete()
        {
            _mind.unit.attackState = AttackExecutor.State.Shoot;
            _activeAnimation = _mind.unit.body.StartShootingMachinePose();
            // Starting at 0.99 makes the crowding check run about 0.01 s after entering Shoot
            // instead of a full second later.
            checkTime = 0.99f;
        }

        public override void OnAnimationComplete(bool isReverse, EAnimation animName)
        {
            if (_activeAnimation != animName)
                return;

            // Only the end of the Idle start pose matters here; it starts the walk in Cover.
            if (_mind.unit.attackState == AttackExecutor.State.Idle)
            {
                _mind.unit.attackState = AttackExecutor.State.Cover;
                ChooseNextStateAction();
            }
        }

        public void CheckLineWay()
        {
            RaycastHit hitPointInfo;
            // The ray points from the unit toward the player, and the cast only reaches 0.5
            // units, so it detects cover immediately ahead.
            int mask = LayerEnum.Bits(LayerEnum.ELayer.Cover);
            //射出去的射线  
            Ray ray = new Ray(_mind.unit.transform.TransformPoint(0f, 0.5f, 0f), this.player.TransformPoint(0f, 0.5f, 0f) - _mind.unit.transform.TransformPoint(0f, 0.5f, 0f));
            //バリケードがある場合は、次の目的地に移動開始
            if (Physics.Raycast(ray, out hitPointInfo, 0.5f, mask))
            {
                RunToNext();
                return;
            }
        }

        public void CheckUnitAround()
        {
            // Any other listed unit within 1 unit sends this one running. The check is not limited
            // to living units.
            for (int i = 0; i < ListedMonoBehaviour<Unit>.All.Count; i++)
            {
                Unit other = ListedMonoBehaviour<Unit>.All[i];
                if (other != _mind.unit)
                {
                    if (Vector3.Distance(other.transform.position, _mind.unit.transform.position) < 1)
                    {
                        RunToNext();
                        return;
                    }
                }
            }
        }

        public void RunToNext()
        {
            UnityEngine.AI.NavMeshHit hit;

            bool moving = false;
            // 获得2个位置左右附近随机的点
            if (UnityEngine.AI.NavMesh.SamplePosition(SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.TransformPoint(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(3f, 5f)), out hit, 5, ~0))
            {
                // 规划路线成功 。表示可以到达
                if (UnityEngine.AI.NavMesh.CalculatePath(_mind.unit.transform.position, hit.position, ~0, UnitNavi.navPath))
                {
                    _mind.unit.unitNav.navMeshAgent.enabled = true;
                    Executor goToNextNodeExecutor = new MovementExecutor(_mind, hit.position, true);
                    _mind.AddExecutor(goToNextNodeExecutor);
                    _mind.unit.isRun = true;
                    // FindNextFireNode stops the Cover/Shoot block in OnTick, so there is no
                    // walking or damage while running. OnPathComplete sets Shoot again.
                    _mind.unit.attackState = AttackExecutor.State.FindNextFireNode;

                    _activeAnimation = _mind.unit.body.Run();
                    moving = true;
                }
            }

            // With no reachable point, the unit stays put and goes back to shooting.
            if (moving == false)
            {
                _mind.unit.attackState = AttackExecutor.State.Shoot;
                _activeAnimation = _mind.unit.body.StartShootingMachinePose();
            }
        }
    }
}
