using UnityEngine;

/// <summary>
/// Small popup menu that stays beside a UI element (Track) and closes when a tap lands outside it.
/// </summary>
public class BaseContextMenuOverlay : MonoBehaviour
{
	private Transform target;
	private Vector3 offset;

	protected virtual void Start()
	{
		UICamera.onClick += HandleAnyClick;
	}

	protected virtual void OnDestroy()
	{
		UICamera.onClick -= HandleAnyClick;
	}

	/// <summary>Keeps the menu at the target's position plus a local offset.</summary>
	public void Track(Transform t, Vector3 localOffset)
	{
		target = t;
		offset = localOffset;
		Follow();
	}

	protected virtual void LateUpdate()
	{
		Follow();
	}

	private void Follow()
	{
		if (target == null)
		{
			return;
		}
		transform.position = target.position;
		transform.localPosition += offset;
	}

	private void HandleAnyClick(GameObject go)
	{
		if (go == null || !go.transform.IsChildOf(transform))
		{
			Close();
		}
	}

	public virtual void Close()
	{
		if (this)
		{
			Destroy(gameObject);
		}
	}
}
