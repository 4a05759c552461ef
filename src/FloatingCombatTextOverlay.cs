using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// floating combat text overlay.
/// </summary>
public class FloatingCombatTextOverlay : MonoBehaviour
{
	/// <summary>
	/// label for text
	/// </summary>
	[SerializeField]
	UILabel label;

	/// <summary>
	/// The position hash.
	/// </summary>
	public string PositionHash;

	Transform trans;
	
	Vector3 worldPosition;
	
	// defaults for reset
	Vector3 initLblPos;
	float initLblAlpha;

	/// <summary>
	/// The shared counter means each new text draws above older ones.
	/// </summary>
	static int depth;

    /// <summary>
    /// Create this instance.
    /// </summary>
    public static FloatingCombatTextOverlay Create()
	{
		var asset = Config.WorldConfig.floatingCombatText != null ? Config.WorldConfig.floatingCombatText : Config.SharedBaked.battleConfig.floatingCombatText;
		var prefab = ResourceLoader.Instance.Load(asset);
		if (prefab != null)
		{
		    var fcto = WorldView.Current.AddOverlayUiPrefab<FloatingCombatTextOverlay>(prefab);
		    return fcto;
        }

		return null;
	}

	void Awake()
	{
		trans = transform;
		if (label) {
			initLblAlpha = label.alpha;
			initLblPos = label.transform.localPosition;
		}
	}

	public void FloatUp(Vector3 worldPosition, string text, float sizeScale, System.Action<FloatingCombatTextOverlay> onEnded = null, float lifetime = 1.5f) 
	{
		this.worldPosition = worldPosition;

		if (label) {
			label.text = text;
            label.depth = depth++;
			label.alpha = initLblAlpha;
			// Lifetime scales with size squared; size 2 turns 1.5 seconds into 6.
			lifetime *= sizeScale * sizeScale;

			var lbl = label.transform;
			lbl.localScale = Vector3.one * sizeScale;
			lbl.localPosition = initLblPos;

			// animate  the floating up
			HOTween.To(lbl, lifetime, "localPosition", new Vector3(0, 5f, 0), true, EaseType.EaseOutQuart, 0);

			// The fade starts at 70% of the lifetime and runs for the last 30%, so it ends with
			// the float.
			TweenParms fadeoutTween = new TweenParms().Ease(EaseType.EaseInQuad).Delay(lifetime * 0.7f);

			fadeoutTween.NewProp("alpha", 0f);

			// With a callback the caller owns the object, so this class skips the timed destroy.
			if (onEnded != null) {
				fadeoutTween.OnComplete((p_callbackData) => {
						if (this) {
							onEnded(this);
						}
					});
			}

			HOTween.To(label, lifetime * .3f, fadeoutTween);
		}

		// force an update to get position for label immediately after setting text
		this.LateUpdate();

		if (onEnded == null) {
			Destroy(gameObject, lifetime);
		}
	}

	protected void LateUpdate()
	{
		// hack to make FCO appear smaller for smaller screens, particularly around 4:3 aspect ratios
		if (WorldView.Current) {
			trans.position = TileViewUtils.UIPositionFromWorldView(this.worldPosition, trans);
			// A narrower field of view gives a larger scale; the 0.01 floor avoids dividing by
			// zero.
			trans.localScale = Vector3.one * 10 / Mathf.Max(0.01f, WorldView.Current.Camera.FieldOfView);
		}
	}
}
