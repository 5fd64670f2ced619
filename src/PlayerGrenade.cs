/*
 * Flies a thrown grenade to the point under the screen centre and explodes it there. ThrowGrenade,
 * called directly or through ThrowGrenadeDelay, raycasts from the main camera's centre and falls
 * back to a point 25 units ahead. It then clears the player's held grenade, detaches the object
 * and starts two coroutines. Shoot moves the grenade, and TrailShoot moves a pooled trail effect
 * along the same arcing path. When Shoot arrives it adds an Exploder and removes the trail and the
 * ground mark, while Update pulses the point light the whole time.
 */
using UnityEngine;
using System.Collections;

public class PlayerGrenade : MonoBehaviour {

	public UnityEngine.Light pointLight;
	
	/// <summary>
	/// True while the light is brightening and false while it dims.
	/// </summary>
	private bool lightUp = false;
	public float speed = 10f;

    private bool move = true;
    private bool Trail_move = true;
    private Vector3 tarPoint;
    private float distanceToTarget;
    private GameObject Trail_obj;
    private GameObject GroundMark;
	
	void Start () {
	
	}
	
	void Update () 
	{
		if(!lightUp)
		{
			// The intensity moves between 0 and 1 at 2 units per second, so one full
			// dim-and-brighten cycle takes about one second.
			pointLight.intensity -= 2f * Time.deltaTime;
			
			if(pointLight.intensity <= 0)
			{
				pointLight.intensity = 0;
				
				lightUp = true;
				
			}
		}else if(lightUp)
		{
			pointLight.intensity += 2f * Time.deltaTime;
			
			if(pointLight.intensity >= 1)
			{
				pointLight.intensity = 1;
				
				lightUp = false;
			}
		}
	}
	
	public void ThrowGrenadeDelay(float delay)
	{
		Invoke("ThrowGrenade", delay);
	}
	
	public void ThrowGrenade()
	{
        
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.RPGShoot);
        tarPoint = new Vector3();
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0));
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            tarPoint = hit.point;
            // The ground mark is created only on a raycast hit, 0.1 units above the hit point.
            AddGround();
        }else
        {
            tarPoint = Camera.main.transform.TransformPoint(0, 0, 25f);
        }

        SingletonMonoBehaviour<Main>.Instance.Player.Grenade = null;
        
        transform.parent = SingletonMonoBehaviour<Main>.Instance.transform.parent;
        // Starting distance; both coroutines divide the remaining distance by it to scale their
        // arc.
        distanceToTarget = Vector3.Distance(transform.position, tarPoint);
        StartCoroutine(Shoot());

        //追踪的特效
        string path = "Core/Objects/third_player/GrenadeTrail";
        Trail_obj = SingletonMonoBehaviour<ResourcePool>.Instance.Activate(path);
        Trail_obj.transform.position = transform.position;
        StartCoroutine(TrailShoot());
	}

    private void AddGround()
    {
        string path = "Kill_Shot_FX/Prefabs/GrenadeGround";
        GroundMark = SingletonMonoBehaviour<ResourcePool>.Instance.Activate(path);
        GroundMark.transform.position = tarPoint+new Vector3(0,0.1f,0);
       
        GroundMark.transform.eulerAngles = Vector3.up;
    }

    IEnumerator TrailShoot()
    {
        while (Trail_move)
        {
            Vector3 targetPos = tarPoint;
            Trail_obj.transform.LookAt(targetPos);
            // Each frame the trail faces the target, then pitches upward by 45° × (remaining /
            // starting distance), capped at 42°. For example, with half the distance left it tilts
            // 22.5°, so the path arcs and flattens on approach.
            float angle = Mathf.Min(1, Vector3.Distance(Trail_obj.transform.position, targetPos) / distanceToTarget) * 45f;
            Trail_obj.transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
            float currentDist = Vector3.Distance(Trail_obj.transform.position, tarPoint);
            print("currentDist" + currentDist);
            if (currentDist < 0.5f)
            {
                Trail_move = false;
                Trail_obj.transform.position = tarPoint;
                
            }
             // The trail moves at ten times speed, and each step is capped at the remaining
             // distance so it never passes the target.
             Trail_obj.transform.Translate(Vector3.forward * Mathf.Min((10 * speed) * Time.deltaTime, currentDist));
             yield return null;
        }

    }

    IEnumerator Shoot()
    {
        while (move)
        {
            Vector3 targetPos = tarPoint;
            transform.LookAt(targetPos);
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45f;
            // Same arc as the trail: at the start the 45° value is clamped to 42°, and the tilt
            // shrinks toward 0 as the grenade nears the target.
            transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
            float currentDist = Vector3.Distance(transform.position, tarPoint);
            print("currentDist" + currentDist);
            // Within 0.5 units the grenade snaps to the target, ends the loop after this frame and
            // explodes through an Exploder with a 10-unit reach aimed at enemies.
            if (currentDist < 0.5f)
            {
                move = false;
                transform.position = tarPoint;
                Exploder ex = gameObject.AddComponent<Exploder>();
                ex.bombDistance = 10f;
                ex.bombType = Exploder.BombType.ToEnemy;
                ex.bombFrom = Exploder.BombFrom.Grenade;
                ex.Bomb();
                Destroy(Trail_obj);
                Destroy(GroundMark);
            }
            // The step is capped at the remaining distance so the grenade never passes the target.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }
}
