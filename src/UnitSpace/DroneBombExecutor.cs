/*
 * Destroys a drone without leaving a wreck. OnStart plays the explosion sound and particle effect
 * at the unit's position, and the first OnTick removes the unit from the scene.
 */
using UnityEngine;

namespace UnitSpace
{
    public class DroneBombExecutor : Executor
    {
        private const string kMuzzleTankExplode = "Kill_Shot_FX/Prefabs/sun_UVA_new";
        public DroneBombExecutor(UnitMind mind)
            : base(mind)
        {
            
        }

        public override string GetName()
        {
            return "DroneBombExecutor";
        }

        public override Color GetColor()
        {
            return ColorUtils.silver;
        }

        public override void OnStart()
        {
            Vector3 pos = _mind.unit.transform.transform.position;
            SoundManager.PlaySFX(DHSound.Instance.tank_cannon_shot_exp, loop: false, fadeInDuration: 0f, fadeOutDuration: float.MaxValue, maxDuration: float.MaxValue, position3D: pos, callback: null, soundDuckingSettings: SoundDuckingSetting.DoNotDuck, duckingDuration: 0f, maxVolume: 1.0f);
            EffectsManager.Instance.SpawnParticleEffect( kMuzzleTankExplode, _mind.unit.gameObject.transform.position, Quaternion.identity );
        }
        public override void OnTick(float deltaTimeSec)
        {
            // Unlike the other bomb executors, there is no delay and no Exploder; the unit is gone
            // one tick after the blast.
            _mind.unit.RemoveFromScene();
        }

    }
}
