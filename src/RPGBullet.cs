/*
 * Flies a rocket in a straight line to a fixed point and explodes it on arrival. Init parents the
 * rocket to a helper object that faces the target and rolls around the flight line, and attaches a
 * trail effect. Calling setPlayer marks the rocket as aimed at the player, which changes the
 * explosion type and lets it damage the player and shake the camera.
 */
using UnityEngine;
using UnitSpace;

public class RPGBullet : MonoBehaviour
{
	/// <summary>
	/// Speed in units per second; Update raises it to 30 once the rocket has flown for 2 seconds.
	/// </summary>
	public float moveSpeed = 10;
    private Vector3 tarPoint;
    private bool isToPlayer;
    private KTNode tar_KTNode;
    private Unit unit;
    private GameObject bulletBox;
    private float time;

    public void Init(Vector3 _tarPoint)
    {
        tarPoint = _tarPoint;

        //这里使用转向器，控制箭旋转
        bulletBox = new GameObject();
        bulletBox.transform.position = transform.position;
        bulletBox.transform.eulerAngles = transform.eulerAngles;
        // The rocket becomes a child of bulletBox so the box can face the target and spin, while
        // the rocket keeps its own 90 degree offset.
        transform.parent = bulletBox.transform;
        transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, 90, 0);
        // LookAt points the box's z axis at the target, so the roll applied in Update turns around
        // the flight line.
        bulletBox.transform.LookAt(tarPoint);

        GameObject trail = SingletonMonoBehaviour<ResourcePool>.Instance.Activate("Kill_Shot_FX/Prefabs/AttackFX/TankFX_Trail");
        trail.transform.position = transform.position;
        trail.transform.parent = transform;
    }

    public void setPlayer(KTNode _tarNode, Unit _unit)
    {
        isToPlayer = true;
        tar_KTNode = _tarNode;
        unit = _unit;

        if (isToPlayer)
        {
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.rpg_coming);
        }
    }

    void Update()
    {
        // Accumulated flight time, which drives the speed-up after 2 seconds.
        time += Time.deltaTime;
        if (time > 2.0f)
        {
            moveSpeed = 30;
        }

        // The direction is recomputed every frame toward the fixed target point.
        Vector3 velocity = tarPoint - transform.position;
        velocity.Normalize();
        transform.position = velocity * moveSpeed * Time.deltaTime + transform.position;
        // Rolls the box 2000 degrees per second, scaled by the frame time.
        bulletBox.transform.eulerAngles += new Vector3(0, 0, 2000 * Time.deltaTime);
        
        // Within 0.5 units the rocket snaps onto the target and explodes.
        if (Vector3.Distance(transform.position, tarPoint) < 0.5f)
        {
           
            transform.position = tarPoint;
            Exploder exploder = gameObject.AddComponent<Exploder>();
            exploder.bombDistance = 5;
            if (isToPlayer)
            {
                // Rockets aimed at the player explode with a radius of 0; their damage comes from
                // the node check below.
                exploder.bombDistance = 0;
                exploder.bombType = Exploder.BombType.ToPlayer;
            }
            else
            {
                exploder.bombType = Exploder.BombType.ToEnemy;
                exploder.bombFrom = Exploder.BombFrom.RPG;
            }
            exploder.Bomb();
            if (isToPlayer)
            {
                // The player is hurt only while still standing on the node the rocket was aimed
                // at; the camera shakes either way.
                if (Main.Instance.Player.currentNode == tar_KTNode)
                {
                    Main.Instance.Player.TakeDamage(new KTPlayer.HitSummary()
                    {
                        unit = unit,
                        type = KTPlayer.DamagedType.Bombed
                    }, 0);
                }
                Main.Instance.Player.playerCamera.Shake();
            }
        }
    }

    void OnDisable()
    {
        // Destroying the parent box also destroys this rocket, which is its child.
        Destroy(bulletBox);
    }
}
