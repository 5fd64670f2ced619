/*
 * Slides the object horizontally with a speed that falls by slowDown each second, and removes this
 * component once it stops.
 */
using UnityEngine;

public class ActionMove : MonoBehaviour {

    private Vector3 dir;
    private float speed;
    private float slowDown;
    public void Init(Vector3 _dir, float _speed, float _slowDown)
    {
        dir = _dir;
        // Zeroing y keeps the motion in the horizontal plane whatever direction is passed in.
        dir.y = 0;
        speed = _speed;
        slowDown = _slowDown;
    }

	// Update is called once per frame
	void Update () {
        transform.position += dir * speed * Time.deltaTime;
        speed -= slowDown * Time.deltaTime;
        if (speed <= 0)
        {
            // Only this component is destroyed; the game object stays where it stopped.
            Destroy(this);
        }
	}
}
