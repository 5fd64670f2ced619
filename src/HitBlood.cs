/*
 * Spawns a hit indicator under the UI root and points it at the hit position mapped into UI space.
 * The overlay texture stays visible only while player health is at or below 30 percent of its
 * maximum.
 */
using UnityEngine;

public class HitBlood : MonoBehaviour {

    public GameObject hitPoint;
    public GameObject hitTexture;

    public static void Creat(Vector3 point) {
        GameObject prefab = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/HitBlood", typeof(GameObject));
        GameObject newObj = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, prefab);
        
        HitBlood hit = newObj.GetComponent<HitBlood>();
        Vector3 pos = EnemyHealthBar.WorldToUI(point);
        hit.hitPoint.transform.LookAt(pos);

        float health = Main.Instance.Player.health/Main.Instance.Player.healthMax;
        if (health > 0.3f) {
            hit.hitTexture.SetActive(false);
        }
    }

    public void ToDestroy() {
        Destroy(gameObject);
    }
}
