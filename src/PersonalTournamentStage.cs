/*
 * Holds a personal tournament's server state on top of ContestStageBase. PopulateFromTO copies the
 * TO's progress list and sorts it by points, highest first, and ranks are positions in that order.
 * When no contest template is set, Confg and ShowMainDialog fall back to a config search. That
 * search picks the first contest that is a personal tournament and whose display and enroll
 * requirements pass.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// The player's personal tournament: the contest configured with a PersonalTournamentConfig, with
/// the room's progress sorted by points. With no tournament running it stays as the base stage.
/// </summary>
public class PersonalTournamentStage : ContestStageBase
{
    public readonly List<PTProgressItemTO> Progresses = new List<PTProgressItemTO>();

    public PersonalTournamentConfig Confg
    {
        get
        {
            // Without a ContestTemplate this searches the config on every read; the result is null
            // when neither source gives a PersonalTournamentConfig.
            var template = ContestTemplate ?? FindAvailableContest();
            return template != null ? template.contestConfig as PersonalTournamentConfig : null;
        }
    }

    public override void PopulateFromTO(ContestTO to, ContestTemplate template)
    {
        base.PopulateFromTO(to, template);
        // Cleared first, so a null TO leaves an empty list rather than stale progress.
        Progresses.Clear();
        if (to != null)
        {
            Progresses.AddRange(to.tournamentProgress);
        }
        // Descending by points. List.Sort is not stable, so entries with equal points can come out
        // in any order.
        Progresses.Sort((a, b) => b.points.CompareTo(a.points));
    }

    public PTProgressItemTO FindPlayerProgress(string clide)
    {
        return Progresses.Find(p => p.clide == clide);
    }

    public bool IsWaitingActiveOrPost()
    {
        // True once the TO carries a non-empty id, whatever the stage subclass is.
        return To != null && !string.IsNullOrEmpty(To.id);
    }

    public static bool IsPersonalTournament(ContestTemplate template)
    {
        return template != null && template.contestConfig is PersonalTournamentConfig;
    }

    /// <summary>The first personal tournament the player may enter now.</summary>
    public ContestTemplate FindAvailableContest()
    {
        if (Config.Shared == null)
        {
            return null;
        }
        foreach (var template in Config.Shared.contests)
        {
            // A null requirement counts as met; both requirements must pass for the template to be
            // chosen.
            if (IsPersonalTournament(template)
                && (template.displayRequirements == null || Requirements.Eval(template.displayRequirements))
                && (template.enrollRequirements == null || Requirements.Eval(template.enrollRequirements)))
            {
                return template;
            }
        }
        return null;
    }

    public void PopulateAnalyticFields(Dictionary<string, string> fields)
    {
        fields["pv_contest"] = ContestTemplate != null ? ContestTemplate.id : string.Empty;
        fields["pv_contest_stage"] = StageTemplate != null ? StageTemplate.id : string.Empty;
        if (Session.HasProfile)
        {
            var mine = FindPlayerProgress(Session.Instance.Profile.Clide);
            // IndexOf gives -1 when the player isn't in the list, so the rank is then 0; the top
            // entry is rank 1.
            fields["pv_contest_rank"] = (Progresses.IndexOf(mine) + 1).ToString();
            fields["pv_contest_score"] = mine != null ? mine.points.ToString() : "0";
        }
    }

    /// <summary>Opens the tournament's main dialog from the template's prefab, a finished tournament's finished dialog from its config.</summary>
    public void ShowMainDialog(System.Action onClosed)
    {
        var template = ContestTemplate ?? FindAvailableContest();
        // Only a PersonalTournamentPost whose config has a finishedDialog uses it; every other
        // case uses the template's mainDialogPrefab.
        var dialog = this is PersonalTournamentPost && Confg != null && Confg.finishedDialog != null ? Confg.finishedDialog : (template != null ? template.mainDialogPrefab : null);
        if (dialog == null)
        {
            return;
        }
        var prefab = ResourceLoader.Instance.Load(dialog, false) as UnityEngine.GameObject;
        if (prefab != null)
        {
            RootUI.AddDialogPrefab(prefab);
        }
        if (onClosed != null)
        {
            // onClosed runs right after the prefab is handed to RootUI, and not at all when no
            // dialog is configured.
            onClosed();
        }
    }
}
