using UnityEngine;

/// <summary>
/// Copies the target's world position in LateUpdate, after movement in Update, without parenting.
/// Rotation is not followed.
/// </summary>
public sealed class Attachment : MonoBehaviour
{
	/// <summary>
	/// Object to track.
	/// </summary>
	Transform trackee;

	Transform cachedTransform;
	
	void Awake ()
	{
		cachedTransform = transform;
	}

	/// <summary>
	/// At the end of the frame, update the position.
	/// </summary>
	void LateUpdate ()
	{
		if (trackee != null) cachedTransform.position = trackee.position;
	}

	/// <summary>
	/// Attach this GameObject to the target.
	/// </summary>
	static public void AttachTo (GameObject attachment, Transform target)
	{
		// Reuses an existing component, so attaching again replaces the target.
		Attachment trackee = NGUITools.AddMissingComponent<Attachment>( attachment );
		trackee.trackee = target;
	}
}
