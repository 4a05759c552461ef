/// <summary>Tooltip whose title and text are set from code.</summary>
public class CustomTextTooltipAnchor : TooltipAnchor
{
	public void Set(string title, string text)
	{
		SetTexts(title, text, null);
	}
}
