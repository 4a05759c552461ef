/*
 * Makes a widget drift with device tilt as a parallax background. The widget is enlarged past its
 * base size by a margin scaled by a 0–1 multiplier. Each frame the smoothed change in
 * accelerometer reading is added to a ratio clamped to [-1,1], and an ease curve maps that ratio
 * to a local offset inside the margin. boundSize starts at zero, so the offset stays zero until
 * SetBaseSize or SetToScreenSize has run.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class BackgroundUIAcclerometer : MonoBehaviour
{
	float accelSensitivity = 4.0f;
	public bool AutoSetToScreen = true;
	
	UIWidget widget;
	float multiplier;
	Vector2 baseImageSize;
	Vector2 boundSize;
	
	Vector2 accelRatio;		// bound the accel input [-1..1]
	Vector3 avgAccelInput;
	
	void Awake()
	{
		widget = GetComponent<UIWidget>();
	}
	
	void Start()
	{
		if (AutoSetToScreen)
		{
			multiplier = 1;
			SetToScreenSize();
		}
	}
	
	void Update()
	{
		UpdatePosition();
	}
	
	public void SetToScreenSize(float boundScale = 0.03f)
	{
		widget.pivot = UIWidget.Pivot.Center;
		// Anchoring to the root and then clearing all four anchor targets sizes the widget to the
		// root once. Width and height then stay free for SetMultiplier to change.
		widget.SetAnchor(transform.root.gameObject);
		widget.UpdateAnchors();
		
		widget.topAnchor.target = null;
		widget.bottomAnchor.target = null;
		widget.leftAnchor.target = null;
		widget.rightAnchor.target = null;

		SetBaseSize(widget.width, widget.height, boundScale);
	}
	
	public void SetBaseSize(int width, int height, float boundScale = 0.03f)
	{
		AutoSetToScreen = false;
		
		baseImageSize = new Vector2(width, height);
		boundSize = new Vector2(RootUI.Instance.Width, RootUI.Instance.Height) * boundScale;  // bound the movement of bg
		
		// Reapplying the stored multiplier resizes the widget to the new base size plus its
		// margin.
		SetMultiplier(multiplier);	// update image size when baseSize is updated.
	}

	// call this method if you reset the input device
	public void ResetInput()
	{
		accelRatio.Set(0,0);
		// Passing false makes the running average jump to the current raw reading, so tilt held
		// before the reset does not move the ratio afterwards.
		UpdateAcceleration(false);
	}

	public void SetMultiplier(float percent)
	{
		percent = Mathf.Clamp(percent, 0.0f, 1.0f);
		this.multiplier = percent;

		// change panel size
		widget.width = Mathf.CeilToInt(baseImageSize.x + boundSize.x * 2 * percent);
		widget.height = Mathf.CeilToInt(baseImageSize.y + boundSize.y * 2 * percent);
		
		if (percent <= 0)
			ResetInput();

		UpdatePosition();
	}
	
	void UpdatePosition()
	{
		Vector3 localPosition = this.widget.transform.localPosition;
		
		Vector3 accelInput = UpdateAcceleration(true) * accelSensitivity;
		
		this.accelRatio.x = Mathf.Clamp( accelRatio.x + accelInput.x, -1.0f, 1.0f );
		// Forward and back tilt comes from the z axis, and it is subtracted, so y moves opposite
		// to z.
		this.accelRatio.y = Mathf.Clamp( accelRatio.y - accelInput.z, -1.0f, 1.0f );
		
		var bound = Mathf.Min( boundSize.x, boundSize.y );

		// Ratio -1 gives +bound, 0 gives 0 and 1 gives -bound. With bound 10 and ratio 0.5 the
		// value is 0.75, cos(0.75π)≈-0.707, and the result is ≈-7.07, then scaled by the
		// multiplier.
		localPosition.x = EaseInOut(bound, -bound, ( accelRatio.x * 0.5f) + 0.5f) * multiplier;
		localPosition.y = EaseInOut(bound, -bound, 0.5f + (accelRatio.y * 0.5f)) * multiplier;
		
		this.widget.transform.localPosition = localPosition;
	}
	
	Vector3 UpdateAcceleration(bool lerp)
	{
		Vector3 rawAccelInput = Input.acceleration;
		Vector3 finalAccelInput;

		if( lerp )
		{
			// Lerping toward the raw reading at 2×deltaTime smooths out noise. Only the change
			// since the previous call is returned, so a steady tilt stops moving the ratio.
			finalAccelInput = Vector3.Lerp(avgAccelInput, rawAccelInput, Time.deltaTime * 2);
		}
		else 
		{
			finalAccelInput = rawAccelInput;
		}

		Vector3 retActualDeltaAccel = finalAccelInput - avgAccelInput;

		avgAccelInput = finalAccelInput;
		
		return retActualDeltaAccel;
	}

	public static float EaseInOut (float start, float end, float value)
	{
		end -= start;
		return -end * 0.5f * (Mathf.Cos(Mathf.PI * value) - 1.0f) + start;
	}
}
