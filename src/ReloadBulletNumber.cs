/*
 * Caches its own UILabel at start and reads the active weapon's magazine every frame.
 */
using UnityEngine;

public class ReloadBulletNumber : MonoBehaviour {
    private UILabel numberLabel;

	void Start () {
        numberLabel = transform.gameObject.GetComponent<UILabel>();
	}

    void Update()
    {
        Weapon.Magazine magazine = Main.Instance.Player.ActiveWeapon.Magazine;
    }
	
}
