using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Alliance map node standing for one alliance project; the main node is the project's chief
/// site and may be tied to an alliance role. The scene names the project by id; the node takes
/// the config's record of that id and puts the map's node overlay over itself.
/// </summary>
public class AllianceMapProjectNodeView : AllianceMapNodeView
{
    [SerializeField] private string projectId = string.Empty;
    public AllianceProjectTemplate ProjectTemplate;
    public AllianceRoleReference associatedRole = new AllianceRoleReference();
    public bool MainNode = true;

    public bool isMain()
    {
        return MainNode;
    }

    protected override void Awake()
    {
        base.Awake();
        if (Config.Shared != null)
        {
            ProjectTemplate = Config.Shared.GetAllianceProjectById(projectId);
        }
    }

    private void Start()
    {
        if (MapView.CurrentMap != null)
        {
            MapView.CurrentMap.AddNodeOverlay(this);
        }
    }
}
