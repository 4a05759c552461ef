using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// Player component running the purchase timelines of the config: a timeline starts once its
/// requirement passes and steps along as its clocks run out or its bundle is bought. Changes are
/// kept in the profile's timeline statuses and sent to the server.
/// </summary>
public class UserTimelines : PlayerComponent
{
    private readonly Dictionary<string, UserTimeline> timelines = new Dictionary<string, UserTimeline>();

    public event Action Updated;

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        timelines.Clear();
    }

    /// <summary>The timeline's current state, brought up to date; null when it has not started or is unknown.</summary>
    public UserTimeline GetTimelineById(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        Refresh();
        UserTimeline timeline;
        return timelines.TryGetValue(id, out timeline) ? timeline : null;
    }

    /// <summary>A purchase of the current step's bundle ends that step at once.</summary>
    public void BumpAlongBecauseOfPurchase(string sku)
    {
        Refresh();
        bool changed = false;
        foreach (var timeline in timelines.Values)
        {
            var bundle = timeline.Bundle;
            if (bundle != null && bundle.sku_id == sku && timeline.StepStatus == TimelineStatusTO.Status.InProgress)
            {
                if (!timeline.Advance(ServerTime.Instance.GetCurrentTime()))
                {
                    timeline.Status.timelineStepId = null;
                }
                changed = true;
            }
        }
        if (changed)
        {
            Commit();
        }
    }

    /// <summary>Starts timelines whose requirement now passes and steps along finished steps.</summary>
    void Refresh()
    {
        if (Profile == null || Config.Shared == null)
        {
            return;
        }
        var now = ServerTime.Instance.GetCurrentTime();
        bool changed = false;
        var statuses = profileExtraTo.timelineStatuses ?? new TimelineStatusTO[0];
        foreach (var template in Config.Shared.inAppPurchaseBundleTimelines)
        {
            if (template == null || template.steps == null || template.steps.Length == 0)
            {
                continue;
            }
            var status = Array.Find(statuses, s => s.timelineId == template.id);
            if (status == null)
            {
                if (template.requirement != null && !Requirements.Eval(template.requirement))
                {
                    continue;
                }
                status = new TimelineStatusTO { timelineId = template.id, timelineStepId = template.steps[0].id, stepStartTime = DateUtils.DateTimeToUnixMSTimestamp(now) };
                ArrayUtils.AddToArray(ref profileExtraTo.timelineStatuses, status);
                statuses = profileExtraTo.timelineStatuses;
                changed = true;
            }
            UserTimeline timeline;
            if (!timelines.TryGetValue(template.id, out timeline) || timeline.Status != status)
            {
                timeline = new UserTimeline(template, status);
                timelines[template.id] = timeline;
            }
            // Finished steps hand over to the next one, which starts when the last one ended.
            for (int guard = 0; guard < template.steps.Length && !string.IsNullOrEmpty(status.timelineStepId) && timeline.StepFinished; guard++)
            {
                var end = timeline.StepTemplate != null && timeline.NextEvent.HasValue ? timeline.NextEvent.Value : now;
                if (end > now)
                {
                    end = now;
                }
                if (!timeline.Advance(end))
                {
                    status.timelineStepId = null;
                }
                changed = true;
            }
        }
        if (changed)
        {
            Commit();
        }
    }

    void Commit()
    {
        comms.SetInAppPurchaseTimelinesCommand.CreateAndEnqueue(new List<TimelineStatusTO>(profileExtraTo.timelineStatuses));
        if (Updated != null)
        {
            Updated();
        }
    }
}
