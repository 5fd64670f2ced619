/*
 * Controls one pooled air-strike bomb. It drifts sideways as it falls and explodes on its first
 * collision with anything not named like itself, or, in one environment, when it drops to height
 * zero. Each explosion plays a sound, spawns one of two effect variants at random and runs
 * ExplodersGroup's area check. The bomb is then destroyed, and the effect three seconds later.
 */
using UnityEngine;

public class AirAttackUnit : MonoBehaviour
{
		Rigidbody rigidBody;
		// Use this for initialization
		void Start ()
		{
				// The shared name lets OnCollisionEnter ignore hits between bombs.
				gameObject.name = "AirBomb";
				rigidBody = gameObject.GetComponent<Rigidbody> ();
				// Only horizontal drift is set, each axis between -3 and 3; vertical speed starts
				// at zero.
				rigidBody.velocity = new Vector3 (Random.Range (-3f, 3f), -0, Random.Range (-3f, 3f));
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Fallback detonation for the "env_R_AFH" environment: a bomb reaching y 0
				// explodes without needing a collision.
				if (gameObject.transform.position.y <= 0 && SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentEnvironment == "env_R_AFH") {
						SoundManager.PlaySFX (SingletonMonoBehaviour<DHSound>.Instance.Effect_AirAttackBomb);
						string pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_01";
						// With integer arguments this picks 0 or 1, so each effect variant is
						// chosen half the time.
						float pick = Random.Range (0, 2);
						if (pick < 1) {
								pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_02";
						}
						GameObject boom = SingletonMonoBehaviour<ResourcePool>.Instance.Activate (pfEffect);
						boom.transform.position = gameObject.transform.position;
						SingletonMonoBehaviour<ExplodersGroup>.Instance.BombCheckAround (boom.transform.position, 10, 30, Exploder.BombFrom.Normal, Exploder.BombType.Normal);
						Destroy (boom, 3f);
						Destroy (gameObject);
				}
		}

		void OnCollisionEnter (Collision collisionInfo)
		{
				if (collisionInfo.collider.gameObject.name != gameObject.name) {
						if (collisionInfo.contacts.Length > 0) {
								ContactPoint contact = collisionInfo.contacts [0];
								SingletonMonoBehaviour<EffectsManager>.Instance.SpawnDecal ("Decal/GroundGrey", collisionInfo.gameObject, contact.point, contact.normal);
						}
						SoundManager.PlaySFX (SingletonMonoBehaviour<DHSound>.Instance.Effect_AirAttackBomb);
						string mapEnv = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentEnvironment;
						string pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_01";
						// "env_R3" uses sand variants of both effects; the random pick below still
						// chooses between them.
						if (mapEnv == "env_R3") {
								pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_01_Sand";
						}
						float pick = Random.Range (0, 2);
						if (pick < 1) {
								pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_02";
								if (mapEnv == "env_R3") {
										pfEffect = "Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX_02_Sand";
								}
						}
						GameObject boom = SingletonMonoBehaviour<ResourcePool>.Instance.Activate (pfEffect);
						// With no contact point the blast is placed at the bomb itself.
						boom.transform.position = collisionInfo.contacts.Length > 0 ? collisionInfo.contacts [0].point : gameObject.transform.position;
						SingletonMonoBehaviour<ExplodersGroup>.Instance.BombCheckAround (boom.transform.position, 10, 30, Exploder.BombFrom.Normal, Exploder.BombType.Normal);
						Destroy (boom, 3f);
						Destroy (gameObject);
				}
		}
}
