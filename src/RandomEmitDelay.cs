/*
 * Staggers effects. Awake pauses the listed particle systems and stops the animations, skipping
 * null entries. After a random delay of 0 to MaxDelay seconds they play again; disabled animations
 * stay stopped.
 */
using System.Collections;
using UnityEngine;

public class RandomEmitDelay : MonoBehaviour
{
	[SerializeField] private ParticleSystem[] delayParticles;
	[SerializeField] private Animation[] delayAnimations;

	[SerializeField] public float MaxDelay = 2.0f;
	
	void Awake ()
	{
		foreach (var p in delayParticles)
		{
			if(p)
			{
				p.Pause();
			}
		}

		foreach (var a in delayAnimations)
		{
			if(a)
			{
				a.Stop();
			}
		}

		StartCoroutine( EnableAfterDelay( Random.Range(0, MaxDelay) ) );
	}
	
	IEnumerator EnableAfterDelay( float delay )
	{
		yield return new WaitForSeconds( delay );

		foreach(var p in delayParticles)
		{
			if(p)
			{
				p.Play();
			}
		}

		foreach(var a in delayAnimations)
		{
			if(a && a.enabled)
			{
				a.Play();
			}
		}
	}
}
