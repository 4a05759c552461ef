using UnityEngine;

/// <summary>
/// Shakes its object around its resting local position by ShakeIntensity each frame; a tween
/// drives the intensity, and at 0 the object rests.
/// </summary>
public class ShakeAction : MonoBehaviour
{
	public float ShakeIntensity;

	private Vector3 restPosition;

	void Awake()
	{
		restPosition = transform.localPosition;
	}

	void Update()
	{
		transform.localPosition = restPosition + (Vector3)(Random.insideUnitCircle * ShakeIntensity);
	}
}
