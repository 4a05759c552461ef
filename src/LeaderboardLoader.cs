using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.torvinex.wolf.model;
using com.torvinex.wolf.config;
using Bounds = UnityEngine.Bounds;

/// <summary>
/// Base class to display a leaderboard inside an SAPooledUITable
/// </summary>
/// <typeparam name="ItemType"></typeparam>
public abstract class LeaderboardLoader<ItemType> : BaseLeaderboardLoader
{
    /// <summary>
    /// Number of rows to pull from the server each time.
    /// </summary>
    public int RequestCount = 30;
    /// <summary>
    /// Offset from the end of the list to pull more items.
    /// </summary>
    public int NextRequestOffset = 5;

    /// <summary>
    /// Prefab to populate the SAPooledUITable with.
    /// </summary>
    public LeaderboardItem Prefab;
    /// <summary>
    /// Sticky widget that stays at the top. We use this to display the user who requested the leaderboard
    /// </summary>
    public UIWidget StickyWidget;
    /// <summary>
    /// Table to populate.
    /// </summary>
    public SAPooledUITable Table;

    /// <summary>
    /// The current lise of items we have loaded.
    /// Cells are populated with items in this list.
    /// </summary>
    public readonly List<ItemType> list = new List<ItemType>();

    public string relicId = string.Empty;

    /// <summary>
    /// True on the first request
    /// </summary>
    protected bool loaded;

    /// <summary>
    /// True when we are actively requesting to get more items.
    /// </summary>
    protected bool requesting;

    /// <summary>
    /// True once we have reached the end of the leaderboard.
    /// </summary>
    protected bool reachedEnd;

    /// <summary>
    /// Callback when leaderboard item clicked.
    /// </summary>
    public Action<LeaderboardItem> OnItemClicked;

    /// <summary>
    /// Callback when leaderboard has been updated with new data.
    /// </summary>
    public Action OnLeaderboardUpdated = () => {};

    protected bool isStarted;

    private LeaderboardItem stickyLeaderboardItem;

    public abstract string trackingTag { get; }

    /// <summary>
    /// Call this to request the next batch of up to RequestCount ItemType.
    /// EG: comms.GetLeaderboardCommand
    /// </summary>
    /// <param name="offset">The current count of items you have.</param>
    protected abstract void SendNextRequest(int offset);

    /// <summary>
    /// Create the table cell for an item.
    /// </summary>
    protected abstract GameObject PopulateTableCell(SAPooledUITable table, ItemType data, int cellIndex);

    /// <summary>
    /// Falls back to a table on the same GameObject so the inspector field can be left empty.
    /// </summary>
    public void Awake()
    {
        if (Table == null)
            Table = GetComponent<SAPooledUITable>();
    }


    /// <summary>
    /// True after the first load is done.
    /// </summary>
    /// <returns></returns>
    public bool HasFirstLoad()
    {
        return loaded;
    }

    /// <summary>
    /// True if actively requesting to load more items.
    /// </summary>
    /// <returns></returns>
    public bool IsLoading()
    {
        return this.requesting == true;
    }

    /// <summary>
    /// Initial setup.
    /// </summary>
    public void Start()
    {
        // An inactive object skips the first populate here; OnEnable does it once isStarted is
        // set.
        if (gameObject.activeInHierarchy)
        {
            Populate();
        }

        isStarted = true;
    }

    public virtual void OnEnable()
    {
        // OnEnable runs before Start on first activation, so isStarted stops a double populate and
        // a duplicate view event.
        if (isStarted)
        {
            Populate();


            if (!String.IsNullOrEmpty(trackingTag))
            {
                Analytics.TrackEvent("app.view", new Dictionary<string, string>() { { "app_funnel_page", trackingTag } });    
            }
        }
    }

    /// <summary>
    /// Populate the table.
    /// </summary>
    public virtual void Populate()
    {
        Logger.InfoCh(LogChannels.Ui, "Leaderboard " + GetType() + ".Populate");
        Table.Populate<ItemType>(PopulateTableCell, list);

        // Only an empty list triggers a fetch; later pages are pulled as cells near the end are
        // populated.
        if (list.Count == 0)
        {
            RequestNext();
        }
    }

    /// <summary>
    /// Request the next batch of leaderboard items.
    /// </summary>
    protected void RequestNext()
    {
        // At most one request is in flight, and none once the end is reached, so the offset sent
        // always equals the rows held.
        if (!requesting && !reachedEnd)
        {
            requesting = true;
            SendNextRequest(list.Count);
        }
    }

    /// <summary>
    /// Called by SendNextRequest when we recieve the response.
    /// </summary>
    /// <param name="queue"></param>
    protected virtual void RecieveNextRequest(ItemType[] queue)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a late
        // response after the view closed is dropped.
        if (this == null)
        {
            // this is a destroyed leaderboard
            return;
        }

        // A response without a pending request means a duplicate or stray callback, which would
        // add rows twice.
        if (!requesting)
            throw new Exception("Not expecting to RecieveNextRequest.");

        TriggerLoaded();

