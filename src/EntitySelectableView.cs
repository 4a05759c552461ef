/*
 * Shows selection feedback for one entity: a ground-level selection ring, a placement overlay with
 * a short "drag to move" tooltip, an obstacle overlay in edit mode, a range circle for the primary
 * ability, and a bounce tween. OnInit subscribes to the entity's selection and moving events and
 * replays the current selection state. OnRelease unsubscribes and destroys what was created. While
 * a move is in progress, movingSecs accumulates frame time in LateUpdate, and each change in
 * validity is sent as a message to other components on the same object, alongside the selected,
 * deselected and move start/cancel/finish messages.
 */
using UnityEngine;

public class EntitySelectableView : ViewComponent {
	GameObject SelectionEffect;
	RangeRadiusView RangeRadius;
	ObstacleOverlayUI ObstacleUI;

	EntitySelectable Selectable;

	float movingSecs;
	bool wasValid;

	Holoville.HOTween.Sequence bounceSeq;

	private GameObject placeholderEffect;

	public override void OnInit() {
		Selectable = Entity.Selectable;
		Selectable.SelectionChanged += HandleSelectionChanged;
		Selectable.StartedMoving += HandleStartedMoving;
		Selectable.FinishedMoving += HandleFinishedMoving;
		Selectable.CancelledMoving += HandleCancelledMoving;
		// Replays the current state so an entity that is already selected at init gets its effects
		// at once.
		HandleSelectionChanged(Selectable, Selectable.Selected);
	}

	public override void OnRelease() {
		// Resets move tracking so a later OnInit starts with no move in progress.
		wasValid = false;
		movingSecs = 0;
		if (bounceSeq != null) {
			bounceSeq.Kill();
		}

		RemoveEffects();

		if (Selectable != null) {
			Selectable.SelectionChanged -= HandleSelectionChanged;
			Selectable.StartedMoving -= HandleStartedMoving;
			Selectable.FinishedMoving -= HandleFinishedMoving;
			Selectable.CancelledMoving -= HandleCancelledMoving;
		}
	}

	// Update is called once per frame
	public void Update() {
		if (Entity == null) {
			return;
		}

		var primary = Entity.Abilities.PrimaryAbility;

		if (primary != null) {
			// Only abilities with a non-zero min or max range get a circle.
			if (primary.range.min > 0 || primary.range.max > 0) {
				var maxRange = Entity.Abilities.GetMaxRange(primary);
				var editor = Entity.World.Editor;
				// The circle is created once while selected or while the editor shows edit-mode
				// info. Its range is set only at creation, and it is destroyed when neither
				// condition holds.
				if (Selectable.Selected || (editor != null && editor.ShowEditModeInfo)) {
					if (RangeRadius == null) {
						RangeRadius = RangeRadiusView.Create(this.transform);
						if (RangeRadius) {
							RangeRadius.SetRange(primary.range.min, maxRange);
						}
					}
				}
				else if (RangeRadius != null) {
					Destroy(RangeRadius.gameObject);
					RangeRadius = null;
				}
			}
		}
	}

