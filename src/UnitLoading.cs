/*
 * Shows an enemy marker over a unit once loadingtime reaches maxtime. Start adds a HealthPoint
 * anchor 0.18 units above the unit's head nub. After marking, each Update places the marker at the
 * UI position EnemyHealthBar.WorldToUI gives for that anchor, raised by 0.04. The component
 * removes itself when the unit dies, and OnDestroy destroys the marker.
 */
using UnityEngine;
using UnitSpace;
public class UnitLoading : MonoBehaviour {
	private bool ismarked;
	private Transform head;
	private Transform mark;
	private Unit unit;
	public float loadingtime;
	public float maxtime = 5.0f;

	void Start () {
		unit = gameObject.GetComponent<Unit> ();


		GameObject healthPoint = new GameObject ();
		GameObject headNub = unit.body.headNubTransform.gameObject;
		healthPoint.transform.parent = headNub.transform;
		healthPoint.name =  "HealthPoint";
		healthPoint.transform.position = headNub.transform.position + new Vector3(0,0.18f,0);
		head = healthPoint.transform;

	}
	
	// Update is called once per frame
	void Update () {
		if (loadingtime >= maxtime && !ismarked) {
			ismarked = true;
			GameObject PreMark = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("LIP/Prefabs/EnemyMark", typeof(GameObject));
			GameObject markObject = Instantiate(PreMark) as GameObject;
			mark = markObject.transform;
			// Hostages and civilians still get a marker, but it is fully transparent.
			if(unit.prop.type == UnitProp.Type.Hostage || unit.prop.type == UnitProp.Type.Civilian){
				markObject.GetComponent<UISprite>().alpha = 0.0f;
			}
		}

		if (ismarked) {
			// The marker isn't parented to the unit, so it has to be repositioned every frame and
			// destroyed in OnDestroy.
			mark.position = EnemyHealthBar.WorldToUI (head.position) + new Vector3(0,0.04f,0);
		}

		if (unit.isDead) {
			Destroy(this);
		}
	}

	void OnDestroy () {
		if(mark){
			DestroyObject(mark.gameObject);
		}
	}
}
