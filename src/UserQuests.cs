/*
 * Tracks collected quests and claimed titan trial thresholds, which the player record stores as
 * parallel arrays. It also works out each configured quest's visibility and progress when asked.
 * Spotting newly collectable quests needs a pair of calls. PreStateChange snapshots the
 * collectable ids, and the next Update compares a fresh list against that snapshot. It raises
 * QuestCollectable for each new id, then drops the snapshot.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// Player component for quests and titan trials: the quests collected, the trial thresholds
/// claimed, and the quests that became collectable since the last state change.
/// </summary>
public class UserQuests : PlayerComponent
{
    /// <summary>
    /// Searched linearly by id; AddCompletedQuest keeps ids unique.
    /// </summary>
    private readonly List<CompletedQuestTO> completed = new List<CompletedQuestTO>();
    private readonly Dictionary<string, float> trialThresholds = new Dictionary<string, float>();
    private HashSet<string> collectableBeforeChange;

    /// <summary>Raised from Update for each quest that became collectable after a state change.</summary>
    public event Action<QuestStatus> QuestCollectable;

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        completed.Clear();
        if (to.completedQuests != null)
        {
            completed.AddRange(to.completedQuests);
        }
        trialThresholds.Clear();
        // Pairs ids and thresholds by index and stops at the shorter array; a repeated id keeps
        // its last value.
        for (int i = 0; to.titanTrialIds != null && to.titanTrialThresholds != null && i < to.titanTrialIds.Length && i < to.titanTrialThresholds.Length; i++)
        {
            trialThresholds[to.titanTrialIds[i]] = to.titanTrialThresholds[i];
        }
    }

    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);
        to.completedQuests = completed.ToArray();
        // Keys and Values of an unchanged dictionary enumerate in matching order, so the two saved
        // arrays stay paired.
        to.titanTrialIds = new List<string>(trialThresholds.Keys).ToArray();
        to.titanTrialThresholds = new List<float>(trialThresholds.Values).ToArray();
    }

    public bool IsCompleted(string questId)
    {
        return completed.Exists(c => c.id == questId);
    }

    public void AddCompletedQuest(CompletedQuestTO quest)
    {
        if (!IsCompleted(quest.id))
        {
            completed.Add(quest);
        }
    }

    public QuestStatus GetQuestStatus(QuestTemplate template)
    {
        bool visible = !template.hidden
            && (template.showSwitch == null || Profile.Info.HasSwitch(template.showSwitch.id))
            && (template.showRequirement == null || Requirements.Eval(template.showRequirement));
        return new QuestStatus(template, visible, IsCompleted(template.id), GetProgress(template));
    }

    float GetProgress(QuestTemplate template)
    {
        var requirementQuest = template as RequirementQuest;
        if (requirementQuest != null)
        {
            // Progress is all or nothing here, and a null requirement counts as met.
            return requirementQuest.requirement == null || Requirements.Eval(requirementQuest.requirement) ? 1f : 0f;
        }
        var timed = template as TimedQuest;
        if (timed != null)
        {
            ulong now = (ulong)ServerTime.NowMs;
            // Outside the start and end window progress is 0; an endTime of 0 means the quest has
            // no end.
            if (now < timed.startTime || (timed.endTime > 0 && now > timed.endTime))
            {
                return 0f;
            }
            int value = ((UserProfile)Profile).Stats.GetStat(timed.statId);
            // With statValue 20, a stat of 5 gives 0.25 and a stat of 30 gives 1.5, since the
            // value is not capped. A statValue of 0 or less gives 1.
            return timed.statValue > 0 ? (float)value / timed.statValue : 1f;
        }
        return 0f;
    }

    /// <summary>The quests shown to the player, in sort order.</summary>
    public List<QuestStatus> GetVisibleQuests()
    {
        var list = new List<QuestStatus>();
        foreach (var template in Config.Shared.quests)
        {
            var status = GetQuestStatus(template);
            // Completed quests are left out even when visible.
            if (status.Visible && !status.Completed)
            {
                list.Add(status);
            }
        }
        // List.Sort is not stable, so quests with equal sortOrder can come out in any order.
        list.Sort((a, b) => a.Template.sortOrder.CompareTo(b.Template.sortOrder));
        return list;
    }

    HashSet<string> GetCollectableIds()
    {
        var ids = new HashSet<string>();
        foreach (var status in GetVisibleQuests())
        {
            if (status.CanCollect)
            {
                ids.Add(status.Template.id);
            }
        }
        return ids;
    }

    /// <summary>Remembers what was collectable before the state changes, so Update can tell what is new.</summary>
    public void PreStateChange()
    {
        // Only the first call before an Update takes a snapshot, so several changes in a row are
        // all compared against the state before the first one. Nothing is taken while the config
        // is not loaded.
        if (collectableBeforeChange == null && Config.Shared != null)
        {
            collectableBeforeChange = GetCollectableIds();
        }
    }

    public void Update()
    {
        if (collectableBeforeChange == null)
        {
            return;
        }
        var before = collectableBeforeChange;
        // Clearing the snapshot before the loop means each one is used once; without a new
        // PreStateChange, the next Update does nothing.
        collectableBeforeChange = null;
        foreach (var status in GetVisibleQuests())
        {
            if (status.CanCollect && !before.Contains(status.Template.id))
            {
                Logger.InfoCh("quests", "Quest ready to collect: " + status.Template.id);
                if (QuestCollectable != null)
                {
                    QuestCollectable(status);
                }
            }
        }
    }

    public float GetTitantTrialClaimedThreshold(string trialId)
    {
        float value;
        // A null id or an unknown trial reads as 0.
        return trialId != null && trialThresholds.TryGetValue(trialId, out value) ? value : 0f;
    }

    public void SetTitanTrialClaimedThreshold(string trialId, float threshold)
    {
        trialThresholds[trialId] = threshold;
    }

    /// <summary>Trials with a reward threshold reached but not yet claimed.</summary>
    public int GetNumClaimableTitanTrials()
    {
        int count = 0;
        foreach (var trial in Config.Shared.titanTrials)
        {
            // Counts the trials that give a non-null claimable reward for this profile; Profile
            // must be a UserProfile for the cast.
            if (trial.GetClaimableReward((UserProfile)Profile) != null)
            {
                count++;
            }
        }
        return count;
    }
}
