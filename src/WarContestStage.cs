/*
 * Reads and updates the war state kept in To: nodes per alliance, each player's progress and
 * morale, and per-node progress records. Players are matched by clide, and node records by node id
 * together with clide. Starting an attack adds the player's record if it is missing, spends morale
 * and makes sure a node record exists. GetAllTitansUsedData then folds the records of the player,
 * or of its alliance, into a map of titans.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance war (or relic war) contest: the war nodes of each alliance and the players' progress.</summary>
public class WarContestStage : ContestStageBase
{
    /// <summary>One titan used in this war by the player's side, and whether the battle was won.</summary>
    public class UsedTitanData
    {
        public bool Won;
    }

    /// <summary>The war nodes of one alliance, in map order.</summary>
    public class AllianceProgress
    {
        public string allianceId;
        public WarNodeTO[] nodes = new WarNodeTO[0];
    }

    public AllianceProgress GetProgressOfAlliance(string allianceId)
    {
        var progress = new AllianceProgress { allianceId = allianceId };
        if (To != null)
        {
            // FindAll keeps array order, so nodes stay in the order To.nodes lists them. Without
            // To the result holds an empty array rather than null.
            progress.nodes = Array.FindAll(To.nodes, n => n.allianceId == allianceId);
        }
        return progress;
    }

    public WarPlayerProgressTO FindPlayerProgress(string clide)
    {
        return To != null ? Array.Find(To.players, p => p.clide == clide) : null;
    }

    public int GetPlayerMorale(PlayerProfile profile)
    {
        var progress = FindPlayerProgress(profile.Clide);
        if (progress != null)
        {
            return progress.morale;
        }
        // With no progress record yet, morale falls back to the contest config's initial morale.
        // It is 0 when the config is missing or is not an AllianceWarConfig.
        var config = ContestTemplate != null ? ContestTemplate.contestConfig as AllianceWarConfig : null;
        return config != null ? (int)config.initialMorale : 0;
    }

    public void UpdatePlayerProgress(WarPlayerProgressUpdateTO update)
    {
        if (To == null || update == null || update.progress == null)
        {
            return;
        }
        // An update replaces the player's record whole, or is appended when its clide is new.
        int index = Array.FindIndex(To.players, p => p.clide == update.progress.clide);
        if (index >= 0)
        {
            To.players[index] = update.progress;
        }
        else
        {
            ArrayUtils.AddToArray(ref To.players, update.progress);
        }
    }

    public WarNodeProgressTO GetPlayerWarNodeProgressAtNode(string nodeId, string clide, bool create)
    {
        if (To == null)
        {
            // Without To, create returns a detached record that is stored nowhere.
            return create ? new WarNodeProgressTO { nodeId = nodeId, clide = clide } : null;
        }
        var found = Array.Find(To.nodeProgress, p => p.nodeId == nodeId && p.clide == clide);
        if (found == null && create)
        {
            found = new WarNodeProgressTO { nodeId = nodeId, clide = clide };
            ArrayUtils.AddToArray(ref To.nodeProgress, found);
        }
        return found;
    }

    /// <summary>An attack costs one morale point as it starts.</summary>
    public void OnPlayerStartAttackNode(PlayerProfile profile, string nodeId)
    {
        var progress = FindPlayerProgress(profile.Clide);
        if (progress == null && To != null)
        {
            // A first attack seeds the record with the starting morale before the decrement below,
            // so an initial 5 becomes 4. Without To nothing is stored and no morale is spent.
            progress = new WarPlayerProgressTO { clide = profile.Clide, name = profile.Name, morale = GetPlayerMorale(profile), allianceId = profile.Alliance != null ? profile.Alliance.Id : null };
            ArrayUtils.AddToArray(ref To.players, progress);
        }
        // Morale stops at 0. An attack at zero still goes ahead and still creates the node record.
        if (progress != null && progress.morale > 0)
        {
            progress.morale--;
        }
        GetPlayerWarNodeProgressAtNode(nodeId, profile.Clide, true);
    }

    /// <summary>Titans used by the player's alliance (or the player alone, without one) in this war, with their last result.</summary>
    public Dictionary<string, UsedTitanData> GetAllTitansUsedData(string clide, Alliance alliance)
    {
        var result = new Dictionary<string, UsedTitanData>();
        if (To == null)
        {
            return result;
        }
        foreach (var progress in To.nodeProgress)
        {
            // A record counts when it is the player's own or, when an alliance is given, when its
            // player's stored allianceId matches. Records of other players with no progress entry
            // are skipped.
            bool ours = progress.clide == clide;
            if (!ours && alliance != null)
            {
                var player = FindPlayerProgress(progress.clide);
                ours = player != null && player.allianceId == alliance.Id;
            }
            if (!ours || progress.usedTitanIds == null)
            {
                continue;
            }
            foreach (var titanId in progress.usedTitanIds)
            {
                UsedTitanData data;
                if (!result.TryGetValue(titanId, out data))
                {
                    result[titanId] = data = new UsedTitanData();
                }
                // Won is or-ed across records, so a titan that lost at one node and won at another
                // ends up true.
                data.Won |= progress.state == WarNodeState.Won;
            }
        }
        return result;
    }

    public List<string> GetAllTitansUsed(string clide, Alliance alliance)
    {
        // Only the keys are returned, in the dictionary's enumeration order.
        return new List<string>(GetAllTitansUsedData(clide, alliance).Keys);
    }
}
