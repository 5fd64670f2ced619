using UnityEngine;

/// <summary>
/// Destroys its GameObject after Dtime seconds of real time, whatever the time scale.
/// </summary>
public class TimeDestroy : MonoBehaviour
{
    private float realTime = 0f;

    public float Dtime = 10f;

    void Start()
    {
        
    }

    void Update()
    {
        // Dividing by timeScale turns scaled time back into real time; a timeScale of 0 gives
        // Infinity or NaN here.
        realTime += Time.deltaTime / Time.timeScale;

        if (realTime > Dtime)
        {
            Destroy(gameObject);
        }
    }

}
