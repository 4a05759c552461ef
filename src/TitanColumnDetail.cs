using com.torvinex.wolf.config;

/// <summary>One column of a titan grid: up to two titans with the section's captions on either side.</summary>
public class TitanColumnDetail
{
	public TitanTemplate topTemplate;
	public TitanTemplate bottomTemplate;
	public string leftText;
	public string rightText;
}
