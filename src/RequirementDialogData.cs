/// <summary>Texts of a RequirementDialog.</summary>
public class RequirementDialogData
{
	public string Title;
	public string Desc;
	/// <summary>Text of the confirm button.</summary>
	public string CTA;
}
