/*
 * Turns mouse and touch input into edits of a tile world and keeps the edit-mode buttons in step
 * with the WorldEditor. Start subscribes to the editor's mode, selection and moving events, and
 * these refresh the build-more, rotate, batch-upgrade and info buttons. Update runs a press, hold
 * and release cycle kept in the mouse-down fields. A long press on a movable building enters edit
 * mode and starts moving it; a press on a selected building drags it; multi-select drags a
 * rectangle; a tap selects a building or clears the selection. Committing with invalid placements
 * takes two presses, and the second asks the editor to auto-resolve.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Holoville.HOTween;

public class WorldEditorUI : WorldDependent
{
    private WorldEditor editor;
	
	public event Action EditModeChanged;
	
	private bool cameraWasDragging;
	
	public ButtonSymbol MultiSelectButton;
	public ButtonSymbol CommitButton;
	public ButtonSymbol BuildMoreButton;
	public ButtonSymbol RotateLeftButton, RotateRightButton;
	
	public ButtonSymbol BatchUpgradeButton;
	
	public ResourceAmountSymbol BatchUpgradeResource;
	public ResourceAmountSymbol BuildMoreResource;

    
    public ButtonSymbol InfoButton;
    
    public GameObject BuildMoreToolTip;
    public GameObject BatchUpgradeToolTip;
	
	/// <summary>
	/// When false, a new press is ignored, so no selection, move or long press begins.
	/// </summary>
	public bool Selectable = true;

    public TouchTimerRing TouchRingPrefab;
    private TouchTimerRing TouchRing;
    /// <summary>
    /// The same 0.5 s is both the ring's fill time and the hold time needed to enter edit mode.
    /// </summary>
    private float TouchToEditModeDelay = 0.5f;
	
	public void Start()
	{
        // Without a current WorldView the component disables itself, so Update never runs and
        // editor stays null.
        if (!WorldView.Current)
        {
            this.enabled = false;
            return;
        }

		this.editor = this.World.Editor;
		this.editor.EditModeChanged += HandleEditModeChanged;
		this.editor.SelectionsChanged += HandleSelectionsChanged;
		this.editor.MovingChanged += HandleMovingChanged;

        // The camera calls IsCameraDraggable to decide whether it may drag.
        WorldView.Current.Camera.IsDraggableHandle = new IsoCameraDraggable(this.IsCameraDraggable);

        if (TouchRingPrefab)
            TouchRing = NGUITools.AddChild(gameObject, TouchRingPrefab.gameObject).GetComponent<TouchTimerRing>();
	}
	
	void OnDestroy()
	{
		if (this.editor != null)
		{
			// Unsubscribing stops the editor from calling into this component after it is
			// destroyed.
			this.editor.EditModeChanged -= HandleEditModeChanged;
			this.editor.SelectionsChanged -= HandleSelectionsChanged;
			this.editor.MovingChanged -= HandleMovingChanged;
		}
	}
	
	void HandleSelectionsChanged ()
	{
		UpdateBuildMore();
		UpdateRotateButtons();
		UpdateBatchUpgradeButton();
	}
	
	void HandleMovingChanged (bool moving)
	{
		UpdateBatchUpgradeButton();
	}

	public void MultiSelectClicked()
	{
		StartCoroutine(MultiSelectModeDelayedTask());
	}

	IEnumerator MultiSelectModeDelayedTask()
	{
		// wait a frame before activating multi-select mode
		// so that this current click/touch doesn't immediately bring up a select
		yield return null;
		AlertToast.AddToRootUI(Lang.Tran("multiselect-tooltip", "Touch and drag across an area to select multiple buildings."), 3f);
		this.editor.MultiSelectMode = true;
		// Stops a camera drag already under way, so the next drag draws a selection rectangle
		// instead.
		this.View.Camera.StopDragging();
	}

    public void ToggleInfoVisibleClicked()
    {
        this.editor.ToggleShowEditModeInfo();
        UpdateInfoButton();
    }

    public void ToggleShowMithril()
    {
        this.editor.ToggleShowMithril();
    }

    private void UpdateInfoButton()
    {
        if (InfoButton != null)
        {
            InfoButton.Sprite.spriteName = this.editor.ShowEditModeInfo ? "Icon_ViewOn" : "Icon_ViewOff";
            // The normal-state sprite is set as well, so the button keeps the new icon when its
            // state changes.
            InfoButton.InternalNormalSprite = InfoButton.Sprite.spriteName;
        }
    }
	
	public void BatchUpgradeClicked()
	{
		this.editor.PerformBatchUpgrade();
	}
	
	public void CommitEditClicked()
	{
		FinishEditMode();
	}
	
	public void CancelEditClicked()
	{
		if (this.editor.GetNumberOfChanges() > 2) // when just in edit mode that counts as 2 changes, would be weird to prompt user to ask for undo in that case
		{
			var data = new BasicDialog.DialogData("title-headline-1");
			data.Title = Lang.Tran("EditModeRevertConfirm-title", "Edit Mode");
			data.Headline = Lang.Tran("EditModeRevertConfirm-headline", "Revert your changes?");
			data.Body = Lang.Tran("EditModeRevertConfirm");
			var buttons = new Dictionary<string,Action>();
			buttons.Add(Lang.Tran("button-cancel"), null);
			buttons.Add(Lang.Tran("button-revert"), CancelEditMode);
			data.Buttons = buttons;
			BasicDialog.Show(data);
		}
		else
		{
			CancelEditMode();
		}
	}
	
	/// <summary>
	/// Three phases share the fields declared below. The press records the position, resets the
	/// timer and finds the building under the pointer. The hold advances the timer and drives
	/// moving, multi-select or the long press. The release finishes them. GetMouseButton is also
	/// true on the press frame, so the else-if keeps the hold branch from running in that frame.
	/// </summary>
	void Update()
	{
		if (MultiSelectButton)
            MultiSelectButton.gameObject.SetActive(this.editor.PlacingEntity == null);
		
		if (Input.GetMouseButtonDown(0) && Selectable)
		{
			// wasMouseDown stops one press from being handled twice, because IsCameraDraggable can
			// call Update again in the same frame. A press over UI is ignored.
			if (wasMouseDown || RootUI.IsTouchBlockedByUI(false))
				return;
		
			wasMouseDown = true;
			
			timeSinceMouseDown = 0;
			justSelected = false;
			mouseDownPosition = Input.mousePosition;
			// flexSelect also checks the tile at (+1, -1), so a press just beside a building still
			// hits it.
			mouseDownSelection = GetBuildingAtScreenPoint(Input.mousePosition, true);
			
			if (this.editor.Moving)
				this.editor.StopMoving();

			if (this.editor.MultiSelectMode)
			{
				View.Camera.StopDragging();
			}
			else if (this.editor.EditMode && mouseDownSelection != null)
			{
				CancelAutoResolveConfirm();
				
				// A press on an already selected building drags it at once. A press on an
				// unselected one keeps it in mouseDownSelection, and the release selects it.
				if (this.editor.IsSelected(mouseDownSelection))
				{
					this.editor.StartMoving(GetGroundPositionOfMouse());
				}
			}
			else if (mouseDownSelection != null)
			{
				
				//check for child canvasviews (mines badges...)
				var hasFoundInteractionView = false;
				foreach (var component in mouseDownSelection.Components)
				{
					var interactableComponent = component as EntityInteractable;
					if (interactableComponent != null)
					{
						var viewTouch = interactableComponent.PressedOnCanvasView();
						if (viewTouch) { 
							hasFoundInteractionView = true;
							break;
						}
					}
				}

				// Clearing the selection makes the release treat this as a tap on empty ground.
				if (hasFoundInteractionView
					    || this.editor.EditMode && mouseDownSelection != null && !mouseDownSelection.Selectable.Movable)
					mouseDownSelection = null; // hack: we pressed down on something for touch whatch, but it's not really something we can do anything about

				//else do touch progress dialog
				else if (TouchRing && mouseDownSelection != null && mouseDownSelection.Selectable.Movable)
					TouchRing.StartFilling(mouseDownSelection.ViewPosition, TouchToEditModeDelay);
			}
		}
		else if (Input.GetMouseButton(0))
		{
			timeSinceMouseDown += Time.deltaTime;

			if (this.editor.EditMode)
			{
				if (this.editor.MultiSelectMode)
				{
					UpdateMultiSelect();
				}
				else if (this.editor.Moving)
				{
					if (Input.touchCount <= 1) // we don't want to update moving when there's multiple fingers. we check for Edit mode to avoid 2 finger pinch changing edit mode positions when player was "close" over a building
						this.editor.UpdateMoving(GetGroundPositionOfMouse());
				}
			}
			else if (mouseDownSelection != null
			         && Vector3.Distance (mouseDownPosition, Input.mousePosition) < 20f // not too far away from start of mousedown
			         && Input.touchCount <= 1) // we don't want to update moving when there's multiple fingers. 
			{
				// Long press: after 0.5 s held within 20 pixels of the press point, the ring
				// completes, edit mode starts and the building is selected. Moving then begins at
				// once, so the same finger keeps dragging it.
				if (timeSinceMouseDown >= TouchToEditModeDelay && mouseDownSelection.Selectable.Movable) 
				{
					if (TouchRing)
						TouchRing.FinishedFilling();
					this.editor.StartEditMode();
					this.editor.Select(mouseDownSelection);
					this.editor.StartMoving(GetGroundPositionOfMouse());
					
					SendSelectSound(mouseDownSelection);
				}
			}
			else
			{
				// Moving 20 pixels or more, adding a second finger, or having no building under
				// the press cancels the long press. Clearing mouseDownSelection keeps later frames
				// of this press in this branch.
				if (TouchRing)
					TouchRing.CancelFilling();
	
				timeSinceMouseDown = 0;
				mouseDownSelection = null; // we moved too far away or cant edit mode this building
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			wasMouseDown = false;
			if (TouchRing)
				TouchRing.CancelFilling();
		
			if (this.editor.MultiSelectMode)
			{
				EndMultiSelectMode();
			}
			else if (this.editor.Moving)
			{
				// The moved sound plays only for a valid position.
				if (this.editor.IsMovingValid())
					Sound.PostEvent ("building_moved");

                bool moved = mouseDownSelection != null && mouseDownSelection.Selectable.Moved;
				this.editor.StopMoving();

                // Reselect runs only for a quick tap (under 0.5 s) that did not move the building.
                // The call matters for its effect, and the block has no body.
                if (mouseDownSelection != null 
								&& !moved 
								&& !justSelected
								&& timeSinceMouseDown < 0.5f
                                && !mouseDownSelection.Selectable.Moved 
								&& this.editor.Reselect(mouseDownSelection))
				{
				}
			}
			else if (mouseDownSelection != null)
			{
				// A tap selects only when it stays within 30 pixels, uses one finger and is not
				// over UI. Shift adds to the selection; without Shift, an already selected
				// building is left as it is.
				if (Input.touchCount <= 1 && CanTouch() && Vector3.Distance(mouseDownPosition, Input.mousePosition) < 30f)
				{
					if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
					{
						this.editor.AddSelection(mouseDownSelection);
						SendSelectSound(mouseDownSelection);
					}
					else if (!mouseDownSelection.Selectable.Selected)
					{
						this.editor.Select(mouseDownSelection);
						SendSelectSound(mouseDownSelection);
					}
				}
			}
			else if (Vector3.Distance(mouseDownPosition, Input.mousePosition) < 20f && CanTouch()) // base comparison of mouse down and mouse up pos on the distance
			{
				// A tap on empty ground within 20 pixels clears the selection. A drag of 20 pixels
				// or more leaves it unchanged.
				this.editor.ClearSelection();
			}
			
			// Cleared on every release, so the next press starts with no building.
			this.mouseDownSelection = null;
		}
	}

	private bool CanTouch()
	{
		return !RootUI.IsTouchBlockedByUI(false);
	}
	
	private void SendSelectSound(TileEntity entity)
	{
		Sound.PostPrefixed (entity.Template.soundKey, "_select");
	}
	
	private void EndMultiSelectMode()
	{
		this.editor.MultiSelectMode = false;
		WorldView.Current.Grid.ClearGrid();
	}
	
	/// <summary>
	/// Rebuilds the selection every held frame from the press point and the current pointer, so
	/// shrinking the rectangle also deselects buildings. Corners are floored and ceiled to whole
	/// tiles. For example, (2.3, 5.7) and (4.1, 3.2) give x 2 to 5 and y 3 to 6, a 3 by 3 box whose
	/// loops visit tiles 2 to 4 by 3 to 5. A multi-tile building resolves to one entity, and
	/// Contains keeps it from being added twice.
	/// </summary>
	private void UpdateMultiSelect()
	{
		var selectedEntities = new List<TileEntity>();
		
		var firstInput = WorldView.Current.GetGroundPointFromScreen(this.mouseDownPosition);
		var lastInput = WorldView.Current.GetGroundPointFromScreen(Input.mousePosition);
		
		int xStart = Mathf.FloorToInt(Mathf.Min(firstInput.x, lastInput.x));
		int xEnd = Mathf.CeilToInt(Mathf.Max(firstInput.x, lastInput.x));
		
		int yStart = Mathf.FloorToInt(Mathf.Min(firstInput.y, lastInput.y));
		int yEnd = Mathf.CeilToInt(Mathf.Max(firstInput.y, lastInput.y));
		
		WorldView.Current.Grid.SetGridColor(new TilePosition(xStart, yStart), xEnd-xStart, yEnd-yStart, new Color(1f, 1f, 1f, 0.3f));
		
		for (int x = xStart; x < xEnd; x++)
		{
			for (int y = yStart; y < yEnd; y++)
			{
				var entity = GetBuildingAtTile(new Vector3(x, y));
				if (entity != null && entity.Selectable.Movable && !selectedEntities.Contains(entity))
				{
					selectedEntities.Add(entity);
				}
			}
		}

		this.editor.SetSelections(selectedEntities);
	}

	public void BuildMoreClicked ()
	{
		this.editor.BuildMore(false);
	}

	
	public void RotateLeftClicked()
	{
		this.editor.RotateLeft();
	}
	
	public void RotateRightClicked()
	{
		this.editor.RotateRight();
	}

	private void UpdateBuildMore()
	{
		// The Unity null check returns early when this component has been destroyed.
		if (!this)
			return;
		
		var can = this.editor.CanBuildMore();
		
		if (this.BuildMoreButton)
		{
            this.BuildMoreButton.gameObject.SetActive(can);
            // BuildMoreResource is used without a check, so it must be assigned whenever
            // BuildMoreButton is.
            this.BuildMoreResource.gameObject.SetActive(can);
            if (can)
                this.BuildMoreResource.SetCost(this.editor.GetBuildMoreCost(), false);
		}

        if (BuildMoreToolTip)
        {
            // Stopping any running hide first means each change restarts the full 1 s display and
            // 0.5 s fade. The coroutine is started by name so StopCoroutine can find it. A
            // coroutine cannot start on an inactive object, hence the activeInHierarchy check.
            StopCoroutine("HideBuildMoreTooltipDelayed");
            if (can && gameObject.activeInHierarchy)
            {
                BuildMoreToolTip.SetActive(true);
                StartCoroutine("HideBuildMoreTooltipDelayed");

            }
            else
            {
                BuildMoreToolTip.SetActive(false);
            }
        }
			
	}
	
	/// <summary>
	/// Shows the tooltip fully opaque for 1 s, fades its alpha to 0 over 0.5 s, then hides it if it
	/// still exists.
	/// </summary>
	IEnumerator HideBuildMoreTooltipDelayed()
	{
        var widget = BuildMoreToolTip.GetComponent<UIWidget>();
        widget.alpha = 1;
		yield return new WaitForSeconds(1f);
        HOTween.To(widget, 0.5f, "alpha", 0f);
		yield return new WaitForSeconds(0.5f);
		if (BuildMoreToolTip)
			BuildMoreToolTip.SetActive(false);
	}

   
    IEnumerator HideBatchUpgradeTooltipDelayed()
    {
        var widget = BatchUpgradeToolTip.GetComponent<UIWidget>();
        widget.alpha = 1;
        yield return new WaitForSeconds(1f);
        HOTween.To(widget, 0.5f, "alpha", 0f);
        yield return new WaitForSeconds(0.5f);
        if (BatchUpgradeToolTip)
            BatchUpgradeToolTip.SetActive(false);
    }
	

	
	private void UpdateRotateButtons()
	{
		var can = this.editor.CanRotate();
		if (this.RotateLeftButton)
			this.RotateLeftButton.gameObject.SetActive(can);
		if (this.RotateRightButton)
			this.RotateRightButton.gameObject.SetActive(can);
	}
	
	private void UpdateBatchUpgradeButton()
	{
		 var can = this.editor.CanBatchUpgrade();
        
		 if (this.BatchUpgradeButton)
        {
		 	this.BatchUpgradeButton.gameObject.SetActive(can);
			this.BatchUpgradeResource.gameObject.SetActive(can);
            if (can)
				this.BatchUpgradeResource.SetCost(this.editor.GetBatchUpgradeCost(), false);
		}
        if (BatchUpgradeToolTip)
        {
            // Same restart rule as the build-more tooltip: stop by name, then start again only
            // while active.
            StopCoroutine("HideBatchUpgradeTooltipDelayed");
            if (can && gameObject.activeInHierarchy)
            {
                BatchUpgradeToolTip.SetActive(true);
                StartCoroutine("HideBatchUpgradeTooltipDelayed");

            }
            else
            {
                BatchUpgradeToolTip.SetActive(false);
            }
        }	
		
	}
	
	
	#region Edit Mode

	/// <summary>
	/// False until Start has taken the editor, and always false if Start disabled the component.
	/// </summary>
	public bool EditMode { 
		get { 
			return this.editor != null && this.editor.EditMode;
		}
	}

	/// <summary>
	/// Entering edit mode stops any camera drag and raises EditModeChanged. Leaving it raises
	/// nothing here; both cases refresh the buttons.
	/// </summary>
	private void HandleEditModeChanged (bool editMode)
	{
		UpdateInfoButton ();
		if (editMode)
		{
			this.View.Camera.StopDragging();
			AnnounceEditModeChange();
		}
		HandleSelectionsChanged();
	}

	private void CancelEditMode()
	{
		this.hadFailedCommit = false;
		this.editor.CancelEditMode();
		
		AnnounceEditModeChange();
	}

	/// <summary>
	/// When placements are invalid, committing takes two presses. The first pans the camera to the
	/// first invalid building, makes every invalid one blink and changes the commit button to the
	/// auto-resolve question. A second press with hadFailedCommit set asks the editor to
	/// auto-resolve and commit. A press on a building in edit mode in between clears the flag, so
	/// the next commit starts over.
	/// </summary>
	private void FinishEditMode()
	{
		if (this.editor.InvalidItems.Count == 0)
		{
			this.CancelAutoResolveConfirm();
			this.editor.CommitEditMode();
		}
		else if (this.hadFailedCommit)
		{
			CancelAutoResolveConfirm();
			if (this.editor.AutoResolveAndCommit())
			{
				AnnounceEditModeChange();
			}
		}
		else
		{
			this.hadFailedCommit = true;
		
			// focus camera on first un-resolved one
			var firstInvalid = this.editor.InvalidItems[0].Entity;
			WorldView.Current.Camera.SoftPanToPosition(firstInvalid.CenterPosition.x, firstInvalid.CenterPosition.y);
			
			foreach (var invalidItem in this.editor.InvalidItems)
			{
				var entityView = WorldView.Current.FindView(invalidItem.Entity);
				if (entityView)
				{
					entityView.ModelGameObject.SendMessage("Blink");
				}
			}
			
			this.UpdateCommitButton();
		}
		AnnounceEditModeChange();
	}
	
	void CancelAutoResolveConfirm ()
	{
		
		// Resets the two-step commit and restores the OK text, but only when a failed commit is
		// pending.
		if (this.hadFailedCommit)
		{
			this.hadFailedCommit = false;
			this.UpdateCommitButton();
		}
	}
	
	void UpdateCommitButton ()
	{
		if (this.CommitButton)
			this.CommitButton.SetText(this.hadFailedCommit ? Lang.Tran("auto-resolve-question") : Lang.Tran("button-ok"));
	}

	
	private void AnnounceEditModeChange()
	{
		if (this.EditModeChanged != null)
			this.EditModeChanged();
	}
	#endregion

	
	#region World Editing
	
	public WorldEditor GetWorldEditor()
	{
		return editor;
	}
	
	/// <summary>
	/// Places the template in free space near the ground point under the screen centre. A negative
	/// coordinate from FindFreeSpaceToFit means nothing fits; null is then returned and nothing is
	/// added.
	/// </summary>
	public TileEntity AddNewEntity (EntityTemplate addingTemplate, int ownerIndex)
	{
		TileEntity entity = null;
		var point = this.View.GetGroundPointFromScreenCenter();
			
		var pos = TileWorldUtils.FindFreeSpaceToFit(this.World, 
		                                                 point,
		                                                 addingTemplate);
		
		if (pos.x >= 0 && pos.y >= 0)
		{
			var owner = this.World.Owners.GetOwner(ownerIndex);
			entity = this.World.Factory.Add(addingTemplate, owner, this.World.Factory.GenerateId(), pos.x, pos.y);
		}
		
		return entity;
	}
	
	
	/// <summary>
	/// Press state shared by the three input phases of Update.
	/// </summary>
	private bool wasMouseDown;
	
	private Vector3 mouseDownPosition;
	private float timeSinceMouseDown;
	private TileEntity mouseDownSelection;
	/// <summary>
	/// True from a failed commit press until the next commit or building press. It controls the
	/// commit button's text.
	/// </summary>
	private bool hadFailedCommit;
	private bool justSelected;
	
	
	private Vector3 GetGroundPositionOfMouse()
	{
		return WorldView.Current.GetGroundPointFromScreen(Input.mousePosition);
	}
	
	private TileEntity GetBuildingAtScreenPoint(Vector3 screenPoint, bool flexSelect = false)
	{
		var point = WorldView.Current.GetGroundPointFromScreen(screenPoint);
		return GetBuildingAtTile(point, flexSelect);
	}
	
	/// <summary>
	/// Buildings in invalid placements are matched first, by their own bounds. Each is also tested
	/// at the point shifted by (+1, -0.5) and (+0.5, -1), so a press just off the building still
	/// counts.
	/// </summary>
	private TileEntity GetBuildingAtTile(Vector3 point, bool flexSelect = false)
	{
		var tileX = Mathf.FloorToInt(point.x);
		var tileY = Mathf.FloorToInt(point.y);
		
		// grab from wherever it is
		foreach (var item in editor.InvalidItems)
		{

			if (item.Position.IsTileWithinBounds(tileX, tileY))
				return item.Entity;
			if (item.Position.IsTileWithinBounds(Mathf.FloorToInt(point.x + 1), Mathf.FloorToInt(point.y - 0.5f)))
				return item.Entity;
			if (item.Position.IsTileWithinBounds(Mathf.FloorToInt(point.x + 0.5f), Mathf.FloorToInt(point.y - 1)))
				return item.Entity;
		}
		
		TileEntity entity = null;
		
		var tileContainer = GetTileContainer(point);
		if (tileContainer != null)
		{
			if (tileContainer.BuildingEntity != null)
			{
				entity = tileContainer.BuildingEntity;
			}
			else if (flexSelect)
			{
				point.x += 1;
				point.y -= 1;
				tileContainer = GetTileContainer(point);
				if (tileContainer != null)
				{
					entity = tileContainer.BuildingEntity;
				}
			}
		}
		
		// the returned entity could be part of a bunch of entities.
		// if that's the case, the placement parent must be returned,
		// because the placement parent is where the buildings data actually is,
		// where as the other entities of the bunch just are the tiles.
		if (entity != null && entity.Building.PlacementParent != null )
		{
			entity = entity.Building.PlacementParent.Entity;
		}
		
		return entity;
	}
	
	private TileContainer GetTileContainer(Vector3 point)
	{
		// Coordinates are floored to a tile. GetBuildingAtTile treats a null container as no
		// building.
		return this.World.Tiles.GetBounded(Mathf.FloorToInt(point.x), Mathf.FloorToInt(point.y));
	}
	
	#endregion
	
	/// <summary>
	/// Runs Update first while active, so a press made this frame can start a move or multi-select
	/// before the camera decides to drag. wasMouseDown keeps that second Update from handling the
	/// press again. Dragging is refused while moving, in multi-select, or while input is over UI.
	/// </summary>
	public bool IsCameraDraggable()
	{
        if (this && gameObject.activeInHierarchy)
			Update ();
		
		return  !editor.Moving && !editor.MultiSelectMode && !RootUI.IsTouchBlockedByUI(false);
	}
}
