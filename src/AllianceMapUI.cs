using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD of the alliance map: the player strip, the kingdom's flag and its button, the context menu
/// of the tapped project node, and which open role slots are shown at the zoomed-out level (only
/// the first open slot of each role, so the map stays readable).
/// </summary>
public class AllianceMapUI : BaseHudUi
{
	public static AllianceMapUI Current { get; private set; }

	[SerializeField] private PlayerHud playerHudPrefab;
	[SerializeField] private EmblemSymbol flag;

	private AllianceMap map;
	private BaseContextMenuOverlay contextMenu;

	private void Awake()
	{
		Current = this;
		if (playerHudPrefab)
		{
			PlayerHud hud = NGUITools.AddChild(gameObject, playerHudPrefab.gameObject).GetComponent<PlayerHud>();
			if (hud.ScreenAnchors != null)
			{
				screenAnchors.AddRange(hud.ScreenAnchors);
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		map = AllianceMap.Current;
		if (map != null)
		{
			map.NodeClicked += HandleNodeClicked;
		}
		RefreshFlag();
	}

	private void OnDestroy()
	{
		if (map != null)
		{
			map.NodeClicked -= HandleNodeClicked;
		}
		if (Current == this)
		{
			Current = null;
		}
	}

	/// <summary>Drains the non-battle queue once per frame while the alliance map HUD exists.</summary>
	protected void LateUpdate()
	{
		if (Session.Exists)
		{
			Session.Instance.Queues.PopNonBattleQueue();
		}
	}

	/// <summary>Back to the home village.</summary>
	public void HomeClicked()
	{
		Session.Instance.Scenes.GoToHomeWorld(null);
	}

	/// <summary>Opens the flag creator on the kingdom's flag; the flag shown follows what it sets.</summary>
	public void FlagClicked()
	{
		FlagCreatorDialog dialog = FlagCreatorDialog.ShowAlliance();
		if (dialog)
		{
			dialog.Closed += closed => RefreshFlag();
		}
	}

	private void RefreshFlag()
	{
		Alliance alliance = Session.Instance.MyAlliance;
		if (flag && alliance != null)
		{
			flag.Setup(alliance.Info.Flag);
		}
	}

	/// <summary>A tapped project node gets the project context menu; any other tap closes it.</summary>
	private void HandleNodeClicked(BaseMapNodeView node)
	{
		if (contextMenu)
		{
			contextMenu.Close();
			contextMenu = null;
		}
		var projectNode = node as AllianceMapProjectNodeView;
		if (projectNode == null || Config.UIConfig.allianceProjectContextMenu == null)
		{
			return;
		}
		GameObject prefab = ResourceLoader.Instance.Load(Config.UIConfig.allianceProjectContextMenu, true) as GameObject;
		AllianceProjectDefaultContextMenu menu = prefab != null ? prefab.GetComponent<AllianceProjectDefaultContextMenu>() : null;
		if (menu != null)
		{
			var projectMenu = MapView.CurrentMap.AddOverlayUiPrefab<AllianceProjectDefaultContextMenu>(menu);
			projectMenu.SetProject(projectNode.ProjectTemplate);
			projectMenu.Track(projectNode.transform, Vector3.zero);
			contextMenu = projectMenu;
		}
	}

	/// <summary>
	/// Whether the role slot of this overlay shows at the zoomed-out level: true for the first open
	/// slot of the role (in map order), false for the other slots of that role.
	/// </summary>
	public bool ShouldShowRoleAtTopLevel(string roleId, AllianceMapRoleNodeOverlayUI overlay)
	{
		foreach (AllianceMapRoleNodeOverlayUI other in FindObjectsOfType<AllianceMapRoleNodeOverlayUI>())
		{
			AllianceRolePortrait portrait = other.GetComponent<AllianceRolePortrait>();
			if (portrait != null && portrait.Role != null && portrait.Role.id == roleId && other.ShouldShowTopLevel())
			{
				return other == overlay;
			}
		}
		return false;
	}
}
