/// <summary>
/// Carries a command tag and target coordinates, both starting at zero.
/// </summary>
public class EntityCommandData
{
	public string Tag { get; private set; }

	public float x;
	public float y;

	public EntityCommandData( string tag )
	{
		this.x = this.y = 0;
		this.Tag = tag;
	}
}
