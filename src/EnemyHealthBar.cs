/*
 * Floats a health bar with a unit-type label above an enemy's head. InitHealthBar must be called
 * once with the unit: it adds an anchor under the unit's Head bone, instantiates the bar and fills
 * it after a short delay. Update then moves the bar to the anchor's projected position each frame
 * and fades it while the player's spotter mode is off. UpdataHealthBar restores full opacity with
 * the current health ratio. The bar is destroyed when the unit dies, the anchor disappears or this
 * component is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitSpace;

public class EnemyHealthBar : MonoBehaviour
{
		private Unit unit;
		private Transform head;
		private Transform bar;
		private UISlider healthbar;
		private KTPlayerControl m_control;
		bool issafe = false;//是否为不可击杀
		UILabel nameLable;
		void Start()
		{
			m_control = SingletonMonoBehaviour<Main>.Instance.Player.control;
		}

		public void InitHealthBar(Unit unit_){
			
			unit = unit_;
			// A unit that is already dead gets no bar; only this component is removed.
			if (unit.isDead) {
				Destroy (this);
				return;
			}
			
			GameObject healthPoint = new GameObject ();
			GameObject headBone = GameObjectExtensions.FindChildByName (unit.gameObject, "Head");
			// Parenting the anchor to the head bone makes it follow the animation, 0.18 units
			// above the bone.
			healthPoint.transform.parent = headBone.transform;
			healthPoint.name= "HealthPoint";
			healthPoint.transform.position = headBone.transform.position + new Vector3 (0, 0.18f, 0);
			head = healthPoint.transform;
			
			GameObject healthPrefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("LIP/Prefabs/EnemyHealthBar", typeof(GameObject));
			GameObject newHealthBar = Instantiate(healthPrefab) as GameObject;
			bar = newHealthBar.transform;
			healthbar = newHealthBar.GetComponent<UISlider>();	
			
			if (unit.prop.type == UnitProp.Type.Hostage ||unit.prop.type == UnitProp.Type.Civilian) {
				issafe = true;
			}
			
			nameLable= GameObjectExtensions.FindChildByName(newHealthBar , "nameLable").GetComponent<UILabel>();
			// The enum name is the fallback text for types not matched below.
			nameLable.text = ""+unit.prop.type;
			if (unit.prop.type == UnitProp.Type.Rifleman ) { nameLable.text = Localization.Get("步兵");	}
			else if (unit.prop.type == UnitProp.Type.Sniper ) {nameLable.text =  Localization.Get("狙击手");	}
			else if (unit.prop.type == UnitProp.Type.Medic ) {nameLable.text =  Localization.Get("医疗兵");	}
			else if (unit.prop.type == UnitProp.Type.MGOperator) {nameLable.text =  Localization.Get("机枪兵");	}
			else if (unit.prop.type == UnitProp.Type.Bombardier ) {nameLable.text =  Localization.Get("手雷兵");	}
			else if (unit.prop.type == UnitProp.Type.Drone ) { nameLable.text =Localization.Get("无人机");	}
			else if (unit.prop.type == UnitProp.Type.Fighter ) { nameLable.text =Localization.Get("BOSS");	}
			else if (unit.prop.type == UnitProp.Type.Helicopter ) { nameLable.text =Localization.Get("直升机");	}
			else if (unit.prop.type == UnitProp.Type.Panzer ) { nameLable.text =Localization.Get("战车");	}
			else if (unit.prop.type == UnitProp.Type.Jeep ) { nameLable.text =Localization.Get("吉普车");	}
			else if (unit.prop.type == UnitProp.Type.EnemyCarrier) { nameLable.text =Localization.Get("运兵车");	}
			else if (unit.prop.type == UnitProp.Type.RocketMan ) { nameLable.text =Localization.Get("火箭兵");	}
			else if (unit.prop.type == UnitProp.Type.TankTest ) { nameLable.text =Localization.Get("坦克");	}
			else if (unit.prop.type == UnitProp.Type.MachineGun ) { nameLable.text =Localization.Get("机枪兵");	}
			else if (unit.prop.type == UnitProp.Type.ShotGunMan ) { nameLable.text =Localization.Get("散弹枪兵");	}


			StartCoroutine(UpdataHealthBarBegin());
		}	
		
		public void UpdataHealthBar(){
			healthbar.alpha = 1;
			// Alpha is reset first, so a faded bar reappears on every health update; zero health
			// or a safe unit hides it again.
			healthbar.value = unit.health / unit.maxHealth;
			if (unit.health <= 0 || issafe) {
				healthbar.alpha = 0;
			}
		}
		
		IEnumerator UpdataHealthBarBegin(){
			
			// The first fill waits 0.02 seconds instead of running inside InitHealthBar.
			yield return new WaitForSeconds(0.02f);
			healthbar.alpha = 1;
			healthbar.value = unit.health / unit.maxHealth;
			if (unit.health <= 0 || issafe) {
				healthbar.alpha = 0;
			}
		}

		void Update()
		{
				// When the unit dies or its head anchor is destroyed, the bar object is destroyed
				// and this frame's work stops.
				if (unit.isDead || head == null) {
						if (bar) {
								DestroyObject (bar.gameObject);
								return;
						}
				}
		
				if (bar) {
						bar.position = WorldToUI (head.position);
				}
				
				if (!m_control.EnableSpotter) {
					// Fades at 0.5 per second, so a fully shown bar vanishes two seconds after its
					// last update.
					healthbar.alpha -= .5f*Time.deltaTime;
				}
		}
		
		/// <summary>
		/// Projects through the main camera to screen pixels, then back through the current NGUI
		/// camera into UI world space. z is zeroed so the bar stays on the UI plane.
		/// </summary>
		public static Vector3 WorldToUI(Vector3 point) {

			Vector3 scrnPoint = Camera.main.WorldToScreenPoint(point);
			Vector3 UISpace = UICamera.currentCamera.ScreenToWorldPoint(scrnPoint);
			UISpace.z = 0;
			return UISpace;
		}

		/// <summary>
		/// Keeps the separately instantiated bar from outliving this component.
		/// </summary>
		void OnDestroy(){
			if (bar) {
				DestroyObject (bar.gameObject);

			}

		}
}
