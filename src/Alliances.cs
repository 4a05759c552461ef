using System.Collections.Generic;
using com.torvinex.wolf.model;

/// <summary>The alliances this session has seen, one object per id.</summary>
public class Alliances
{
    private readonly Dictionary<string, Alliance> byId = new Dictionary<string, Alliance>();

    public Alliance Find(string id)
    {
        Alliance a;
        return id != null && byId.TryGetValue(id, out a) ? a : null;
    }

    public Alliance GetOrCreate(string id, string name)
    {
        var alliance = Find(id);
        if (alliance == null)
        {
            byId[id] = alliance = new Alliance(id);
            alliance.Info.Name = name;
        }
        return alliance;
    }

    /// <summary>The alliance of to, updated from it when new or when overwrite is set; null for none.</summary>
    public Alliance PopulateFromTO(AllianceTO to, bool overwrite)
    {
        if (to == null || string.IsNullOrEmpty(to.id)) return null;
        bool known = Find(to.id) != null;
        var alliance = GetOrCreate(to.id, to.name);
        if (!known || overwrite) alliance.PopulateFromTO(to);
        return alliance;
    }
}
