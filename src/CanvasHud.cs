using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD of the home village (canvas): shows the contexts of the selected building, spawns notification
/// toasts, runs the canvas and non-battle callback queues, and its buttons open the village's screens
/// (shop, inventory, titans, chat, world map, settings, kingdom).
/// </summary>
public class CanvasHud : BaseHudUi
{
	public ToastStacker Toaster;
	public GameObject DebugPanel;

	private readonly List<CanvasContextBase> contexts = new List<CanvasContextBase>();
	private WorldEditor editor;
	private com.torvinex.wolf.config.MyCanvasContext canvasContext;

	public static Object LoadPrefab()
	{
		return RootUI.LoadUIPrefab<CanvasHud>();
	}

	public static CanvasHud Show()
	{
		return RootUI.AddPrefab<CanvasHud>(LoadPrefab());
	}

	protected override void Start()
	{
		base.Start();
		contexts.AddRange(GetComponentsInChildren<CanvasContextBase>(true));
		if (TileWorld.Primary != null && TileWorld.Primary.Editor != null)
		{
			editor = TileWorld.Primary.Editor;
			editor.SelectionsChanged += HandleSelectionsChanged;
		}
		HandleSelectionsChanged();
		RefreshDebugHUD();
		// The home village is the client context its action groups are evaluated in, as the map HUDs push theirs.
		if (Session.Exists)
		{
			canvasContext = new com.torvinex.wolf.config.MyCanvasContext(Config.GameHandle.Root);
			Session.Instance.Context.PushContext(canvasContext);
		}
	}

	private void OnDestroy()
	{
		if (editor != null)
		{
			editor.SelectionsChanged -= HandleSelectionsChanged;
		}
		if (canvasContext != null && Session.Exists)
		{
			Session.Instance.Context.RemoveContext(canvasContext);
		}
	}

	private void Update()
	{
		if (Session.Exists)
		{
			Session.Instance.Queues.PopCanvasQueue(this);
		}
	}

	/// <summary>Drains the non-battle queue once per frame (chests, rewards, notifications), as the map HUDs do.</summary>
	protected void LateUpdate()
	{
		if (Session.Exists)
		{
			Session.Instance.Queues.PopNonBattleQueue();
		}
	}

	public void ShopClicked()
	{
		ShopDialog.Show();
	}

	public void InventoryClicked()
	{
		InventoryDialog.Show();
	}

	public void TitansClicked()
	{
		TitanCollectionDialog.Show(Session.Instance.Profile.Titans);
	}

	public void ChatClicked()
	{
		SideBar.Show();
	}

	public void MapClicked()
	{
		Session.Instance.Scenes.GoToWorldMap(com.torvinex.wolf.config.BattleType.BTUnknown);
	}

	public void SettingsClicked()
	{
		RootUI.ShowDialog<BaseDialog>(Config.UIConfig.settingsDialog);
	}

	/// <summary>The player's kingdom (its map), else joining one once alliances are unlocked (allianceButtonRequirement).</summary>
	public void AllianceClicked()
	{
		if (Session.Instance.MyAlliance == null && AllianceUtils.AreAlliancesUnlocked())
		{
			JoinAllianceDialog.Show();
		}
		else
		{
			Session.Instance.Scenes.GoToAllianceMap();
		}
	}

	/// <summary>Shows the contexts that apply to a single selected building, hides the rest.</summary>
	private void HandleSelectionsChanged()
	{
		TileEntity selected = editor != null && editor.Selections.Count == 1 ? editor.Selections[0].Entity : null;
		foreach (CanvasContextBase context in contexts)
		{
			bool show = context != null && context.AppliesTo(selected);
			if (context != null)
			{
				context.gameObject.SetActive(show);
				if (show)
				{
					context.Populate(selected);
				}
			}
		}
	}

	/// <summary>A new notification toast, or null when the HUD has no toaster.</summary>
	public Toast SpawnNotification()
	{
		return Toaster != null ? Toaster.Spawn() : null;
	}

	public void RefreshDebugHUD()
	{
		if (DebugPanel != null)
		{
			DebugPanel.SetActive(!DeviceSettings.HideDebugHUD && Debug.isDebugBuild);
		}
	}
}
