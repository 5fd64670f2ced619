using UnityEngine;

public class MoveDown : MonoBehaviour {
	public Vector3 moveSpeed = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Inside FixedUpdate, deltaTime is the fixed step, so moveSpeed is in units per second.
	/// </summary>
	public void FixedUpdate() {
		this.transform.position += moveSpeed * Time.deltaTime;
	}
}
