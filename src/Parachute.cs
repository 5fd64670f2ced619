/*
 * Attaches a parachute model to a unit. Creat instantiates the prefab under the parent, slightly
 * below its origin and with the parent's rotation, and Start plays the hanging animation. Land or
 * Die end it.
 */
using UnityEngine;

public class Parachute : MonoBehaviour {
	
	
	public Animation animation;
	
	
	public static Parachute Creat(Transform parent){
		
		GameObject parachuteObject = Instantiate(Resources.Load("Units/Parachute/Parachute")) as GameObject;
		
		parachuteObject.transform.parent = parent;
		
		parachuteObject.transform.localPosition = new Vector3(0,-0.1f,0);
		parachuteObject.transform.eulerAngles = parent.transform.eulerAngles;
		
		return parachuteObject.GetComponent<Parachute>();
		
	}
	
	private void Start ()
	{
		
		animation.Play("Parachute_handing");
		
	}
	
	
	private void Update ()
	{
	}
	
	//落地
	public void Land(){
		
		// Reparenting to the UI root's parent detaches the parachute from the unit, so it stays in
		// place while the landing animation plays, then destroys itself 5 s later.
		gameObject.transform.parent = SingletonMonoBehaviour<Main>.Instance.UIRoot.transform.parent;
		
		animation.Play("Parachute_landing");
		
		Destroy(gameObject,5f);
		
	}
	
	//销毁
	public void Die(){
		
		Destroy(gameObject);
		
	}
}
