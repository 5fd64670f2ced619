/*
 * Maps a weapon name to its image sprite name by prefix; the first matching branch wins, and
 * unmatched names get Weapon1.
 */
using UnityEngine;

public class WeaponImage : MonoBehaviour {

	public static string GetWeaponImageName(string WeaponName){
		string result = "Weapon1";
		if(WeaponName.StartsWith("ZedlerBlitzkrieg") || WeaponName.StartsWith("ZedlerBlitzkrieg")){
			result = "Weapon6";
		}else if(WeaponName.StartsWith("240_grantham_500") || WeaponName.StartsWith("grantham500")){
			result = "Weapon1";
		}else if(WeaponName.StartsWith("ArcherLMG-6E") || WeaponName.StartsWith("Archer LMG-6E")){
			result = "Weapon4";
		}else if(WeaponName.StartsWith("QuinnOsprey") || WeaponName.StartsWith("QuinnOsprey")){
			result = "Weapon5";
		}else if(WeaponName.StartsWith("r_14") || WeaponName.StartsWith("R4HCRifle")){
			result = "Weapon2";
		}else if(WeaponName.StartsWith("338_westin_warfighter") || WeaponName.StartsWith("westinwarfighter")){
			result = "Weapon3";
		}
		return result;
	}
}
