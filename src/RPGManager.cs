/*
 * Fires rockets from a template child object. Each shot aims through the screen centre, clones the
 * template, gives the clone an RPGBullet flying to the aim point, and hides the template.
 */
using UnityEngine;

public class RPGManager : MonoBehaviour
{
    public GameObject RPGBullet;

    public void Init()
    {
        RPGBullet = gameObject.FindChildByName("Rpg_dan");
    }

    void Update()
    {

    }

    public void ShootRPG()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.RPGShoot);
        RaycastHit hit;
        Vector3 aimPoint = new Vector3();
        // Casts a ray through the centre of the main camera's screen. If nothing is hit, the
        // target is a point 50 units ahead of the camera.
        Ray aimRay = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth / 2f, Camera.main.pixelHeight / 2f, 0));
        if (Physics.Raycast(aimRay, out hit, Mathf.Infinity))
        {
            aimPoint = hit.point;           //终点位置
        }
        else
        {
            aimPoint = Camera.main.transform.TransformPoint(0, 0, 50);
        }

        GameObject rpg = Object.Instantiate(RPGBullet) as GameObject;
        rpg.transform.position = RPGBullet.transform.position;
        rpg.transform.eulerAngles = RPGBullet.transform.eulerAngles;
        RPGBullet rpgBullet =rpg.AddComponent<RPGBullet>();
        rpgBullet.Init(aimPoint);

        // The template is hidden after each shot. Init must have found the template first, or
        // cloning fails.
        RPGBullet.SetActive(false);
    }
}
