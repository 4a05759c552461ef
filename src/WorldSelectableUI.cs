using UnityEngine;

/// <summary>
/// Input layer for battle setup: tapping a building of the world selects it (showing its range and
/// info), tapping empty ground clears the selection. Closed once the battle starts.
/// </summary>
public class WorldSelectableUI : WorldDependent
{
	/// <summary>Furthest a finger may move, in pixels, for a press to count as a tap.</summary>
	public float TapDistance = 20f;

	private bool pressed;
	private Vector3 pressPosition;

	/// <summary>Adds the layer under the UI root, from its prefab when there is one.</summary>
	public static WorldSelectableUI Create()
	{
		GameObject prefab = RootUI.LoadUIPrefab<WorldSelectableUI>();
		if (prefab != null)
		{
			return RootUI.AddPrefab<WorldSelectableUI>(prefab);
		}
		GameObject go = RootUI.Instance.AddEmptyGameObject();
		go.name = "WorldSelectableUI";
		go.AddComponent<UIPanel>();
		return go.AddComponent<WorldSelectableUI>();
	}

	private void Update()
	{
		if (World == null || World.Editor == null || WorldView.Current == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			pressed = !RootUI.IsTouchBlockedByUI(false);
			pressPosition = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0) && pressed)
		{
			pressed = false;
			if (Input.touchCount <= 1 && Vector3.Distance(pressPosition, Input.mousePosition) < TapDistance)
			{
				Tap(Input.mousePosition);
			}
		}
	}

	private void Tap(Vector3 screenPoint)
	{
		Vector3 point = WorldView.Current.GetGroundPointFromScreen(screenPoint);
		TileContainer tile = World.Tiles.GetBounded(Mathf.FloorToInt(point.x), Mathf.FloorToInt(point.y));
		TileEntity entity = tile != null ? tile.BuildingEntity : null;
		if (entity != null && entity.Building != null && entity.Building.PlacementParent != null)
		{
			entity = entity.Building.PlacementParent.Entity;
		}
		if (entity != null && !World.Editor.IsSelected(entity))
		{
			World.Editor.Select(entity);
			Sound.PostPrefixed(entity.Template.soundKey, "_select");
		}
		else if (entity == null)
		{
			World.Editor.ClearSelection();
		}
	}

	/// <summary>Clears the selection and removes the layer.</summary>
	public void Close()
	{
		if (World != null && World.Editor != null)
		{
			World.Editor.ClearSelection();
		}
		Destroy(gameObject);
	}
}
