/*
 * Holds the game's sound clips as fields assigned on the object; callers reach a clip through the
 * singleton instance and pass it to PlaySFX. Final_Enemy_Scream and char_player_grand hold several
 * clips for one kind of sound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's named sound clips, on the "SoundControl" object.
/// </summary>
public class DHSound : SingletonMonoBehaviour<DHSound>
{
	public AudioClip Effect_AirAttackBomb;
	public AudioClip Effect_AirCome;
	public AudioClip Effect_AirPlane;
	public AudioClip Effect_Bomb;
	public AudioClip Final_Enemy_Fall;
	public List<AudioClip> Final_Enemy_Scream;
	public AudioClip Girl_Cry;
	public AudioClip GrenadeComeing;
	public AudioClip MenuBGM;
	public AudioClip Mission_Failed;
	public AudioClip Mission_Success;
	public AudioClip PlayBGM1;
	public AudioClip RPGComeing;
	public AudioClip RPGExplosion;
	public AudioClip RPGShoot;
	public AudioClip UI_Gold;
	public AudioClip UI_LevelUp;
	public AudioClip UI_Next;
	public AudioClip button_click_back;
	public AudioClip button_click_equipweapon;
	public AudioClip button_click_next;
	public AudioClip button_click_normal;
	public AudioClip button_click_select;
	public AudioClip button_click_selectlevel;
	public List<AudioClip> char_player_grand;
	public AudioClip event_unlock;
	public AudioClip fx_buy_gun;
	public AudioClip fx_get_award;
	public AudioClip fx_upgrate_weapon_part;
	public AudioClip rpg_coming;
	public AudioClip tank_cannon_shot_exp;

	/// <summary>
	/// Static, so it works without the instance; it only hands the clip to SoundManager.PlaySFX.
	/// </summary>
	public static void PlaySFX(AudioClip clip)
	{
		SoundManager.PlaySFX(clip);
	}
}
