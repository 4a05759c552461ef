/// <summary>Which click sound a WolfButton plays.</summary>
public enum WolfButtonSound
{
	Normal,
	None,
	Confirm,
	Cancel,
	Battle,
}
