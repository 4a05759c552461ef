/// <summary>
/// Alliance map node standing for an alliance role's seat; its overlay shows the member holding it.
/// </summary>
public class AllianceMapRoleNodeView : AllianceMapNodeView
{
    public AllianceRoleReference Role = new AllianceRoleReference();
}
