/*
 * A camera-facing sprite bar is scaled on x to a ratio from 0 to 1. A trailing damage bar catches
 * up after a short pause. After SetMana the same bar shows mana, with its trail disabled and its
 * color reflecting full or charging.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	private const float LowHealthRatio = 0.3f; // show a warning/icon at this healthratio.

	public SpriteRenderer Bar;
	public SpriteRenderer DamageBar;

	public Color ManaBarFullColor;
	public Color ManaBarChargingColor;
	public Color EnemyColor;

	private float Percent = 1;
	private float damagePercent = 1;
	private float damagePauseTime;

	private bool isMana;

	public void Update()
	{
		if (WorldView.Current) {
			transform.forward = WorldView.Current.Camera.theCamera.transform.forward;
		}
		else {
			transform.forward = Camera.main.transform.forward;
		}

		// The trail drains at 0.5 per second and is clamped at Percent. For example, a drop from
		// 1.0 to 0.6 drains in 0.8 s after the 0.25 s pause.
		if (damagePercent > Percent && Time.time > damagePauseTime)
		{
			damagePercent -= Time.deltaTime * 0.5f;
			if (damagePercent < Percent)
			{
				damagePercent = Percent;
			}
			DamageBar.transform.localScale = new Vector3(damagePercent, 1, 1);
		}
	}
		
	public void SetEnemy() {
		if (isMana) return;

		Bar.color = EnemyColor;
	}

	void ColorMana() {
		if (!isMana) return;

		if (Percent >= 1) {
			Bar.color = ManaBarFullColor;
		}
		else {
			Bar.color = ManaBarChargingColor;
		}
	}

	public void SetMana()
	{
		isMana = true;
		Bar.color = this.ManaBarFullColor;
		DamageBar.enabled = false;

		this.ColorMana();
	}

	public void SetManaFull() {
		SetEnemy();
	}

	private void DamageValues(float percent)
	{
		// The pause starts only when the trail has caught up, so further hits while it is draining
		// do not reset it.
		if (!isMana && percent < Percent && Percent == damagePercent)
		{
			damagePauseTime = Time.time + 0.25f;
		}
	}

	public void Set(float percent)
	{
		// Setting an unchanged value does nothing.
		if (Percent != percent)
		{
			Bar.transform.localScale = new Vector3(percent, 1, 1);
			DamageValues(percent);
			Percent = percent;

			ColorMana();
		}
	}

	public static HealthBar Create(Transform parent, float height) {
		return ResourceLoader.Instance.LoadInto<HealthBar>(parent, Config.WorldConfig.healthBar, new Vector3(0, height, 0));
	}
}
