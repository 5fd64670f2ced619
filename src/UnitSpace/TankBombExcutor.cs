/*
 * Plays a tank's death: on start it plays a sound and an explosion effect and sets off an Exploder
 * blast. After a short delay it replaces the unit with a wrecked tank prefab. OnTick accumulates
 * time and, once past 0.3 seconds, spawns the replacement at the unit's position and rotation. It
 * then copies the turret pose onto the replacement and removes the unit.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
    public class TankBombExcutor : Executor
    {
        
        const string kMuzzleTankExplode = "Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player1";
        /// <summary>
        /// Seconds since OnStart, accumulated in OnTick.
        /// </summary>
        float m_firstExplodeTime;

        public TankBombExcutor(UnitMind mind) : base(mind)
        {
        }
        
        public override string GetName()
        {
            return "TankBombExcutor";
        }
        
        public override Color GetColor()
        {
            return ColorUtils.silver;
        }
        public override void OnStart()
        {
			Vector3 pos = _mind.unit.transform.transform.position;
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.tank_cannon_shot_exp, false, 0, float.MaxValue, float.MaxValue, pos);
            SingletonMonoBehaviour<EffectsManager>.Instance.SpawnParticleEffect(kMuzzleTankExplode, _mind.unit.gameObject.transform.position, Quaternion.identity );
        
            // Stopping navigation keeps the unit in place during the 0.3 s before its pose is
            // copied to the replacement.
            _mind.unit.unitNav.Stop();
            Exploder exp = _mind.unit.gameObject.AddComponent<Exploder>();
            exp.bombDistance = 4f;
            // A DontDestroy blast with a 4-unit distance; the unit itself is removed later by
            // RemoveFromScene.
            exp.bombType = Exploder.BombType.DontDestroy;
            exp.Bomb();
        }
        public override void OnTick(float deltaTimeSec)
        {
            m_firstExplodeTime += deltaTimeSec;
            if(m_firstExplodeTime > 0.3f)
            {
                GameObject objTank = UnityEngine.Object.Instantiate(Resources.Load("Units/Vehicle/BadTank")) as GameObject;

                objTank.transform.position = _mind.unit.gameObject.transform.position;
                objTank.transform.rotation = _mind.unit.gameObject.transform.rotation;

                BadTankControl badTank = objTank.GetComponent<BadTankControl>();
                
                GameObject tower = _mind.unit.gameObject.FindChildByName("tank_tower");

                // The wreck's turret takes the live tower's world pose, so it keeps the tank's
                // last aim.
                badTank.ObjTurret.transform.position = tower.transform.position;
                badTank.ObjTurret.transform.rotation = tower.transform.rotation;

                _mind.unit.RemoveFromScene(0f);
            }
        }
    }
}
