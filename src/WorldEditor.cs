/*
 * Runs a tile world's edit mode. It keeps a selection of entities, drags that selection as one
 * group, tracks which moved items sit in illegal spots, and then either commits or reverts the
 * changes. Selections, MovingItems, InvalidItems, BoughtMoreItems and originalPositions are shared
 * state. StartMoving records an item's centre the first time it moves in a session. StopMoving
 * then settles each item as placed or invalid. CommitEditMode turns position differences into move
 * records, while CancelEditMode puts items back at their recorded centres. Placement mode adds a
 * placeholder entity that TryCommitPlacement converts into a purchase.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using comms;

public class WorldEditor : TileWorldComponent {
    /// <summary>
    /// Raised once per public selection change; the private add/remove helpers never raise it, so a
    /// caller can batch several changes and announce them together.
    /// </summary>
    public event Action SelectionsChanged;
    public event Action<bool> EditModeChanged;
    public event Action<bool> MultiselectModeChanged;
    public event Action MovingTileChanged;
    /// <summary>
    /// The argument is false when a move starts (StartMoving) and true when it stops (StopMoving).
    /// </summary>
    public event Action<bool> MovingChanged;
    public event Action<bool> ShowEditModeInfoChanged;
    public event Action<bool> ShowMithrilChanged;

    /// <summary>
    /// Set only by StartEditMode (true) and EndedEditMode (false).
    /// </summary>
    public bool EditMode { get; private set; }

    public bool Moving { get; private set; }

    /// <summary>
    /// Placeholder entity created by StartPlacement; while it is non-null the MultiSelectMode
    /// setter forces the mode off.
    /// </summary>
    public TileEntity PlacingEntity { get; private set; }

    /// <summary>
    /// Order matters: index 0 is treated as the primary item by Reselect, Rotate, StopMoving's swap
    /// check and BuildMore.
    /// </summary>
    public readonly List<EntitySelectable> Selections = new List<EntitySelectable>();
    /// <summary>
    /// Every selectable moved during the current edit session; each one also has an entry in
    /// originalPositions, and the list is only emptied by ResetStates or, for the placeholder, by
    /// CancelPlacement.
    /// </summary>
    public readonly List<EntitySelectable> MovingItems = new List<EntitySelectable>();
    /// <summary>
    /// Moved items left on a spot where IsValid fails; CanCommitEditMode refuses while this list
    /// has any entry.
    /// </summary>
    public readonly List<EntitySelectable> InvalidItems = new List<EntitySelectable>();
    /// <summary>
    /// Entities created during edit mode; CancelEditMode does not restore these but looks for free
    /// space for them.
    /// </summary>
    public readonly List<TileEntity> BoughtMoreItems = new List<TileEntity>();

    /// <summary>
    /// Ground point where the current drag began; UpdateMoving measures its offset from here.
    /// </summary>
    private Vector3 startedMovingPosition;
    /// <summary>
    /// Centre of each entity before its first move in the session; CommitEditMode, CancelEditMode
    /// and GetNumberOfChanges compare current positions against these.
    /// </summary>
    private Dictionary<TileEntity, Vector3> originalPositions = new Dictionary<TileEntity,Vector3>();
    private bool multiSelectMode;
    /// <summary>
    /// Last rounded drag offset, used so MovingTileChanged fires only when the offset actually
    /// changes.
    /// </summary>
    private Vector3 lastMoveDelta;
    private bool _showEditModeInfo;
    private bool _showMithril;

    public bool IsSelected(TileEntity entity) {
        return entity.Selectable != null && Selections.Contains(entity.Selectable);
    }

    /// <summary>
    /// Walks Selections backwards because RemoveSelectionInternal shrinks the list mid-loop; a
    /// replacement appended at the end sits above the current index, so it is not re-examined this
    /// tick.
    /// </summary>
    public override void Tick(float deltaTime) {
        if (Selections.Count > 0) {
            var selectionsChanged = false;
            for (var i = Selections.Count - 1; i >= 0; i--) {
                var selection = Selections[i].Entity;
                if (selection.IsRemoved) {
                    RemoveSelectionInternal(selection.Selectable);
                    // When the removed entity's building names a ReplacedBy entity, the selection
                    // moves over to that entity.
                    if (selection.Building != null && selection.Building.ReplacedBy != null) {
                        AddSelectionInternal(selection.Building.ReplacedBy.Selectable);
                    }
                    selectionsChanged = true;
                }
            }
            // A single announcement covers any number of swaps made in this pass.
            if (selectionsChanged) {
                AnnounceSelectionsChanged();
            }
        }
    }

    public bool CanAddToSelection(EntitySelectable selectable) {
        // A null or already selected item is refused; this is what keeps AddSelectionInternal from
        // adding duplicates.
        return selectable != null && !Selections.Contains(selectable);
    }

    /// <summary>
    /// Before selecting, tops up health when max health exceeds 0.1 and the ratio is below 0.95;
    /// e.g. max 100 at 90 gives ratio 0.9, so health is set to 100. A null entity clears the
    /// selection and returns false.
    /// </summary>
    public bool Select(TileEntity entity) {
        if (entity != null) {
            if (entity.Status.MaxHealth > 0.1f && entity.Status.HealthRatio < 0.95f) {
                entity.Status.SetHealth(entity.Status.MaxHealth);
            }
            return Select(entity.Selectable);
        } else {
            ClearSelection();
            return false;
        }
    }

    /// <summary>
    /// Replaces the whole selection with one item. If the item is null or already selected, nothing
    /// changes, even when other items are selected alongside it.
    /// </summary>
    public bool Select(EntitySelectable selectable) {
        if (CanAddToSelection(selectable)) {
            ClearSelectionInternal();
            if (AddSelectionInternal(selectable)) {
                AnnounceSelectionsChanged();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Two paths. A valid, already selected entity moves to the front and may pull in extra items
    /// from AutoMultiSelector. An invalid entity that is the only selection tries to lift the
    /// single movable building underneath it. Only the first path can return true.
    /// </summary>
    public bool Reselect(TileEntity entity) {
        if (entity == null) return false;

        if (entity.Selectable.IsValid()) {
            if (Selections.Contains(entity.Selectable)) {
                Selections.Remove(entity.Selectable);
                Selections.Insert(0, entity.Selectable); // make sure that the building is at the beginning of selections

                // The backing field is set directly around the additions, which bypasses the
                // property setter, so neither MultiselectModeChanged nor the analytics event
                // fires.
                var selectables = AutoMultiSelector.Next(this);
                if (selectables.Count > 0) {
                    multiSelectMode = true;
                    selectables.ForEach(s => AddSelectionInternal(s));
                    multiSelectMode = false;
                    AnnounceSelectionsChanged();
                    return true;
                }
            }
        } else if (Selections.Count == 1 && Selections[0] == entity.Selectable) {
            // lift the entity
            var pos = entity.Position.Tile;
            // Scans each tile of the footprint from the top-left to top-left plus size minus one;
            // e.g. a 2x2 entity at (5,5) covers x 5..6 and y 5..6. A building spanning several
            // tiles is listed once.
            var liftables = new List<TileEntity>();
            Tiles.ForEachTileContainerInArea(pos.x, pos.y, pos.x + entity.Position.TileWidth - 1, pos.y + entity.Position.TileHeight - 1, (container) => {
                if (container.HasPlacedBuilding) {
                    var building = container.BuildingEntity;
                    if (building.Selectable.Movable) {
                        if (!liftables.Contains(building)) {
                            liftables.Add(building);
                        }
                    } else {
                        // Something unliftable here -> cancel this lift.
                        liftables.Clear();
                        return false;
                    }
                }
                return true;
            });
            // The lift happens only when exactly one movable building was found.
            if (liftables.Count == 1) {
                SetSelections(liftables);
                // The lifted building becomes the selection, frees its tiles and is marked
                // invalid, so commit stays blocked until it is put somewhere valid.
                Selections.ForEach((selection) => {
                    AddToMovingList(selection);
                    selection.StartMoving();
                    selection.Position.GiveUpTiles();
                    AddToInvalidList(selection);
                });
                InvalidItems.Remove(entity.Selectable); // allow the originally target building to go back, we have an alternative.
                // The original entity is settled where it stands after the lifted building
                // released its tiles.
                entity.Selectable.FinishMoving();
                AnnounceSelectionsChanged();
            }
        }

        return false;
    }

    public bool AddSelection(TileEntity entity) {
        if (entity != null) {
            return AddSelection(entity.Selectable);
        }
        return false;
    }

    public bool AddSelection(EntitySelectable selectable) {
        if (AddSelectionInternal(selectable)) {
            AnnounceSelectionsChanged();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the new entities first, then, if the counts differ, drops old ones missing from the
    /// list; e.g. {A,B} to {B,C} grows to {A,B,C}, and because 3 differs from 2, A is removed.
    /// Always announces, even when nothing changed.
    /// </summary>
    public void SetSelections(List<TileEntity> newSelections) {
        foreach (var selection in newSelections) {
            AddSelectionInternal(selection.Selectable);
        }
        if (newSelections.Count != Selections.Count) {
            var oldSelections = new List<EntitySelectable>(Selections);
            foreach (var selection in oldSelections) {
                if (!newSelections.Contains(selection.Entity)) {
                    RemoveSelectionInternal(selection);
                }
            }
        }
        AnnounceSelectionsChanged();
    }

    public void RemoveSelection(TileEntity entity) {
        if (entity != null) {
            RemoveSelection(entity.Selectable);
        }
    }

    public void RemoveSelection(EntitySelectable selectable) {
        if (selectable != null && RemoveSelectionInternal(selectable)) {
            AnnounceSelectionsChanged();
        }
    }

    /// <summary>
    /// No event is raised when the selection is already empty.
    /// </summary>
    public void ClearSelection() {
        if (Selections.Count > 0) {
            ClearSelectionInternal();
            AnnounceSelectionsChanged();
        }
    }

    /// <summary>
    /// Updates the selectable's Selected flag together with the list; no event.
    /// </summary>
    private bool AddSelectionInternal(EntitySelectable selectable) {
        if (CanAddToSelection(selectable)) {
            Selections.Add(selectable);
            selectable.Selected = true;
            return true;
        }
        return false;
    }

    private bool RemoveSelectionInternal(EntitySelectable selectable) {
        if (Selections.Contains(selectable)) {
            Selections.Remove(selectable);
            selectable.Selected = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears every Selected flag before emptying the list, so no item keeps a stale flag.
    /// </summary>
    private void ClearSelectionInternal() {
        foreach (var selection in Selections) {
            selection.Selected = false;
        }
        Selections.Clear();
    }

    private void AnnounceSelectionsChanged() {
        if (SelectionsChanged != null) {
            SelectionsChanged();
        }
    }

    /// <summary>
    /// Any attempt to enable is turned into false while a placeholder exists.
    /// MultiselectModeChanged fires only on a real change, but the analytics event is sent on every
    /// set that leaves the mode on.
    /// </summary>
    public bool MultiSelectMode {
        get {
            return multiSelectMode;
        }
        set {
            if (PlacingEntity != null) {
                value = false;
            }
            if (multiSelectMode != value) {
                multiSelectMode = value;
                if (MultiselectModeChanged != null) {
                    MultiselectModeChanged(value);
                }
            }
            if (multiSelectMode) {
                Analytics.TrackEvent("edit.multistart", new Dictionary<string, string>());
            }
        }
    }

    /// <summary>
    /// Rotation needs at least three selected items.
    /// </summary>
    public bool CanRotate() {
        return Selections.Count >= 3;
    }

    public void RotateLeft() {
        Rotate(isLeft: true);
    }

    public void RotateRight() {
        Rotate(isLeft: false);
    }

    /// <summary>
    /// Works out the bounding rectangle of all selections, rounds its centre to a pivot, and then
    /// applies each item's turn around that pivot as a move offset. StopMoving at the start settles
    /// any drag in progress, because StartMoving ignores calls while already moving.
    /// </summary>
    private void Rotate(bool isLeft = false) {
        if (!CanRotate()) return;
        StopMoving();

        // The rectangle is seeded from the first item's centre with size 1, then widened by each
        // top-left corner and that corner plus the tile size; center is reused as scratch space.
        var center = Selections[0].CenterPosition;
        var bounds = new Rect(center.x, center.y, 1, 1);
        foreach (var selection in Selections) {
            center = selection.Position.TopLeft;
            bounds.xMin = Mathf.Min(center.x, bounds.xMin);
            bounds.yMin = Mathf.Min(center.y, bounds.yMin);
            bounds.xMax = Mathf.Max(center.x + selection.Position.TileWidth, bounds.xMax);
            bounds.yMax = Mathf.Max(center.y + selection.Position.TileHeight, bounds.yMax);
        }

        center.x = SAMath.Round(bounds.center.x);
        center.y = SAMath.Round(bounds.center.y);
        center.z = 0f;

        // StartMoving records original positions, so a rotation counts as a move. It also drops
        // non-movable items, which happens after CanRotate was checked.
        StartMoving(center);
        foreach (var selection in Selections) {
            var delta = center - selection.CenterPosition;
            var oldX = delta.x;
            // Adds the rotated pivot vector to itself. Example with isLeft: pivot (10,10) and item
            // at (12,10) give delta (-2,0), which becomes (-2,2), landing the item at (10,12), a
            // quarter turn about the pivot.
            delta.x += delta.y * (isLeft ? 1 : -1);
            delta.y += oldX * (isLeft ? -1 : 1);
            selection.UpdateMoving(delta);
        }
        if (MovingTileChanged != null) {
            MovingTileChanged();
        }
        // Settles each rotated item as either placed or invalid.
        StopMoving();
    }

    /// <summary>
    /// Returns one next-level template only when more than one item is selected, none is invalid or
    /// a placeholder, all are walls, and every next level has the same id; any other case gives
    /// null.
    /// </summary>
    BuildingTemplate GetBatchUpgradeTemplate() {
        var selectionCount = Selections.Count;
        if (selectionCount > 1) {
            // Count invalids
            if (Selections.Intersect(InvalidItems).Count() > 0) return null;

            BuildingTemplate building = null;
            foreach (var selection in Selections) {
                if (selection.Placeholder) return null;

                if (!EntityConfigUtils.IsWall(selection.Template)) return null;

                var t = EntityConfigUtils.FindNextBuildingLevel(selection.Template as BuildingTemplate, false);
                if (t == null) return null;

                if (building == null) {
                    building = t;
                } else if (t.id != building.id) {
                    return null;
                }
            }
            return building;
        }
        return null;
    }

    public Resource GetBatchUpgradeCost() {
        var building = GetBatchUpgradeTemplate();
        if (building != null) {
            // The per-item cost is multiplied by the selection count; e.g. 4 walls at 500 each
            // give 2000 of that resource type.
            var resource = ConfigUtils.CreateResource(building.cost.type, building.cost.amount * Selections.Count);
            return resource;
        }
        return null;
    }

    public bool CanBatchUpgrade() {
        var building = GetBatchUpgradeTemplate();
        return building != null;
    }

    public void PerformBatchUpgrade() {
        var nextLevel = GetBatchUpgradeTemplate();
        if (nextLevel != null) {
            var extraStock = Selections.Count;
            // The selection count is passed as extra stock. The callback reads Selections when it
            // runs and queues one upgrade command per item only on success.
            Requirements.Act(nextLevel, (result) => {
                if (result.Success) {
                    foreach (var selection in Selections) {
                        StartUpgradeBuildingCommand.CreateAndEnqueue(selection.Entity.Building, nextLevel);
                    }
                }
            }, extraStock);
        }
    }

    /// <summary>
    /// Entering edit mode hides both info toggles and clears originalPositions, so the session
    /// records fresh originals; the event and analytics fire only on entry.
    /// </summary>
    public void StartEditMode() {
        if (!EditMode) {
            ShowEditModeInfo = false;
            ShowMithril = false;

            EditMode = true;
            originalPositions.Clear();
            if (EditModeChanged != null) {
                EditModeChanged(true);
            }
            Analytics.TrackEvent("edit.start", new Dictionary<string, string>());
        }
    }

    public bool CanCommitEditMode() {
        return EditMode && InvalidItems.Count == 0;
    }

    /// <summary>
    /// Placement is cancelled even outside edit mode. Moved items go back to their recorded
    /// centres, and bought items are fitted into free space. A move record is sent only for a
    /// bought item that has an original position and ended up somewhere else.
    /// </summary>
    public void CancelEditMode() {
        CancelPlacement();
        if (EditMode) {
            // All moved and bought items release their tiles before any restoration, so a
            // returning item never collides with tiles still held by one that has not yet moved
            // back.
            MovingItems.ForEach((selectable) => {
                selectable.Position.GiveUpTiles();
            });
            BoughtMoreItems.ForEach(e => e.Position.GiveUpTiles());

            // Set original positions for moved or existing items
            foreach (var pair in originalPositions) {
                var entity = pair.Key;
                // Bought and removed entities are skipped here; bought ones are handled by the
                // relocation loop below.
                if (!BoughtMoreItems.Contains(entity) && !entity.IsRemoved) {
                    entity.Position.SetCenterPosition(pair.Value);
                    entity.Selectable.FinishMoving();
                }
            }

            // Try to find new locations for bought items
            var moves = new List<MoveBuildingTO>();
            foreach (var entity in BoughtMoreItems) {
                if (entity.IsRemoved) continue;

                var p = entity.Position;
                var tile = TileWorldUtils.FindFreeSpaceToFit(World, p.Tile, new Vector2(p.TileWidth, p.TileHeight));
                // A negative coordinate from FindFreeSpaceToFit is treated as no space found.
                if (tile.x >= 0 && tile.y >= 0) {
                    p.SetTopLeftPosition(tile.x, tile.y, 0f);

                    if (originalPositions.ContainsKey(entity)) {
                        // The stored centre is converted to a top-left corner so it can be
                        // compared with the new top-left.
                        var origPos = entity.Position.GetTopLeftFrom(originalPositions[entity]);
                        var newPos = p.TopLeft;
                        if (origPos != newPos) {
                            moves.Add(new MoveBuildingTO { id = entity.Uid, newX = newPos.x, newY = newPos.y, previousX = origPos.x, previousY = origPos.y });
                        }
                    }
                    // Tiles are reclaimed only after relocation succeeds; on failure the entity
                    // keeps no tiles and an error is logged.
                    p.TakeUpTiles();
                } else {
                    Logger.ErrorCh("tileworld", 20, "Unable to find new space for newly bought item " + entity + " " + p.TileWidth + "x" + p.TileHeight);
                }
            }
            if (moves.Count > 0) {
                EditVillageCommand.CreateAndEnqueue(moves);
            }

            EndedEditMode(moves.Count > 0);
        }
    }

    /// <summary>
    /// StopMoving runs first so an unfinished drag is settled, and possibly marked invalid, before
    /// validity is checked. When commit is refused, only the placeholder is processed and edit mode
    /// stays on.
    /// </summary>
    public void CommitEditMode() {
        StopMoving();
        if (EditMode && CanCommitEditMode()) {
            var moves = new List<MoveBuildingTO>();

            // Process current moved items
            foreach (var selectable in MovingItems) {
                var entity = selectable.Entity;
                // Safe to index, since AddToMovingList writes this entry whenever it adds to
                // MovingItems, and CancelPlacement removes both together.
                var origPos = originalPositions[entity];
                if (selectable.Position.Center != origPos && !entity.Selectable.Placeholder) {
                    var oldTopLeftPosition = selectable.Position.GetTopLeftFrom(origPos);
                    var topLeft = selectable.Position.TopLeft;
                    Logger.InfoCh("tileworld", "Moved " + entity + " => " + oldTopLeftPosition + " to " + topLeft);
                    moves.Add(new MoveBuildingTO { id = entity.Uid, newX = topLeft.x, newY = topLeft.y, previousX = oldTopLeftPosition.x, previousY = oldTopLeftPosition.y });
                }
            }

            // Record new controllable positions, if any
            if (moves.Count > 0) {
                EditVillageCommand.CreateAndEnqueue(moves);
            }

            TryCommitPlacement();

            EndedEditMode(moves.Count > 0);
        } else {
            TryCommitPlacement();
        }
    }

    /// <summary>
    /// Settles the drag and the placeholder, then moves each invalid item to free space near its
    /// current tile. InvalidItems is rebuilt from the failures only, and edit mode is committed
    /// when there are none. Returns whether nothing is left invalid.
    /// </summary>
    public bool AutoResolveAndCommit() {
        StopMoving();
        TryCommitPlacement();
        var fails = new List<EntitySelectable>();
        foreach (var selectable in InvalidItems) {
            var position = selectable.Position;
            var tile = TileWorldUtils.FindFreeSpaceToFit(World, position.Tile, new Vector2(position.TileWidth, position.TileHeight));
            if (tile.x >= 0 && tile.y >= 0) {
                position.SetTopLeftPosition(tile.x, tile.y, 0f);
                selectable.FinishMoving();
            } else {
                fails.Add(selectable);
                Logger.Warn("Auto world editor resolution failed for: " + selectable);
            }
        }
        InvalidItems.Clear();
        InvalidItems.AddRange(fails);
        if (fails.Count == 0) {
            CommitEditMode();
        }
        return InvalidItems.Count == 0;
    }

    /// <summary>
    /// Shared exit path. Building effects are invalidated when moves were sent or items were
    /// bought. Session lists are cleared before the selection and the toggles are reset.
    /// </summary>
    private void EndedEditMode(bool refreshEffects = false) {
        if (refreshEffects || BoughtMoreItems.Count > 0) {
            World.GlobalBuildingEffectsList.InvalidateAll();
        }
        ResetStates();
        ClearSelection();
        EditMode = false;
        ShowEditModeInfo = false;
        ShowMithril = false;
        if (EditModeChanged != null) {
            EditModeChanged(false);
        }
    }

    /// <summary>
    /// Counts moved items whose centre differs from their original; an item dragged back to its
    /// start does not count. Outside edit mode the result is 0.
    /// </summary>
    public int GetNumberOfChanges() {
        var changes = 0;
        if (EditMode) {
            foreach (var selectable in MovingItems) {
                if (selectable.Position.Center != originalPositions[selectable.Entity]) {
                    changes++;
                }
            }
        }
        return changes;
    }

    private void ResetStates() {
        MovingItems.Clear();
        originalPositions.Clear();
        InvalidItems.Clear();
        BoughtMoreItems.Clear();
    }

    /// <summary>
    /// Ignored while already moving. Non-movable items are dropped through the public
    /// RemoveSelection, which announces each removal. The remaining items are recorded and started.
    /// </summary>
    public void StartMoving(Vector3 groundPosition) {
        if (Moving) return;
        for (var i = Selections.Count - 1; i >= 0; i--) {
            if (!Selections[i].Movable) {
                RemoveSelection(Selections[i]);
            }
        }
        Moving = true;
        lastMoveDelta = Vector3.zero;
        startedMovingPosition = groundPosition;
        Selections.ForEach((selection) => {
            AddToMovingList(selection);
            selection.StartMoving();
        });
        if (MovingChanged != null) {
            MovingChanged(false);
        }
    }

    /// <summary>
    /// The first recording wins: later drags of the same item keep its session-start centre, so
    /// commit measures the total displacement.
    /// </summary>
    private void AddToMovingList(EntitySelectable selectable) {
        if (!MovingItems.Contains(selectable)) {
            MovingItems.Add(selectable);
            originalPositions[selectable.Entity] = selectable.CenterPosition;
        }
    }

    private void AddToInvalidList(EntitySelectable selectable) {
        if (!InvalidItems.Contains(selectable)) {
            InvalidItems.Add(selectable);
        }
    }

    /// <summary>
    /// The offset from the drag start is rounded and applied to every selection on each call; when
    /// the rounded offset is unchanged, no event is raised.
    /// </summary>
    public void UpdateMoving(Vector3 groundPosition) {
        if (!Moving) return;

        var delta = TileWorldUtils.Round(groundPosition - startedMovingPosition);
        Selections.ForEach(selection => selection.UpdateMoving(delta));
        if (delta != lastMoveDelta) {
            lastMoveDelta = delta;
            if (MovingTileChanged != null) {
                MovingTileChanged();
            }
        }
    }

    public bool IsMovingValid() {
        // TrueForAll returns true for an empty selection.
        return Selections.TrueForAll(selectable => selectable.IsValid());
    }

    /// <summary>
    /// There are two outcomes. If a swap partner exists, that building takes the dragged item's
    /// pre-move spot and the dragged item is settled. Otherwise each valid item is settled and each
    /// invalid one is listed. Either way, Moving is cleared afterwards.
    /// </summary>
    public void StopMoving() {
        if (!Moving) return;

        TileEntity swappable;
        if ((swappable = GetSpotSwappableEntity()) != null) {
            var source = Selections[0];
            InvalidItems.Remove(source);
            AddToMovingList(swappable.Selectable);
            swappable.Position.SetCenterPosition(source.PositionBeforeMove);
            source.FinishMoving();
            if (MovingTileChanged != null) {
                MovingTileChanged();
            }
        } else {
            Selections.ForEach((selection) => {
                if (selection.IsValid()) {
                    InvalidItems.Remove(selection);
                    selection.FinishMoving();
                    // After each settled item, other invalid items still mid-move that now pass
                    // IsValid are settled too.
                    TryPlaceInvalids();
                } else {
                    AddToInvalidList(selection);
                }
            });
        }
        Moving = false;
        if (MovingChanged != null) {
            MovingChanged(true);
        }
    }

    /// <summary>
    /// A swap partner must be a different placed building at the dragged item's top-left tile with
    /// the same centre, owner, width and height, be movable, and be wider than one tile, so
    /// single-tile buildings never swap. It must also fit at the dragged item's old spot.
    /// </summary>
    public TileEntity GetSpotSwappableEntity() {
        if (Moving && Selections.Count == 1) {
            var selectable = Selections[0];
            var entity = selectable.Entity;
            var position = selectable.Position;
            var tl = selectable.Position.TopLeft;
            var container = Tiles.Get((int)tl.x, (int)tl.y);
            if (container != null && container.HasPlacedBuilding) {
                var building = container.BuildingEntity;
                // Top-left the partner building would have if centred on the dragged item's
                // pre-move centre.
                var bptl = building.Position.GetTopLeftFrom(selectable.PositionBeforeMove);
                if (building != entity && building.CenterPosition.x == entity.CenterPosition.x && building.CenterPosition.y == entity.CenterPosition.y &&
                    building.Owner == entity.Owner && building.Selectable.Movable && building.Position.TileWidth > 1 && building.Position.TileWidth == position.TileWidth &&
                    building.Position.TileHeight == position.TileHeight && TileWorldUtils.CanPlaceBuildingAt(World, new TilePosition((int)bptl.x, (int)bptl.y), new Vector2(position.TileWidth, position.TileHeight))) {
                    return building;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only reverts the selections in flight; it raises no MovingChanged event and leaves
    /// MovingItems and InvalidItems as they are.
    /// </summary>
    public void CancelMoving() {
        if (Moving) {
            Moving = false;
            Selections.ForEach(selection => selection.CancelMoving());
        }
    }

    private void TryPlaceInvalids() {
        // Iterates backwards because entries are removed by index.
        for (var i = InvalidItems.Count - 1; i >= 0; i--) {
            var invalid = InvalidItems[i];
            if (invalid.Moving && invalid.IsValid()) {
                InvalidItems.RemoveAt(i);
                invalid.FinishMoving();
            }
        }
    }

    /// <summary>
    /// Cost of level 1 of the selected entity's upgrade path, or null when CanBuildMore fails or no
    /// template is found.
    /// </summary>
    public Resource GetBuildMoreCost() {
        if (CanBuildMore()) {
            var entity = Selections[0].Entity;
            var template = entity.TemplateAsBuilding;
            if (template == null)
                return null;

            template = EntityConfigUtils.FindBuildingByPathAndLevel(template.upgradePath, 1, false);
            if (template == null)
                return null;

            return template.cost;
        }
        return null;
    }

    public bool CanBuildMore() {
        // Allowed for a single selected wall whose requirements pass, or fail only on cost, so an
        // unaffordable wall still qualifies.
        if (Selections.Count == 1 && EntityConfigUtils.IsWall(Selections[0].Template)) {
            var result = Requirements.EvalBuilding(new RequirementContext(Session.Instance.Profile, Selections[0].Template, null));
            return result.Passed || result.IsCostRelatedRequirementOnly();
        }
        return false;
    }

    /// <summary>
    /// Creates another level-1 building of the selection's upgrade path near it. The free path adds
    /// the entity directly, selects it and records it as bought without an original position.
    /// Otherwise a purchase is attempted at a found tile.
    /// </summary>
    public void BuildMore(bool giveWithoutSpending = false) {
        if (Selections.Count == 1) {
            var entity = Selections[0].Entity;
            var template = entity.TemplateAsBuilding;
            if (template == null)
                return;

            // The placeholder is resolved before a spot is searched for.
            TryCommitPlacement();

            template = EntityConfigUtils.FindBuildingByPathAndLevel(template.upgradePath, 1, false);
            if (template == null)
                return;

            if (giveWithoutSpending) {
                var tile = TileWorldUtils.FindPlacementNearEntity(World, template, entity, null);
                if (tile.x >= 0 && tile.y >= 0) {
                    var newEntity = World.Factory.Add(template, Owners.GetOwner(0), World.Factory.GenerateId(), tile.x, tile.y, 0f);
                    Select(newEntity);
                    BoughtMoreItems.Add(newEntity);
                }
            } else {
                Predicate<TilePosition> criteria = null;
                if (EditMode) {
                    var size = TileWorldUtils.GetSize(template);
                    // In edit mode, spots overlapping the original positions of moved items are
                    // rejected, keeping those spots free for CancelEditMode to restore.
                    criteria = (x) => { return EditModePositionCheck(x, size); };
                }
                var tile = TileWorldUtils.FindPlacementNearEntity(World, template, entity, criteria);
                if (tile.x >= 0 && tile.y >= 0) {
                    TryBuy(template, tile);
                } else {
                    Logger.ErrorCh("tileworld", 20, "Unable to find space for " + template.id + " " + template.width + "x" + template.height);
                }
            }
        }
    }

    /// <summary>
    /// Only moved, non-placeholder items that left their original centre are checked; the candidate
    /// spot must not overlap any of those original footprints.
    /// </summary>
    private bool EditModePositionCheck(TilePosition position, Vector2 size) {
        foreach (var selectable in MovingItems) {
            var entity = selectable.Entity;
            var origPos = originalPositions[entity];
            if (selectable.Position.Center != origPos && !entity.Selectable.Placeholder) {
                if (TileWorldUtils.CheckOverlap(position.ToVector2(), size, (Vector2)origPos, TileWorldUtils.GetSize(entity.Template))) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Buys one unit. On success it queues the build and, if an entity was created, records it as
    /// bought with its current centre as original, so a cancel can relocate it and report the move.
    /// </summary>
    private void TryBuy(BuildingTemplate building, TilePosition position) {
        Requirements.Act(building, (result) => {
            if (result.Success) {
                var command = StartBuildingCommand.CreateAndEnqueue(building, position, true, null);
                if (command.CreatedEntity != null) {
                    BoughtMoreItems.Add(command.CreatedEntity);
                    originalPositions[command.CreatedEntity] = command.CreatedEntity.CenterPosition;
                }
            }
        }, 1);
    }

    #region placement mode

    /// <summary>
    /// Enters edit mode and replaces any earlier placeholder with a new entity for the defensive
    /// owner with id 0. The entity is made untargetable, flagged as a placeholder, held busy by its
    /// own status, and then selected.
    /// </summary>
    public void StartPlacement(EntityTemplate template, TilePosition tile) {
        StartEditMode();
        CancelPlacement();
        var owner = World.DefensiveOwner;
        PlacingEntity = World.Factory.Add(template, owner, 0, tile.x, tile.y, 0f);
        PlacingEntity.Status.ReleaseTargetable();
        PlacingEntity.Selectable.Placeholder = true;
        PlacingEntity.Status.AddBusyLocker(PlacingEntity.Status);
        Select(PlacingEntity);
    }

    private void TryCommitPlacement() {
        if (PlacingEntity != null) {
            // An invalid placeholder is first moved to the nearest free space, if any.
            if (!PlacingEntity.Selectable.IsValid()) {
                var position = PlacingEntity.Position;
                var tile = TileWorldUtils.FindFreeSpaceToFit(World, position.Tile, new Vector2(position.TileWidth, position.TileHeight));
                if (tile.x >= 0 && tile.y >= 0) {
                    PlacingEntity.Position.SetTopLeftPosition(tile.x, tile.y, 0f);
                }
            }
            if (PlacingEntity.Selectable.IsValid()) {
                // The placeholder is removed before the purchase, and its template and tile are
                // still read afterwards for TryBuy.
                PlacingEntity.RemoveImmediately();
                TryBuy(PlacingEntity.TemplateAsBuilding, PlacingEntity.Position.Tile);
                Sound.PostEvent("construction_start", null);
            }
            // Runs whether or not a purchase happened, clearing the session-list entries and
            // PlacingEntity.
            CancelPlacement();
        }
    }

    /// <summary>
    /// Purges the placeholder from every session list so commit and cancel no longer process it.
    /// </summary>
    public void CancelPlacement() {
        if (PlacingEntity != null) {
            originalPositions.Remove(PlacingEntity);
            MovingItems.Remove(PlacingEntity.Selectable);
            InvalidItems.Remove(PlacingEntity.Selectable);
            PlacingEntity.Remove();
            PlacingEntity = null;
        }
    }

    #endregion

    public void ToggleShowEditModeInfo() {
        // Toggles go through the setters so their change events fire.
        ShowEditModeInfo = !ShowEditModeInfo;
    }

    public void ToggleShowMithril() {
        ShowMithril = !ShowMithril;
    }

    /// <summary>
    /// The setter raises ShowEditModeInfoChanged only on a real change.
    /// </summary>
    public bool ShowEditModeInfo {
        get {
            return _showEditModeInfo;
        }
        set {
            if (_showEditModeInfo != value) {
                _showEditModeInfo = value;
                if (ShowEditModeInfoChanged != null) {
                    ShowEditModeInfoChanged(value);
                }
            }
        }
    }

    /// <summary>
    /// The setter raises ShowMithrilChanged only on a real change.
    /// </summary>
    public bool ShowMithril {
        get {
            return _showMithril;
        }
        set {
            if (_showMithril != value) {
                _showMithril = value;
                if (ShowMithrilChanged != null) {
                    ShowMithrilChanged(value);
                }
            }
        }
    }
}
