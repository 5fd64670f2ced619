/*
 * Moves the SelectFrame sprite onto the transform that matches the given weapon type. Rifle maps
 * to Sniper. Any type other than the four checked leaves the frame where it was.
 */
using UnityEngine;

public class SelectWeaponType : MonoBehaviour {

	public Transform Sniper;
	public Transform Assault;
	public Transform Shotgun;
	public Transform Saw;
	
	public UISprite SelectFrame;

	public void UpdateSelectWeaponTypeButton(RangedWeaponConfig.eWeaponType weapon_type) {
		if(weapon_type == RangedWeaponConfig.eWeaponType.Rifle) {
			// This copies a world position, so the frame only jumps there and does not follow
			// later movement.
			SelectFrame.gameObject.transform.position = Sniper.position;
		}
		if(weapon_type == RangedWeaponConfig.eWeaponType.AssaultRifle) {
			SelectFrame.gameObject.transform.position = Assault.position;
		}
		if(weapon_type == RangedWeaponConfig.eWeaponType.Shotgun) {
			SelectFrame.gameObject.transform.position = Shotgun.position;
		}
		if(weapon_type == RangedWeaponConfig.eWeaponType.Saw) {
			SelectFrame.gameObject.transform.position = Saw.position;
		}
	}
	// Use this for initialization
	void Start() {
	
	}
}
