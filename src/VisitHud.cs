using UnityEngine;

/// <summary>HUD shown while visiting another player's village: name of the owner and a way home.</summary>
public class VisitHud : BaseHudUi
{
	public UILabel NameLabel;

	public static VisitHud Show()
	{
		VisitHud hud = RootUI.AddPrefab<VisitHud>(RootUI.LoadUIPrefab<VisitHud>());
		if (hud != null && hud.NameLabel != null && TileWorld.Primary != null && TileWorld.Primary.DefensiveOwner.PlayerInfo != null)
		{
			hud.NameLabel.text = TileWorld.Primary.DefensiveOwner.PlayerInfo.Name;
		}
		return hud;
	}

	public void HomeClicked()
	{
		Session.Instance.Scenes.GoToHomeWorld(null);
	}
}
