using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Base of the scene HUDs (home canvas, battle, campaign and alliance maps). The HUD's edge groups
/// (screenAnchors) slide off screen when it is hidden and back when it is shown.
/// </summary>
public class BaseHudUi : MonoBehaviour
{
	public const float SlideTime = 0.3f;

	[SerializeField] protected List<Transform> screenAnchors = new List<Transform>();

	private readonly Dictionary<Transform, Vector3> homes = new Dictionary<Transform, Vector3>();

	public bool Visible { get; private set; } = true;

	protected virtual void Start()
	{
	}

	/// <summary>Shows or hides the HUD, sliding its edge groups when animated.</summary>
	public virtual void SetVisible(bool visible, bool animate)
	{
		Visible = visible;
		foreach (Transform anchor in screenAnchors)
		{
			if (anchor == null)
			{
				continue;
			}
			Vector3 home;
			if (!homes.TryGetValue(anchor, out home))
			{
				homes[anchor] = home = anchor.localPosition;
			}
			Vector3 target = visible ? home : OffScreen(home);
			HOTween.Kill(anchor);
			if (animate)
			{
				HOTween.To(anchor, SlideTime, new TweenParms().Prop("localPosition", target).Ease(EaseType.EaseOutQuad));
			}
			else
			{
				anchor.localPosition = target;
			}
		}
	}

	/// <summary>The home position pushed past the nearest screen edge.</summary>
	private static Vector3 OffScreen(Vector3 home)
	{
		float w = RootUI.Exists ? RootUI.Instance.Width : Screen.width;
		float h = RootUI.Exists ? RootUI.Instance.Height : Screen.height;
		if (Mathf.Abs(home.x) / w > Mathf.Abs(home.y) / h)
		{
			return home + new Vector3(Mathf.Sign(home.x) * w, 0f, 0f);
		}
		return home + new Vector3(0f, (home.y >= 0f ? 1f : -1f) * h, 0f);
	}

	/// <summary>Removes the HUD.</summary>
	public virtual void Close()
	{
		Destroy(gameObject);
	}
}
