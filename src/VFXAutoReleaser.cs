/*
 * Each time the object is enabled, it is scheduled to fade out or be destroyed through VFXFadeOut
 * after DestroyInSecs seconds.
 */
using UnityEngine;

public class VFXAutoReleaser : MonoBehaviour {
    public float DestroyInSecs = 1.5f;
    private VFXFadeOut vfxFadeOut;
    private float releaseTime;
	
	void OnEnable () {
        releaseTime = Time.time + DestroyInSecs;
	}
	
	void Update () {
	    if( Time.time >= releaseTime)
        {
            // Once the deadline passes, this call repeats every frame until the object is gone or
            // disabled.
            VFXFadeOut.FadeOrDestroy(gameObject);
        }
	}
}
