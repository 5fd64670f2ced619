/*
 * Shows a short on-screen warning for an incoming grenade or rocket. Creat adds the warning UI
 * with a matching icon and sound, and each instance destroys itself once its timer passes two.
 */
using UnityEngine;

public class EnemyShootWarn : MonoBehaviour {

	public enum WarnType{
		Grenade,
		RPG
	}
				public UISprite mark;
				private float  desTime;  
	public static void Creat(EnemyShootWarn.WarnType type){

		GameObject warnPrefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/EnemyShootWarn", typeof(GameObject));
		GameObject warnObject = NGUITools.AddChild (SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject,warnPrefab);

		EnemyShootWarn warn = warnObject.GetComponent<EnemyShootWarn>();
		if (type == EnemyShootWarn.WarnType.Grenade) {
			warn.mark.spriteName = "WarnGrenade";
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.GrenadeComeing);
		}
		else {
			warn.mark.spriteName = "WarnRPG";
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.RPGComeing);
		}
	}
	

				void Update ()
				{
						// Time.deltaTime is already scaled by Time.timeScale. At a time scale of
						// 0.5 the timer grows by 0.25 per real second, so the warning lasts eight
						// real seconds.
						desTime += Time.deltaTime*Time.timeScale;
						if (desTime > 2) {
								Destroy (this.gameObject);
						}
				}
}
