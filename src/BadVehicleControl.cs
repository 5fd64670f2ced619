/*
 * Destroys its own object once 2.2 seconds of frame time have built up.
 */
using UnityEngine;

public class BadVehicleControl : MonoBehaviour
{
    private float time;

   

    private void Start()
    {        
    }

    private void Update()
    {
        time += Time.deltaTime;
        


        if (time > 2.2f)
        {
            Destroy(this.gameObject);
        }
    }
}
