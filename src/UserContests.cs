/*
 * Keeps one stage object per contest type plus a single personal tournament stage, rebuilt from
 * the server's contest records. Each update picks a stage class from the stage phase, replaces the
 * stored stage and raises StageChanged with the template's type. Saving writes every stored
 * stage's record, plus the tournament's record if it has one. Before a poll, expired phase-2
 * stages are removed. After a PvP battle, the local player's remaining tournament fights go down
 * by one.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// Player component holding the contests the player takes part in (wars, relic wars, personal
/// tournament), rebuilt from the server's ContestTOs and raising StageChanged when a stage moves.
/// </summary>
public class UserContests : PlayerComponent
{
    /// <summary>
    /// Keyed by contest type, so a new state for a type replaces the earlier stage.
    /// </summary>
    private readonly Dictionary<ContestType, ContestStageBase> byType = new Dictionary<ContestType, ContestStageBase>();
    /// <summary>
    /// The personal tournament is kept apart from byType, so Get(ContestType) never returns it.
    /// </summary>
    private PersonalTournamentStage personalTournament = new PersonalTournamentStage();

    public event Action<ContestType> StageChanged;

    /// <summary>Never null: without a running tournament it is an empty base stage.</summary>
    public PersonalTournamentStage PersonalTournament
    {
        get { return personalTournament; }
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        // A missing or empty contests array leaves the current stages as they are instead of
        // clearing them.
        if (to.contests != null && to.contests.Length > 0)
        {
            PopulateFromTOs(to.contests);
        }
    }

    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);
        var list = new List<ContestTO>();
        foreach (var stage in byType.Values)
        {
            list.Add(stage.To);
        }
        // A tournament stage without a record is not written.
        if (personalTournament.To != null)
        {
            list.Add(personalTournament.To);
        }
        to.contests = list.ToArray();
    }

    public void PopulateFromTOs(ContestTO[] contests)
    {
        // Starts over so that contests absent from the new list do not remain.
        byType.Clear();
        personalTournament = new PersonalTournamentStage();
        if (contests != null)
        {
            foreach (var contest in contests)
            {
                UpdateState(contest, ContestStateUpdatePeriod.AtSync);
            }
        }
    }

    public ContestStageBase Get(ContestType type)
    {
        ContestStageBase stage;
        return byType.TryGetValue(type, out stage) ? stage : null;
    }

    /// <summary>
    /// Checks the tournament first, then the stored stages, and returns the first id match.
    /// </summary>
    public ContestStageBase Get(string contestId)
    {
        if (string.IsNullOrEmpty(contestId))
        {
            return null;
        }
        if (personalTournament.Id == contestId)
        {
            return personalTournament;
        }
        foreach (var stage in byType.Values)
        {
            if (stage.Id == contestId)
            {
                return stage;
            }
        }
        return null;
    }

    public WarContestStage GetWarStage(ContestType type)
    {
        return Get(type) as WarContestStage;
    }

    /// <summary>Applies a contest's new state, choosing the stage class from the stage's phase.</summary>
    public void UpdateState(ContestTO to, ContestStateUpdatePeriod period)
    {
        if (to == null)
        {
            return;
        }
        var template = Config.Shared.GetContestById(to.contestTemplateId);
        if (template == null)
        {
            Logger.WarnCh(LogChannels.Contests, "Unknown contest template " + to.contestTemplateId);
            return;
        }
        int phase = ContestStageBase.GetStagePhase(template, to.stageId);
        ContestStageBase stage;
        if (PersonalTournamentStage.IsPersonalTournament(template))
        {
            // Phase 1 gives the in-progress class and phase 2 the post class; any other phase, for
            // example 0 or 3, gives the plain base stage.
            personalTournament = phase == 1 ? new PersonalTournamentInProgress() : (phase == 2 ? new PersonalTournamentPost() : new PersonalTournamentStage());
            stage = personalTournament;
        }
        else
        {
            stage = phase == 1 ? new WarStageInProgress() : new WarContestStage();
            // Every non-tournament template is stored under its type, so two contests sharing a
            // type keep only the one updated last.
            byType[template.type] = stage;
        }
        stage.PopulateFromTO(to, template);
        Logger.InfoCh(LogChannels.Contests, "Contest " + to.id + " (" + template.id + ") at stage " + to.stageId + " " + period);
        // Also raised for tournament updates, with the tournament template's type.
        if (StageChanged != null)
        {
            StageChanged(template.type);
        }
    }

    public void ClearContest(ContestType type)
    {
        // The event fires only when a stage was actually removed.
        if (byType.Remove(type) && StageChanged != null)
        {
            StageChanged(type);
        }
    }

    /// <summary>Drops stages whose time has run out before the poll brings their next state.</summary>
    public void OnPrePollNotification()
    {
        // Iterates over a copy of the keys because ClearContest removes entries during the loop.
        foreach (var type in new List<ContestType>(byType.Keys))
        {
            var stage = byType[type];
            // A stage is removed only if it has a record with a set end time, that time has
            // passed, and its stage id maps to phase 2.
            if (stage.To != null && stage.To.stageEndTime > 0 && stage.GetTimeToExpire() <= TimeSpan.Zero && ContestStageBase.GetStagePhase(stage.ContestTemplate, stage.To.stageId) == 2)
            {
                ClearContest(type);
            }
        }
    }

    /// <summary>A finished tournament battle uses up one of the player's scoring fights.</summary>
    public void OnBattleFinished(TileWorld world)
    {
        if (personalTournament is PersonalTournamentInProgress && world.Setup.GetBattleType() == BattleType.BTPvP)
        {
            // Looks up the progress entry for Profile.Clide; fightsRemaining is never taken below
            // zero here.
            var mine = personalTournament.FindPlayerProgress(Profile.Clide);
            if (mine != null && mine.fightsRemaining > 0)
            {
                mine.fightsRemaining--;
            }
        }
    }
}
