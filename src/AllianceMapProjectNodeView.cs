using com.torvinex.wolf.config;

/// <summary>
/// Alliance map node standing for one alliance project; the main node is the project's chief
/// site and may be tied to an alliance role.
/// </summary>
public class AllianceMapProjectNodeView : AllianceMapNodeView
{
    public AllianceProjectTemplate ProjectTemplate;
    public AllianceRoleReference associatedRole;
    public bool MainNode = true;

    public bool isMain()
    {
        return MainNode;
    }
}
