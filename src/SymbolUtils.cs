using UnityEngine;

/// <summary>Helpers shared by the symbol controls.</summary>
public static class SymbolUtils
{
	/// <summary>Forces every widget of the control to one draw depth.</summary>
	public static void SetOverrideDepth(GameObject go, int depth)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth = depth;
		}
	}
}
