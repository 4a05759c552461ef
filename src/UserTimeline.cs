using System;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// The player's place on one purchase timeline: the current step and where in it the player is
/// (countdown before, in progress, cooldown after). Step timings are in seconds from the step start.
/// </summary>
public class UserTimeline
{
    public readonly InAppPurchaseTimeline Template;
    public readonly TimelineStatusTO Status;

    public UserTimeline(InAppPurchaseTimeline template, TimelineStatusTO status)
    {
        Template = template;
        Status = status;
    }

    public InAppPurchaseTimelineStep StepTemplate
    {
        get { return Template.steps != null ? Array.Find(Template.steps, s => s != null && s.id == Status.timelineStepId) : null; }
    }

    public int StepIndex
    {
        get { return Template.steps != null ? Array.FindIndex(Template.steps, s => s != null && s.id == Status.timelineStepId) : -1; }
    }

    /// <summary>The bundle offered by the current step, if it is a bundle step.</summary>
    public InAppPurchaseBundle Bundle
    {
        get { var step = StepTemplate as InAppPurchaseTimelineStepBundle; return step != null ? step.bundle : null; }
    }

    DateTime StepStart { get { return DateUtils.UnixTimeStampToDateTime(Status.stepStartTime); } }

    public TimelineStatusTO.Status StepStatus
    {
        get { return GetStatusAt(ServerTime.Instance.GetCurrentTime()); }
    }

    /// <summary>When the status next changes; null while it waits on no clock (open-ended or waiting on a requirement).</summary>
    public DateTime? NextEvent
    {
        get
        {
            var step = StepTemplate;
            if (step == null)
            {
                return null;
            }
            var now = ServerTime.Instance.GetCurrentTime();
            var start = StepStart;
            var inProgress = start.AddSeconds(step.countdownBefore);
            if (now < inProgress)
            {
                return inProgress;
            }
            if (step is InAppPurchaseTimelineStepWait || step.duration <= 0)
            {
                return null;
            }
            var cooldown = inProgress.AddSeconds(step.duration);
            if (now < cooldown)
            {
                return cooldown;
            }
            return cooldown.AddSeconds(step.cooldownAfter);
        }
    }

    public TimelineStatusTO.Status GetStatusAt(DateTime time)
    {
        var step = StepTemplate;
        if (step == null)
        {
            return TimelineStatusTO.Status.Unknown;
        }
        var inProgress = StepStart.AddSeconds(step.countdownBefore);
        if (time < inProgress)
        {
            return TimelineStatusTO.Status.Countdown;
        }
        if (step is InAppPurchaseTimelineStepWait)
        {
            var wait = (InAppPurchaseTimelineStepWait)step;
            return wait.waitUntil == null || Requirements.Eval(wait.waitUntil) ? TimelineStatusTO.Status.Unknown : TimelineStatusTO.Status.InProgress;
        }
        if (step.duration <= 0 || time < inProgress.AddSeconds(step.duration))
        {
            return TimelineStatusTO.Status.InProgress;
        }
        if (time < inProgress.AddSeconds(step.duration + step.cooldownAfter))
        {
            return TimelineStatusTO.Status.Cooldown;
        }
        return TimelineStatusTO.Status.Unknown;
    }

    /// <summary>True when the current step has run its course (Unknown past its start means finished).</summary>
    public bool StepFinished
    {
        get { return StepTemplate == null || StepStatus == TimelineStatusTO.Status.Unknown; }
    }

    /// <summary>Moves to the next step starting at the given time; false when the timeline has ended.</summary>
    public bool Advance(DateTime startTime)
    {
        var steps = Template.steps ?? new InAppPurchaseTimelineStep[0];
        int next = StepIndex + 1;
        if (next >= steps.Length)
        {
            if (!Template.repeatable || steps.Length == 0)
            {
                return false;
            }
            next = 0;
        }
        Status.timelineStepId = steps[next].id;
        Status.stepStartTime = DateUtils.DateTimeToUnixMSTimestamp(startTime);
        return true;
    }
}
