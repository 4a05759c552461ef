/// <summary>Kind of loading screen a transition shows.</summary>
public enum TransitionType
{
	Default,
	QuickLoad,
	Wolf,
	Battle,
	AssetBundle,
}
