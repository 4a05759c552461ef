using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Tints widgets with a player's alliance flag colours: Primary widgets take the background colour
/// and Secondary widgets the foreground colour. Players without an alliance keep the prefab colours.
/// </summary>
public class AutoFlagColour : MonoBehaviour
{
	public UIWidget[] Primary = new UIWidget[0];
	public UIWidget[] Secondary = new UIWidget[0];

	public void Setup(PlayerProfile profile)
	{
		Alliance alliance = profile != null ? profile.Alliance : null;
		Setup(alliance != null ? alliance.Info.Flag : null);
	}

	public void Setup(AllianceFlag flag)
	{
		if (flag == null)
		{
			return;
		}
		Tint(Primary, flag.background);
		Tint(Secondary, flag.foreground);
	}

	private static void Tint(UIWidget[] widgets, FlagColour colour)
	{
		if (colour == null || widgets == null)
		{
			return;
		}
		Color c = CmsConverter.ParseColor(colour.colour);
		foreach (UIWidget widget in widgets)
		{
			if (widget != null)
			{
				widget.color = c;
			}
		}
	}
}
