/*
 * Plays out a wrecked tank's scripted death from a single timer advanced in Update. At start the
 * turret gets a launch velocity of 8 units per second, leaning from vertical in a random heading.
 * After 0.4 seconds the turret flies under gravity. Two one-shot blasts, each a sound plus a
 * particle effect at the tank's position, fire after 0.1 and 1.2 seconds. The turret is hidden
 * after 2 seconds and the whole object is destroyed after 3.
 */
using UnityEngine;

public class BadTankControl : MonoBehaviour
{
    public GameObject ObjTurret;

    private float time;

    private bool m_bStartExplode;
    private bool m_bFinalExplode;

    float m_turretV = 8f;
    float m_gravity = -9.8f;

    Vector3 m_turretDir = Vector3.zero;
    Vector3 m_turretV3 = Vector3.zero;
    private const string kMuzzleTankExplode = "Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player";
    private const string kMuzzleTankExplode1 = "Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player1";
    float delayExplode = 0.4f;

    private void Start() {
        // tilt is the sideways part added to a straight-up vector, so 0 launches vertically and
        // 0.5 leans about 27 degrees.
        float tilt = Random.Range(0f, 0.5f);
        float heading = Random.Range(0, 360) * Mathf.Deg2Rad;


        Vector2 tiltDir = new Vector2(tilt * Mathf.Cos(heading), tilt * Mathf.Sin(heading));

        Vector3 dir = new Vector3(tiltDir.x, 1, tiltDir.y);
        // Normalizing keeps the speed at m_turretV for any tilt; e.g. tilt 0.5 at heading 0 gives
        // (0.5,1,0)/1.118 × 8 ≈ (3.58, 7.16, 0).
        m_turretV3 = dir.normalized * m_turretV;

    }

    private void Update()
    {
        time += Time.deltaTime;

        if (time >= delayExplode && ObjTurret != null)
        {
            // Velocity takes gravity before position moves, step by step each frame.
            m_turretV3 += new Vector3(0, m_gravity * Time.deltaTime, 0);
            ObjTurret.transform.position += m_turretV3 * Time.deltaTime;
        }


        // The flags make each blast fire once, since the time test stays true on every later
        // frame.
        if (time > 0.1f && !m_bStartExplode)
        {
            m_bStartExplode = true;
            Vector3 pos1 = this.gameObject.transform.position;
            SoundManager.PlaySFX(DHSound.Instance.tank_cannon_shot_exp, loop: false, fadeInDuration: 0f, fadeOutDuration: float.MaxValue, maxDuration: float.MaxValue, position3D: pos1, callback: null, soundDuckingSettings: SoundDuckingSetting.DoNotDuck, duckingDuration: 0f, maxVolume: 1.0f);
            EffectsManager.Instance.SpawnParticleEffect( kMuzzleTankExplode1, this.gameObject.transform.position, Quaternion.identity );
        }

        if (time > 1.2f && !m_bFinalExplode)
        {
            m_bFinalExplode = true;
            Vector3 pos1 = this.gameObject.transform.position;
            SoundManager.PlaySFX(DHSound.Instance.tank_cannon_shot_exp, loop: false, fadeInDuration: 0f, fadeOutDuration: float.MaxValue, maxDuration: float.MaxValue, position3D: pos1, callback: null, soundDuckingSettings: SoundDuckingSetting.DoNotDuck, duckingDuration: 0f, maxVolume: 1.0f);
            EffectsManager.Instance.SpawnParticleEffect( kMuzzleTankExplode, this.gameObject.transform.position, Quaternion.identity );
        }

        if (time > 2f && ObjTurret != null)
        {
            ObjTurret.SetActive(false);
        }


        if (time > 3)
        {
            Destroy(this.gameObject);
        }
    }
}
