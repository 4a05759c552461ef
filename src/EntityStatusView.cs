/*
 * Maintains an entity's status visuals: effect overlays and sounds, a health bar, a mana bar and a
 * targeting highlight. OnInit hooks effect, health, mana-source and targeting events only when
 * battle effects display is enabled, replays effects already present, and always applies the
 * current mana display source. overlaysByEffect holds one entry per effect template, so effects
 * sharing a template share one overlay and one sound. OnKilled and OnRelease fade overlays out and
 * stop their sounds. OnRelease also unsubscribes and detaches the mana source.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class EntityStatusView : ViewComponent {
	HealthBar healthBar;
	HealthBar manaBar;

	ManaDisplayable manaDisplayable;

	Dictionary<EffectTemplate, GameObject> overlaysByEffect = new Dictionary<EffectTemplate, GameObject>();

	TargetedOverlay targetedOverlay;
	EntityStatus.HighlightMode currentTargetMode;

	public override void OnInit() {
		base.OnInit();

		// With the feature off none of these events are hooked. The health bar can then only
		// appear through the mana path.
		if (GameFeatures.Instance.Display_BattleEffects) {
			Entity.Effects.EffectAdded += HandleEffectAdded;
			Entity.Effects.EffectRemoved += HandleEffectRemoved;

			Entity.Status.ManaDisplayDelegateChanged += UpdateManaDisplayDelegate;
			Entity.Status.TargetedFromUIChanged += this.HandleTargetedFromUIChanged;
			Entity.Status.HealthChanged += HandleHealthChanged;

			foreach (var effect in Entity.Effects.List) {
				HandleEffectAdded(Entity.Effects, effect);
			}
		}

		UpdateManaDisplayDelegate(Entity.Status.ManaDisplay);
	}

	void HandleEffectAdded (EntityEffects status, EntityEffect effect) {
		var effectTemplate = effect.EffectTemplate;
		if(effectTemplate == null) return;

		// A template already tracked is ignored, so a repeat gets no second overlay or sound.
		if (!overlaysByEffect.ContainsKey(effectTemplate)) {
			UnityAsset assetToLoad = null;
			// With a feedback group, the vfx whose layer matches this entity template's
			// feedbackLayer is used. No layer or no match means no visual. The plain overlay is
			// used only without a group.
			if(effectTemplate.feedbackGroup != null){
				var targetLayer = status.Template.feedbackLayer;
				if(targetLayer != null){
					var effect2 = System.Array.Find(effectTemplate.feedbackGroup.feedbacks, a => a.feedbackLayer == targetLayer);
					if(effect2 != null && effect2.vfx != null) assetToLoad = effect2.vfx;
				}
			}
			else {
				//check if this effect has an overlay
				if(effectTemplate.overlay != null) assetToLoad = effectTemplate.overlay;
			}
			
			// The entry is recorded even when nothing loads, so repeats stay suppressed and
			// removal still stops the sound.
			overlaysByEffect[effectTemplate] = null;
			if(assetToLoad != null) {
				var model = EntityModelFactory.Instance.GetModelForAsset(assetToLoad, transform.position);
				if (model != null) {
					var fleetEffectObject = model.gameObject;
					overlaysByEffect[effectTemplate] = fleetEffectObject;
					// The overlay follows this transform, and its effect view receives the live
					// effect instance.
					Attachment.AttachTo(fleetEffectObject, transform);
					
					// send the egfect to the overlay component
					var effectView = model.GetComponent<EntityEffectView>();
					if (effectView) {
						effectView.SetEffect(effect);
					}
				}
			}

			if (!string.IsNullOrEmpty(effectTemplate.soundKey)) {
				Sound.PostEvent(effectTemplate.soundKey, gameObject);
			}
		}
	}

	void HandleEffectRemoved (EntityEffects status, EntityEffect effect) {
		var effectTemplate = effect.EffectTemplate;
		if(effectTemplate == null) return;

		if (overlaysByEffect.ContainsKey(effectTemplate)) {
			RemoveEffectOverlay(overlaysByEffect[effectTemplate]);
			overlaysByEffect.Remove(effectTemplate);

			// The sound is stopped only for templates that were tracked.
			StopEffectSound(effectTemplate);
		}
	}

	void StopEffectSound(EffectTemplate effect) {
		if (effect != null && !string.IsNullOrEmpty(effect.soundKey)) {
			Sound.PostStopEvent(effect.soundKey, gameObject);
		}
	}

	void RemoveAllEffectOverlays() {
		foreach (var pair in overlaysByEffect) {
			RemoveEffectOverlay(pair.Value);
			StopEffectSound(pair.Key);
		}

		// Cleared after the loop, since the dictionary cannot change during foreach.
		overlaysByEffect.Clear();
	}

	void RemoveEffectOverlay(GameObject go) {
		// Unity's null check skips entries stored as null or overlays already destroyed.
		if (go) VFXFadeOut.FadeOrDestroy(go);
	}

	void HandleHealthChanged(EntityStatus status) {
		UpdateHealth();
	}

	void UpdateManaDisplayDelegate(ManaDisplayable display) {
		if (manaDisplayable != null) {
			manaDisplayable.ManaChanged -= HandleManaChanged;
		}

		// Moves the ManaChanged subscription from the old source to the new one, so one source at
		// most drives the bar.
		manaDisplayable = display;

		if (manaDisplayable != null) {
			manaDisplayable.ManaChanged += HandleManaChanged;
			// A bar is created only once mana is above 0, while an existing bar is always
			// refreshed. A null source destroys the bar.
			if (manaBar || manaDisplayable.Mana > 0) {
				HandleManaChanged();
			}
		}
		else if (manaBar) {
			Destroy(manaBar.gameObject);
			manaBar = null;
		}
	}

	void HandleManaChanged() {
		UpdateMana();
	}

	Vector3 GetHealthBarScale() {
		Vector3 healthBarScale = Vector3.one;
		// For troops, x is healthBarSize and the whole vector is divided by scaleFactor: size 2
		// with factor 2 gives (1, 0.5, 0.5). Buildings wider than 3 get x = width - 2, so width 5
		// gives 3.
		if (Entity.Template is TroopTemplate) {
			var view = Entity.TemplateAsTroop.view;
			if (view != null) {
				healthBarScale.x = view.healthBarSize;
				healthBarScale /= view.scaleFactor;
			}
		}
		else if (Entity.Template is BuildingTemplate) {
			var b = Entity.TemplateAsBuilding;
			if (b.width > 3) {
				healthBarScale.x = b.width - 2;
			}
		}

		return healthBarScale;
	}

	float GetHealthBarOffset(float difference = 0) {
		// The default height is 2.1. Troops with a view use their healthBarOffset instead.
		// Buildings taller than 3 add (height - 2) * 0.75, so height 5 gives 2.1 + 2.25 = 4.35.
		float height = 2.1f + difference;
		if (Entity.Template is TroopTemplate) {
			var view = Entity.TemplateAsTroop.view;
			if (view != null) {
				height = view.healthBarOffset + difference;
			}
		}
		else if (Entity.Template is BuildingTemplate) {
			var bt = Entity.TemplateAsBuilding;
			if (bt.height > 3) {
				height += (bt.height - 2) * 0.75f;
			}
		}

		return height;
	}

	void UpdateHealth() {
		bool shouldShowHealth = GameFeatures.Instance.Battle_HealthBar;
		float ratio = Entity.Status.HealthRatio;
		// don't show health bar on homeworld
		if(ratio >= 0.99f && Entity.World.Setup.IsUserHomeworld) shouldShowHealth = false;

		// The bar is created lazily, only when it should be visible. Bars for entities not owned
		// by the user get the enemy color.
		if (!healthBar && shouldShowHealth) {
			healthBar = HealthBar.Create(this.transform, GetHealthBarOffset());
			if (healthBar) {
				healthBar.transform.localScale = GetHealthBarScale();
				if (!Entity.Owner.IsUserPlayer()) {
					healthBar.SetEnemy();
				}
			}
		}

		// Hides an existing bar when it should not show, such as at full health on the user's
		// homeworld.
		GameObjectUtils.SetActiveIfExists(healthBar, shouldShowHealth);

		if (healthBar) {
			healthBar.Set(ratio);
		}
	}

	void UpdateMana() {
		if (manaDisplayable == null) {
			return;
		}

		if (!manaBar && GameFeatures.Instance.Battle_HealthBar) {
			// The mana bar sits 0.235 below the health bar. UpdateHealth runs afterwards so the
			// health bar appears alongside it.
			manaBar = HealthBar.Create(transform, GetHealthBarOffset(-0.235f));
			manaBar.transform.localScale = GetHealthBarScale();
			manaBar.SetMana();

			UpdateHealth();
		}

		if (manaBar) {
			var max = manaDisplayable.MaxMana;
			// A max of 0 leaves the bar unchanged, which avoids a division by zero.
			if (max > 0) {
				var percent = manaDisplayable.Mana / max;
				manaBar.Set(percent);

				if (percent >= 1) {
					manaBar.SetManaFull();
				}
			}
		}
	}	

	void HandleTargetedFromUIChanged(TileEntity entity, EntityStatus.HighlightMode targetMode, EntityStatus.HighlightTargeter targeter)
	{
		switch (targetMode)
		{
		case EntityStatus.HighlightMode.None:
			if (targetedOverlay) {
				targetedOverlay.Hide();
				targetedOverlay = null;
			}
			break;
		default:
			// For any highlight mode other than None, an overlay from a different mode is
			// replaced.
			if (targetedOverlay && targetMode != currentTargetMode) {
				targetedOverlay.Hide();
				targetedOverlay = null;
			}

			if (!targetedOverlay) {
				Vector3 offset;
				int width = 1;

				// Troops get an overlay raised above their physical radius. Buildings pass their
				// width, and other entities use width 1 at zero offset.
				if (entity.Template is TroopTemplate) {
					offset = new Vector3(1, 2 + Entity.Template.physicalRadius, -1);
				}
				else {
					offset = Vector3.zero;
					if (entity.Template is BuildingTemplate) {
						width = (entity.Template as BuildingTemplate).width;
					}
				}

				// Modes other than Targeted or Targetable leave no overlay.
				switch (targetMode)
				{
				case EntityStatus.HighlightMode.Targeted:
					targetedOverlay = TargetedOverlay.CreateForTargeted(transform, offset, width, (targeter == EntityStatus.HighlightTargeter.Troop));
					break;
				case EntityStatus.HighlightMode.Targetable:
					targetedOverlay = TargetedOverlay.CreateForTargetable(transform, offset, width, (targeter == EntityStatus.HighlightTargeter.Troop));
					break;
				}
			}

			break;
		}

		currentTargetMode = targetMode;
	}

	/// <summary>
	/// Event subscriptions stay in place until OnRelease.
	/// </summary>
	public override void OnKilled() {
		base.OnKilled();
		
		RemoveAllEffectOverlays();

		if (healthBar) {
			Destroy(healthBar.gameObject);
			healthBar = null;
		}
		if (manaBar) {
			Destroy(manaBar.gameObject);
			manaBar = null;
		}
	}

	public override void OnRelease() {
		base.OnRelease();

		RemoveAllEffectOverlays();

		if (Entity != null) {
			Entity.Effects.EffectAdded -= HandleEffectAdded;
			Entity.Effects.EffectRemoved -= HandleEffectRemoved;
			Entity.Status.ManaDisplayDelegateChanged -= UpdateManaDisplayDelegate;
			Entity.Status.HealthChanged -= HandleHealthChanged;
			Entity.Status.TargetedFromUIChanged -= HandleTargetedFromUIChanged;
		}

		// Passing null unsubscribes from the mana source and destroys any mana bar.
		UpdateManaDisplayDelegate(null);
	}
}
