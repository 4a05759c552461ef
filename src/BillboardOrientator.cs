/*
 * Each late frame turns the object with the main camera. Shear copies the camera rotation, and
 * Rotate looks at the point mirrored away from the camera.
 */
using UnityEngine;

public class BillboardOrientator : MonoBehaviour
{
	private enum Mode
	{
		Shear,
		Rotate
	}

	[SerializeField]
	Mode mode;

	Transform targetTransform;

	void Start()
	{
		targetTransform = Camera.main.transform;
	}

	void LateUpdate()
	{
		switch(mode)
		{
			case Mode.Shear:
				transform.rotation = targetTransform.rotation;
	        break;
			case Mode.Rotate:
				transform.LookAt(transform.position * 2 - targetTransform.position, targetTransform.up);
				break;
		}
	}
}
