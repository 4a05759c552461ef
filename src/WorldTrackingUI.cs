using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// UI element that follows a world entity on screen (health bars, floating amounts, building
/// overlays). Track starts following; the element removes itself when the entity is removed.
/// </summary>
public class WorldTrackingUI : MonoBehaviour
{
	/// <summary>Offset in UI units from the entity's projected position.</summary>
	public Vector3 UIOffset;

	public TileEntity TrackingEntity { get; private set; }

	public void Track(TileEntity entity)
	{
		if (TrackingEntity != null)
		{
			TrackingEntity.Removed -= HandleEntityRemoved;
		}
		TrackingEntity = entity;
		if (entity != null)
		{
			entity.Removed += HandleEntityRemoved;
		}
		UpdatePosition();
	}

	private void HandleEntityRemoved(TileEntity entity)
	{
		entity.Removed -= HandleEntityRemoved;
		if (this)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void LateUpdate()
	{
		UpdatePosition();
	}

	protected void UpdatePosition()
	{
		if (TrackingEntity != null && !TrackingEntity.IsRemoved)
		{
			transform.position = TileViewUtils.UIPositionFromWorldView(TrackingEntity.ViewPosition, transform);
			transform.localPosition += UIOffset;
		}
	}

	/// <summary>Floats a UI element up by distance over duration seconds, fading it out on the way.</summary>
	public static void DoFloatUpAnimation(Transform target, float distance, float duration)
	{
		if (target == null)
		{
			return;
		}
		HOTween.To(target, duration, new TweenParms().Prop("localPosition", new Vector3(0f, distance, 0f), true).Ease(EaseType.EaseOutQuad));
		UIWidget widget = target.GetComponent<UIWidget>();
		if (widget != null)
		{
			HOTween.To(widget, duration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInQuad));
		}
	}
}
