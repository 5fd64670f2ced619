/*
 * Finishes an aircraft in a single step. On start it plays the cannon explosion sound and spawns
 * the explosion effect at the unit's position, then removes the unit from the scene. OnTick does
 * nothing.
 */
namespace UnitSpace
{
using UnityEngine;

	#region 爆撃破壊するexecutor
    public class AirCraftBombExecutor : Executor
    {
        private const string kMuzzleTankExplode = "Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player1";
		public AirCraftBombExecutor( UnitMind mind ) : base ( mind ) { }

		//デバッグ表示用のexecutor名を返却する
		public override string GetName()
		{
			return "AirCraftBombExecutor";
		}


		//デバッグ表示用の色を取得する
		public override Color GetColor()
		{
			return ColorUtils.silver;
		}


		//実行開始
		public override void OnStart()
		{
            Vector3 pos = _mind.unit.transform.position;
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.tank_cannon_shot_exp, false, 0.0f, float.MaxValue, float.MaxValue, pos);
            SingletonMonoBehaviour<EffectsManager>.Instance.SpawnParticleEffect(kMuzzleTankExplode, _mind.unit.gameObject.transform.position, Quaternion.identity);
            // Removal comes after both effects, which read the unit's position first.
            _mind.unit.RemoveFromScene();
		}


        //時間経過
        public override void OnTick(float deltaTimeSec)
        {
            
        }
    }
    #endregion
}
