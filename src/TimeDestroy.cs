/*
 * Destroys its GameObject once Dtime seconds of unscaled time have passed, ignoring
 * Time.timeScale.
 */
using UnityEngine;

public class TimeDestroy : MonoBehaviour
{
    private float realTime = 0f;

    public float Dtime = 10f;

    void Start()
    {
        
    }

    void Update()
    {
        realTime += Time.unscaledDeltaTime;

        if (realTime > Dtime)
        {
            Destroy(gameObject);
        }
    }

}
