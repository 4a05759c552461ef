/// <summary>Kind of node on the alliance map; its name keys the node's highlight.</summary>
public enum AllianceMapNodeType
{
    Project = 0,
    Role,
    Portal
}