	public void LateUpdate() {
		// A positive movingSecs means a move is in progress. HandleStartedMoving seeds it with
		// 0.01, so the first frame already counts.
		if (movingSecs > 0) {
			movingSecs += Time.deltaTime;
			var isValid = Selectable.IsValid();
			// Messages go out only on transitions. Because wasValid starts true, the first message
			// of a move is OnMovingInValid.
			if (isValid != wasValid) {
				wasValid = isValid;
				if (isValid) {
					SendMessage("OnMovingValid", SendMessageOptions.DontRequireReceiver);
				}
				else {
					SendMessage("OnMovingInValid", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// World y is zeroed every frame so the effects stay on the ground while the entity
		// bounces. The range circle is flattened only while a selection ring exists.
		if (SelectionEffect) {
			// keep selection effects flat with ground
			var pos = SelectionEffect.transform.position;
			pos.y = 0;
			SelectionEffect.transform.position = pos;

			if (RangeRadius) {
				pos = RangeRadius.transform.position;
				pos.y = 0;
				RangeRadius.transform.position = pos;
			}
		}
	}

	public void DoBounceAnimation() {
		// 1.2 units high, bouncing takes 0.3 sec
		bounceSeq = TileViewUtils.DoBounceAnimation(this.transform, bounceSeq, 1.2f, 0.3f);
	}

	void HandleSelectionChanged(EntitySelectable selectable, bool selected) {
		// Unity's destroyed-object check guards against events that arrive after this component is
		// gone.
		if (!this) {
			return;
		}

		if (selected) {
			if (!SelectionEffect) {
				SelectionEffect = ResourceLoader.Instance.LoadInto(this.transform, Config.WorldConfig.selectionEffect, Vector3.zero);
				if (SelectionEffect) {
					// Scale is max(0.5, radius) * 3, so radius 0.2 gives 1.5 and radius 2 gives 6.
					SelectionEffect.transform.localScale = Vector3.one * Mathf.Max(0.5f, Entity.Template.physicalRadius) * 3;
				}
			}

			if (selectable.Placeholder && !placeholderEffect) {
				placeholderEffect = ResourceLoader.Instance.LoadInto(this.transform, Config.WorldConfig.buyPlacementOverlay, Vector3.zero);
				if (placeholderEffect) {
					// Unlike the ring, this overlay has no minimum radius. Its tooltip sits 2
					// units up and is destroyed after 3 seconds.
					placeholderEffect.transform.localScale = Vector3.one * Entity.Template.physicalRadius * 4;
					var canMoveFloat = FloatingTooltipOverlay.Show(placeholderEffect.transform, Lang.Tran("tt-drag-to-move", "Drag to move"));
					if (canMoveFloat) {
						canMoveFloat.Offset = new Vector3(0, 2, 0);
						Destroy(canMoveFloat.gameObject, 3);
					}
				}
			}

			var editor = Entity.World.Editor;
			// In edit mode the bounce runs only during multi-select.
			if (editor == null || !editor.EditMode || editor.MultiSelectMode) {
				this.DoBounceAnimation();
			}

			Logger.DebugCh("UI", "Selected " + Entity, gameObject);

			// The obstacle overlay is only for non-movable entities. It is shown in edit mode and
			// otherwise destroyed.
			if (!Selectable.Movable) {
				if (editor != null && editor.EditMode) {
					if (ObstacleUI == null) {
						ObstacleUI = ObstacleOverlayUI.Create(Selectable.Entity);
					}
				}
				else if (ObstacleUI) {
					Destroy(ObstacleUI.gameObject);
				}
			}

			// Selecting drops any range circle, and Update rebuilds it on the next frame with
			// current range values.
			if (RangeRadius) {
				Destroy(RangeRadius.gameObject);
				RangeRadius = null;
			}

			SendMessage("OnSelected", SendMessageOptions.DontRequireReceiver);
		}
		else {
			if (SelectionEffect) {
				Destroy(SelectionEffect);
				SelectionEffect = null;
			}
			if (ObstacleUI) {
				Destroy(ObstacleUI.gameObject);
			}
			SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver);
		}
	}

	void RemoveEffects() {
		if (SelectionEffect) {
			Destroy(SelectionEffect);
			SelectionEffect = null;
		}
		if (RangeRadius) {
			Destroy(RangeRadius.gameObject);
			RangeRadius = null;
		}
		if (ObstacleUI) {
			Destroy(ObstacleUI.gameObject);
			ObstacleUI = null;
		}
	}

	void HandleStartedMoving(EntitySelectable obj) {
		// The small positive value marks a move as started without counting real time yet.
		movingSecs = 1e-2f;
		wasValid = true;
		SendMessage("OnStartedMoving", SendMessageOptions.DontRequireReceiver);
	}

	void HandleCancelledMoving(EntitySelectable obj) {
		movingSecs = 0;
		SendMessage("OnCancelledMoving", SendMessageOptions.DontRequireReceiver);
	}

	void HandleFinishedMoving(EntitySelectable obj, Vector3 previousPosition) {
		// Only moves that lasted past 0.25 s spawn the move effect. For example, a drag whose
		// frames add up to 0.3 s does, while a quick tap does not. The effect is unparented at the
		// entity's view position and scaled to radius * 2.
		if (movingSecs > 0.25f) {
			// moved from one place to another
			var effect = ResourceLoader.Instance.LoadInto(null, Config.WorldConfig.moveEffect, Entity.ViewPosition);
			if (effect) {
				effect.transform.localScale = Vector3.one * Entity.Template.physicalRadius * 2;
			}
		}
		movingSecs = 0;
		SendMessage("OnFinishedMoving", SendMessageOptions.DontRequireReceiver);
	}
}