        loaded = true;
        requesting = false;
        list.AddRange(queue);
        // The end test uses the batch size, not the total count: with RequestCount 30, a first
        // page of 30 then a second of 10 ends here, since the short page is the last one.
        if (queue.Length < RequestCount)
            reachedEnd = true;
    }

    /// <summary>
    /// Create the sticky item in the Sticky Widget container.
    /// </summary>
    /// <param name="disableCollider"></param>
    protected LeaderboardItem CreateSticky(bool disableCollider = true)
    {
        // Built once; later calls return the existing item until Clear destroys it.
        if (StickyWidget != null && stickyLeaderboardItem == null)
        {
            GameObject entry = NGUITools.AddChild(StickyWidget.gameObject, Prefab.gameObject);
            stickyLeaderboardItem = entry.GetComponent<LeaderboardItem>();

            if (disableCollider)
            {
                // Includes inactive children so a collider switched on later stays disabled too.
                foreach(Collider collider in stickyLeaderboardItem.GetComponentsInChildren<Collider>(true))
                {
                    collider.enabled = false;
                }
            }

            // Subscribed each time a sticky is created; Clear destroys the sticky but does not
            // unsubscribe.
            Table.ScrollView.onMomentumMove += OnScrollMove;

            Table.Refresh(false);
            // Places the sticky straight away instead of waiting for the next scroll or
            // LateUpdate.
            OnScrollMove();
        }

        return stickyLeaderboardItem;
    }

    /// <summary>
    /// Add ItemType onto the list.
    /// </summary>
    /// <param name="queue"></param>
    public override void AddItems(IList queue)
    {
        // Seeding while a page is in flight would shift the offset the pending response was
        // requested for.
        if (requesting)
        {
            Logger.ErrorCh(LogChannels.Ui, "Not seeding leaderboard items because we're already requesting");
        }
        else
        {
            if (queue is List<ItemType>)
            {
                list.AddRange((List<ItemType>)queue);
            }
            else
            {
                // Non-generic input is filtered by type; entries of any other type are silently
                // skipped.
                List<ItemType> items = new List<ItemType>();
                foreach (object blah in queue)
                {
                    if (blah is ItemType)
                    {
                        items.Add((ItemType)blah);
                    }
                }

                if (items.Count > 0)
                {
                    list.AddRange(items);
                }
            }
        }
    }

    /// <summary>
    /// Called by the cells when we reach towards the end of the list.
    /// </summary>
    /// <param name="cellIndex"></param>
    protected void OnPopulatedCellIndex(int cellIndex)
    {
        // With 30 rows and NextRequestOffset 5, showing cell 25 or later asks for the next page.
        if (cellIndex >= list.Count - NextRequestOffset)
        {
            RequestNext();
        }
    }

    /// <summary>
    /// CAlled when offline.
    /// </summary>
    protected void OnOffline()
    {
        TriggerFailed();
    }

    protected virtual void LateUpdate()
    {
        // Runs every frame as well as on momentum moves so the sticky follows drags and layout
        // changes.
        OnScrollMove();
    }

    /// <summary>
    /// When we scroll, we need to adjust the sticky widget accordingly.
    /// </summary>
    private void OnScrollMove()
    {
        if (stickyLeaderboardItem != null)
        {
            Vector2 sticklySize = StickyWidget.localSize;
            Bounds stickyBounds = NGUIMath.CalculateRelativeWidgetBounds(stickyLeaderboardItem.transform, false);

            // scroll hits indented position
            float indentedStickyPosition = -stickyBounds.size.y * 0.5f;

            // scroll hits top of sticky
            float topAlignedStickyPosition = -sticklySize.y + (stickyBounds.size.y * 0.5f);

            // where is our sticky item in the table
            int indexOfSticked = Table.GetCellIndexIncludingSections<ItemType>(stickyLeaderboardItem.GetPosition());

            // The item in the table just above the sticked item
            int indexOfAboveStuck = indexOfSticked - 1;
            GameObject aboveCell = Table.GetCell(indexOfAboveStuck);

            // there is a cell
            if (aboveCell != null)
            {
                // The sticky is snapped to the world position of the row above its own rank, then
                // clamped so it never leaves the container.
                stickyLeaderboardItem.transform.position = aboveCell.transform.position;

                Vector3 localPosition = stickyLeaderboardItem.transform.localPosition;
                float limitedScrollViewY = Mathf.Clamp(localPosition.y, topAlignedStickyPosition, indentedStickyPosition);
                localPosition.y = limitedScrollViewY;
                stickyLeaderboardItem.transform.localPosition = localPosition;
            }
            else
            {
                // there is no where the sticky belongs, so lock it to the top just above the item in the zero index of the scroll view.
                GameObject topCell = Table.GetVisibleCell<ItemType>(0);
                if (topCell != null)
                {
                    LeaderboardItem topCellLeaderboardItem = topCell.GetComponent<LeaderboardItem>();
                    // A top cell without a LeaderboardItem falls back to index 0 but is then not
                    // used for placement.
                    int indexOfTopCell = topCellLeaderboardItem == null ? 0 : Table.GetCellIndexIncludingSections<ItemType>(topCellLeaderboardItem.GetPosition());
                    if (topCellLeaderboardItem != null)
                    {
                        // When the user's rank is at or above the first visible row, the sticky
                        // sits at the indented spot, otherwise at the top-aligned spot.
                        if (indexOfSticked <= indexOfTopCell)
                        {
                            stickyLeaderboardItem.transform.localPosition = new Vector3(
                                topCellLeaderboardItem.transform.localPosition.x,
                                indentedStickyPosition,
                                0
                                );
                        }
                        else
                        {
                            stickyLeaderboardItem.transform.localPosition = new Vector3(
                                topCellLeaderboardItem.transform.localPosition.x,
                                topAlignedStickyPosition,
                                0
                                );
                        }
                    }
                }
            }
        }
    }

    protected virtual void Clear()
    {
        // Clearing during a request would let the pending response add rows to the emptied list.
        if (IsLoading())
        {
            return;
        }

        reachedEnd = false;
        loaded = false;

        if (stickyLeaderboardItem)
        {
            Destroy(stickyLeaderboardItem.gameObject);
        }

        list.Clear();
        // With offset 0 the next page is requested only once the last cell is populated.
        NextRequestOffset = 0; // just in case we are using the old table populate method
        // Repopulates the empty table, which starts a fresh request from offset 0.
        Populate();
    }
}
