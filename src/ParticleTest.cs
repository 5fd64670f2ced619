using UnityEngine;

public class ParticleTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Queue 4000 draws these particles after the overlay-range queues; the materials accessor
        // creates per-renderer copies.
        foreach (Renderer sceneRenderer in this.transform.GetComponentsInChildren<Renderer>())
            foreach (var mat in sceneRenderer.materials)
                mat.renderQueue = 4000;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
