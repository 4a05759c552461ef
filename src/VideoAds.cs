using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

/// <summary>
/// Rewarded video ads: whether one may be offered (config switch, player setting, a chance per
/// moment and a count limit over a time window) and playing one. A watched ad is paid out by the
/// server as a video-ad reward notification, which comes back through RewardClaimed.
/// </summary>
public class VideoAds : ISessionManaged
{
    /// <summary>The moment an ad is offered at.</summary>
    public enum SourceTypes
    {
        Canvas,
        PreBattle,
        PostBattle,
        Preview
    }

    private readonly Session session;
    private readonly List<DateTime> watchTimes = new List<DateTime>();
    private Action<bool, RewardTO> pendingResult;
    private bool initialised;

    /// <summary>What the video chest may give, fetched once at start, for the chest dialog to show.</summary>
    public RewardTO CachedPossibleRewards { get; private set; }

    /// <summary>True from playing an ad until its result (reward or failure) is known.</summary>
    public bool IsAwaitingResult
    {
        get { return pendingResult != null; }
    }

    public bool IsBrandEngagementReady
    {
        get { return initialised && VideoAdNetwork.IsAdAvailable; }
    }

    public VideoAds(Session session)
    {
        this.session = session;
        CachedPossibleRewards = new RewardTO();
    }

    public static bool AreVideoAdsEnabled()
    {
        return Config.Shared != null && ConfigUtils.Resolve(Config.VideoConfig.enabled, false) && DeviceSettings.VideoAdsEnabled;
    }

    /// <summary>Starts the ad network and caches the video chest's possible rewards.</summary>
    public void Initialise()
    {
        if (initialised || !AreVideoAdsEnabled())
        {
            return;
        }
        initialised = true;
        VideoAdNetwork.Start(AppConfig.FYBER_APP_ID, AppConfig.FYBER_SECURITY_TOKEN);
        string chestId = Config.VideoConfig.chestId_id;
        if (!string.IsNullOrEmpty(chestId))
        {
            comms.GetPossibleRewardsCommand.CreateAndEnqueue(chestId, rewards =>
            {
                CachedPossibleRewards = new RewardTO { possibleRewards = rewards ?? new BaseReward[0] };
            });
        }
    }

    public bool CanWatchAd(SourceTypes source)
    {
        if (!initialised || IsAwaitingResult || !AreVideoAdsEnabled() || !VideoAdNetwork.IsAdAvailable)
        {
            return false;
        }
        VideoConfig cfg = Config.VideoConfig;
        PruneWatchTimes(cfg);
        if (cfg.videoCountLimit > 0 && watchTimes.Count >= cfg.videoCountLimit)
        {
            return false;
        }
        float chance;
        switch (source)
        {
            case SourceTypes.PreBattle: chance = cfg.videoPreBattleChance; break;
            case SourceTypes.PostBattle: chance = cfg.videoPostBattleChance; break;
            case SourceTypes.Canvas: chance = cfg.videoCanvasChance; break;
            default: return true;
        }
        return UnityEngine.Random.value < chance;
    }

    /// <summary>Plays an ad; onResult gets true and the reward once the server pays out, else false.</summary>
    public void PlayAd(SourceTypes source, Action<bool, RewardTO> onResult, string battleId = null, BattleType battleType = BattleType.BTUnknown)
    {
        if (IsAwaitingResult || !VideoAdNetwork.IsAdAvailable)
        {
            if (onResult != null)
            {
                onResult(false, null);
            }
            return;
        }
        pendingResult = onResult ?? ((ok, reward) => { });
        Analytics.TrackEvent(Analytics.Events.MOBILE_AD_START, "source", source.ToString());
        VideoAdNetwork.ShowAd(watched =>
        {
            Logger.InfoCh("videoads", "Ad finished", source, "watched", watched, "battle", battleId, battleType);
            if (watched)
            {
                watchTimes.Add(DateTime.UtcNow);
            }
            else
            {
                RewardClaimed(false, null);
            }
        });
    }

    /// <summary>The outcome of the last ad: the reward the server gave for it, or a failure.</summary>
    public void RewardClaimed(bool success, RewardTO reward)
    {
        Action<bool, RewardTO> result = pendingResult;
        pendingResult = null;
        if (result != null)
        {
            result(success, reward);
        }
    }

    private void PruneWatchTimes(VideoConfig cfg)
    {
        if (cfg.videoCountDurationMsecs > 0)
        {
            DateTime since = DateTime.UtcNow.AddMilliseconds(-(double)cfg.videoCountDurationMsecs);
            watchTimes.RemoveAll(t => t < since);
        }
    }

    public void Update()
    {
    }

    public void Dispose()
    {
        RewardClaimed(false, null);
    }
}
