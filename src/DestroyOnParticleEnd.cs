/*
 * Destroys its object once Delay seconds have run out and its particle system has no live
 * particles, or on the first LateUpdate if there is no particle system.
 */
using UnityEngine;

public class DestroyOnParticleEnd : MonoBehaviour {
	private ParticleSystem particles;
	public float Delay = 0.5f;
	
	void Start () {
		particles = particleSystem;
	}
	
	void LateUpdate () {
		if (particles == null || Delay <= 0 && particles.particleCount == 0) 
			Destroy(gameObject);
		else
			Delay -= Time.deltaTime;
}
}
