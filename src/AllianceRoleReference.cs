/// <summary>
/// Names an alliance role by id, as set on a map node in the scene.
/// </summary>
[System.Serializable]
public class AllianceRoleReference
{
    public string id = string.Empty;
}
