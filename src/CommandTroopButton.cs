/*
 * Deploy button for a commandable unit found by the tag given in SetCommandSquad. Update polls the
 * user owner until that unit exists, then fades the button in and, when the feature is on, adds a
 * world overlay whose presses act as presses of this button. While the unit lives, the button
 * shows its remaining ammo and time. Once the unit is removed, the button fades out and destroys
 * itself. A deploy sends an AddCommandUnit input for the chosen tile.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CommandTroopButton : BattleDeployButton, Symbolic
{
	private const float DragMinRange = 5;
	
	private string commandTag;
	private CommandableEntityWDisplay commandable;
	
	[SerializeField] private CommandTroopOverlayUI commandOverlay;
	[SerializeField] private GameObject readyNode;

	private bool draggingFromTroop;

	public void SetCommandSquad(Squad squad)
	{
		commandTag = squad.GetCommandableTag();
		// Starts invisible; Update fades it in once the unit is found.
		Visibility = 0f;
	}
	
	private void Update()
	{
		if (commandable == null && TileWorld.Primary != null)
		{
			commandable = TileWorld.Primary.Owners.UserOwner.FindCommandable(commandTag) as CommandableEntityWDisplay;
			if (commandable != null)
			{
				HOTween.To(this, 0.5f, "Visibility", 1f, false, EaseType.EaseInQuad, 0);

				if (commandOverlay && GameFeatures.Instance.Battle_CommandFromDraggingTroop)
				{
					var overlay = WorldView.Current.AddOverlayUiPrefab<CommandTroopOverlayUI>(commandOverlay);
					overlay.Set(commandable);
					overlay.Pressed += (pressed) =>
					{
						// The flag is raised before the press is forwarded and cleared after the
						// release, so radius views and TryDeploy see it for the whole drag.
						if (pressed) draggingFromTroop = true;
						if (OnPress != null) OnPress(this, pressed);
						if (!pressed) draggingFromTroop = false;
					};
				}
			}
		}

		if (commandable != null)
		{
			GameObjectUtils.SetActiveIfExists(readyNode, commandable.CommandAmmoLeft > 0 && !Transition.Transitioning);
			// Negative ammo or time is shown as an empty label.
			SetText(commandable.CommandAmmoLeft >= 0 ? "x" + commandable.CommandAmmoLeft : string.Empty, 0);
			SetText(commandable.CommandSecondsLeft >= 0 ? DateUtils.CreateFriendlyTimeSpanString(Mathf.CeilToInt(commandable.CommandSecondsLeft), string.Empty) : string.Empty, 1);

			if (commandable.Entity.IsRemoved && Visibility >= 1f)
			{
				Visibility = 0.99f; // 1 won't tween down, that's why we need this hack
				var tween = new TweenParms();
				tween.NewProp("Visibility", 0f);
				tween.OnComplete(delegate { if (this) Destroy(gameObject); });
				HOTween.To(this, 0.5f, tween);
				CancelDeploy();
			}
		}
		
		if (Button)
		{
			Button.Enabled = CanStartDeploy();
		}
	}

	public override void SetDragging(bool dragging)
	{
		if (dragging)
		{
			if (commandable != null)
			{
				WorldView.Current.World.WorldSession.RecordInteractionLog("Drag {0}", commandable.CommandTag);
			}
		}
		else
		{
			if (commandable != null)
			{
				WorldView.Current.World.WorldSession.RecordInteractionLog("Drag END");
			}
		}
		
		base.SetDragging(dragging);
	}

	public override float StackPercent
	{
		get
		{
			// While the unit exists, the button takes a full slot; after removal it shrinks with
			// Visibility, which lets the squads bar close the gap.
			return commandable == null || !commandable.Entity.IsRemoved ? 1f : Visibility;
		}
	}

	public override bool CanStartDeploy()
	{
		// Ammo only has to be non-zero, so a negative count still allows a deploy.
		return commandable != null && !commandable.Entity.IsRemoved && commandable.CommandAmmoLeft != 0;
	}

	public override void AddRadiusView(BattleSpellsBar spellsBar, List<DeployRadiusView> RadiusViews)
	{
		if (commandable != null && commandable.CommandAmmoLeft != 0 && !commandable.Entity.IsRemoved)
		{
			RadiusViews.Add(DeployCommandRadiusView.Create(commandable, draggingFromTroop ? DragMinRange : 0));
		}
	}

	public override bool TryDeploy(TilePosition tile)
	{
		// When dragging from the unit itself, a target closer than DragMinRange to its center is
		// refused.
		if (draggingFromTroop && Vector3.Distance(new Vector3(tile.x, tile.y), commandable.Entity.CenterPosition) < DragMinRange)
		{
			return false;
		}
		
		if (commandable.Entity.IsRemoved)
		{
			return false;
		}

		TileWorld world = TileWorld.Primary;
		world.InputProvider.AddCommandUnit(commandable.CommandTag, tile.x, tile.y);
		return true;
	}
}
