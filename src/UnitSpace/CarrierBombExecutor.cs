/*
 * Blows up an enemy carrier. OnStart plays the explosion sound and particle effect at the unit,
 * stops its navigation, and adds an Exploder with a 4 unit radius that leaves the object in place.
 * OnTick keeps the body's animation stopped. Once more than 0.12 seconds have passed, it spawns
 * the carrier wreck prefab at the unit's position and rotation and removes the unit from the
 * scene.
 */
using UnityEngine;

namespace UnitSpace
{
    public class CarrierBombExecutor : Executor
    {
        private const string kMuzzleCarrierExplode = "Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player1";
        EnemyCarrierUnit unit;
        public CarrierBombExecutor(UnitMind mind)
            : base(mind)
        {
            // The cast throws if the mind's unit is not an EnemyCarrierUnit.
            unit = (EnemyCarrierUnit)mind.unit;
        }

        public override string GetName()
        {
            return "CarrierBombExecutor";
        }

        public override Color GetColor()
        {
            return ColorUtils.silver;
        }
        float time;
        public override void OnStart()
        {
            Vector3 pos = _mind.unit.transform.transform.position;
            SoundManager.PlaySFX(DHSound.Instance.tank_cannon_shot_exp, loop: false, fadeInDuration: 0f, fadeOutDuration: float.MaxValue, maxDuration: float.MaxValue, position3D: pos, callback: null, soundDuckingSettings: SoundDuckingSetting.DoNotDuck, duckingDuration: 0f, maxVolume: 1.0f);
            EffectsManager.Instance.SpawnParticleEffect( kMuzzleCarrierExplode, _mind.unit.gameObject.transform.position, Quaternion.identity );
            _mind.unit.unitNav.Stop();

            Exploder exploder = _mind.unit.gameObject.AddComponent<Exploder>();
            exploder.bombDistance = 4.0f;
            exploder.bombType = Exploder.BombType.DontDestroy;
            exploder.Bomb();
        }


        public override void OnTick(float deltaTimeSec)
        {
            time += deltaTimeSec;
            unit.body.StopAnimation();
            // The live unit stays in place for this short span after the Exploder fires, before
            // the wreck replaces it.
            if (time > 0.12f)
            {
                GameObject wreck =  (GameObject)Object.Instantiate( Resources.Load("Units/Vehicle/BadEnemyCarrier") );
                wreck.transform.position = _mind.unit.gameObject.transform.position;
                wreck.transform.rotation = _mind.unit.gameObject.transform.rotation;
                _mind.unit.RemoveFromScene();
            }
        }
    }
}
