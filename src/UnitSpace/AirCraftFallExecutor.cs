/*
 * Handles a downed aircraft. On start it sends the unit toward a random fall node through a child
 * MovementExecutor, attaches smoke if the model allows it, and triggers an Exploder that keeps the
 * object. When the movement child finishes with any result other than PathNotFound, it cancels its
 * children, hands over to AirCraftBombExecutor and destroys the smoke.
 */
namespace UnitSpace
{
	using UnityEngine;
	#region 胴体落下executor
    public class AirCraftFallExecutor : Executor
    {
        private const string kSmoke = "Cover_for_real/Effect/SceneFX_Fire_Smoke";
        private GameObject smoke;
        public AirCraftFallExecutor( UnitMind mind ) : base ( mind ) { }

		//デバッグ表示用のexecutor名を返却する
		public override string GetName()
		{
			return "AirCraftFallExecutor";
		}


		//デバッグ表示用の色を取得する
		public override Color GetColor()
		{
			return Color.red;
		}

		//実行開始
		public override void OnStart()
		{
           
            // Random.Range with int bounds excludes the upper bound, so the index stays inside a
            // non-empty fallNodes list. Ceil has no effect on the integer result.
            NavigationNode node= SingletonMonoBehaviour<NavigationPath>.Instance.fallNodes[(int)Mathf.Ceil(Random.Range(0, SingletonMonoBehaviour<NavigationPath>.Instance.fallNodes.Count))];
            Vector3 pos= SingletonMonoBehaviour<NavigationPath>.Instance.fallNodes[(int)Mathf.Ceil(Random.Range(0, SingletonMonoBehaviour<NavigationPath>.Instance.fallNodes.Count))].transform.position;
            // The chosen node's yaw is overwritten on the scene node itself, set to the unit's yaw
            // plus 170 degrees. AirUnitNavi turns toward the destination node's yaw, so the
            // aircraft swings round as it falls, within its turn-rate cap.
            node.transform.eulerAngles=new Vector3(node.transform.eulerAngles.x, _mind.unit.transform.eulerAngles.y+170, node.transform.eulerAngles.z);
            Executor move = new MovementExecutor(_mind, node, false,false,false);
            move.AddToMind();
            // Smoke is only attached when the model has a child named "smoke", so smoke can remain
            // null.
            Transform parent=_mind.unit.transform.FindChild("smoke");
            if (parent != null)
            {
                
                smoke= SingletonMonoBehaviour<EffectsManager>.Instance.SpawnParticleEffect(kSmoke, _mind.unit.gameObject.transform.position, Quaternion.identity);
                smoke.transform.parent = parent;
            }


            RaycastHit hit;
            float height = 0;
            // Only helicopters measure their height above the surface hit below. Other types, or a
            // raycast that hits nothing, leave bombDistance at 0.
            if(_mind.unit.prop.type== UnitProp.Type.Helicopter)
            {
                if (Physics.Raycast(_mind.unit.transform.position, -Vector3.up, out hit))
                {
                    height = hit.distance;
                }
            }
            Exploder explode = _mind.unit.gameObject.AddComponent<Exploder>();
            explode.bombDistance = height;
            explode.bombType = Exploder.BombType.DontDestroy;
            explode.Bomb();
        }

		//時間経過
		public override void OnTick( float deltaTimeSec )
		{
		}


		//子executorが終了
		public override void OnChildFinished( ExecutorResult result )
		{
            // On PathNotFound the executor stays in place without bombing or destroying the smoke.
            if(result == ExecutorResult.PathNotFound)
            {
                Debug.Log("PathNotFound");

                return;
            }
            CancelChildren();
            Executor bomb = new AirCraftBombExecutor(_mind);
            bomb.AddToMind();
            Object.Destroy(smoke);
        }
    }
    #endregion

}
