/*
 * Runs one battle in a tile world as a stage machine. Init moves it from none to NotStarted, or
 * straight on to Started. The first squad deployed or spell cast also starts it. Tick turns
 * Started into Playing, then finishes it on timeout, on full destruction or when the attacker has
 * nothing left. InitialEntitiesPopulated must run first, since it counts the defender's buildings
 * and hooks their removal; each one that dies then adds to the destruction count, the raided
 * resources and the attacker's mana. Finishing pauses the world, and the win is read from the
 * share of counted buildings destroyed.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// Runs a battle: stages from troop selection to the end, squad deployment and spell casting,
/// destruction and resources raided, and who won.
/// </summary>
public class BattleDirector : TileWorldComponent
{
    /// <summary>Stage names used by navigation code.</summary>
    public static class Phase
    {
        /// <summary>
        /// Alias for callers that name the pre-start stage as a phase.
        /// </summary>
        public const BattleDirectorStage Start = BattleDirectorStage.NotStarted;
    }

    public event Action<BattleDirectorStage> StageChanged;

    /// <summary>
    /// Filled only from raidable buildings that are destroyed, in HandleBuildingRemoved.
    /// </summary>
    public readonly StoredResources StolenResources = new StoredResources();
    /// <summary>
    /// Its stage is kept in step with Stage by SetStage.
    /// </summary>
    public readonly InBattleContext Context = new InBattleContext(Config.GameHandle.Root);

    private readonly float startDelay;
    private Dictionary<string, int[]> cachedPointsEventScores;
    private TileEntity spellCaster;
    /// <summary>
    /// Stays default until the Started stage, which GetBattleTimeStamp relies on.
    /// </summary>
    private DateTime startTime;

    /// <summary>
    /// While true, AuditInputRecorder reports no inputs to the server.
    /// </summary>
    public bool IsRestoring;
    /// <summary>
    /// Read by Init: when true the battle starts without waiting for the first deployment.
    /// </summary>
    public bool StartImmediately;
    public BattleSaveState SaveState;
    public object SaveResp;

    public BattleDirector(float startDelay)
    {
        this.startDelay = startDelay;
    }

    public BattleDirectorStage Stage { get; private set; } = BattleDirectorStage.none;

    public float TimeSinceStart { get; private set; }

    public int DestructionDone { get; private set; }

    public int DestructionAvaviable { get; private set; }

    public bool UserRetreated { get; private set; }

    public bool AttackerWon
    {
        // At least half of the counted buildings must be destroyed. With 7 counted, 4 destroyed
        // gives 8 >= 7 (a win) and 3 gives 6 (a loss). With none counted the attacker never wins.
        get { return DestructionAvaviable > 0 && DestructionDone * 2 >= DestructionAvaviable; }
    }

    public bool UserOnDefense
    {
        get { return Setup.UserPlayer == Setup.Defender; }
    }

    public bool UserWon
    {
        get { return UserOnDefense ? !AttackerWon : AttackerWon; }
    }

    public int GetDestructionDonePercent()
    {
        // Integer division rounds down: 2 of 3 buildings gives 66.
        return DestructionAvaviable > 0 ? DestructionDone * 100 / DestructionAvaviable : 0;
    }

    public long GetBattleTimeStamp()
    {
        // Before the battle has started, the server time of the current tick is used instead.
        return DateUtils.DateTimeToUnixMSTimestamp(startTime == default(DateTime) ? World.ServerTimeAtTick : startTime);
    }

    public void SetCachedPointsEventScores(Dictionary<string, int[]> scores)
    {
        cachedPointsEventScores = scores;
    }

    public Dictionary<string, int[]> GetCachedPointsEventScores()
    {
        // Returns a fresh empty dictionary, not stored, when nothing was cached, so callers never
        // get null.
        return cachedPointsEventScores ?? new Dictionary<string, int[]>();
    }

    public override void InitialEntitiesPopulated()
    {
        World.Entities.ForEachTargetableBuilding(building =>
        {
            // Only the defender's buildings that are neither walls nor tagged obstacle count
            // toward destruction, and only they are watched for removal.
            if (IsCounted(building.Entity))
            {
                DestructionAvaviable++;
                building.Entity.Removed += HandleBuildingRemoved;
            }
            return true;
        });
    }

    private bool IsCounted(TileEntity entity)
    {
        return entity.Owner == World.DefensiveOwner && !EntityConfigUtils.IsWall(entity.Template) && !EntityConfigUtils.HasTag(entity.Template, "obstacle");
    }

    /// <summary>Leaves the idle stage once the battle view is ready: troop selection starts.</summary>
    public void Init()
    {
        if (Stage == BattleDirectorStage.none)
        {
            SetStage(BattleDirectorStage.NotStarted);
            if (StartImmediately)
            {
                SetStage(BattleDirectorStage.Started);
            }
        }
    }

    private void SetStage(BattleDirectorStage stage)
    {
        // Setting the same stage again does nothing, so StageChanged fires only on real changes
        // and startTime is not reset.
        if (Stage == stage)
        {
            return;
        }
        Stage = stage;
        Context.inBattleStage = stage;
        if (stage == BattleDirectorStage.Started)
        {
            startTime = World.ServerTimeAtTick;
        }
        // The view's Init (troop selection, a replay's start) comes from outside the engine's ticks, as the player's work does.
        if (World.WithinEngine)
        {
            World.WorldSession.RecordLog("STAGE {0}", stage);
        }
        else
        {
            World.WorldSession.RecordInteractionLog("STAGE {0}", stage);
        }
        if (StageChanged != null)
        {
            StageChanged(stage);
        }
    }

    public override void Tick(float deltaTime)
    {
        if (Stage == BattleDirectorStage.Started)
        {
            // Started lasts one tick; the battle clock only runs in Playing.
            SetStage(BattleDirectorStage.Playing);
        }
        else if (Stage == BattleDirectorStage.Playing)
        {
            TimeSinceStart += deltaTime;
            // The time limit is the larger of startDelay and the setup's seconds. With no counted
            // buildings, the 0 >= 0 check ends the battle on its first Playing tick.
            if (TimeSinceStart >= Mathf.Max(startDelay, Setup.SecondsGiven) || DestructionDone >= DestructionAvaviable || IsAttackOver())
            {
                Finish();
            }
        }
    }

    /// <summary>The attacker has nothing left to fight with.</summary>
    private bool IsAttackOver()
    {
        WorldAttackerState attacker = World.AttackerState;
        if (attacker == null || attacker.SquadsLeftToSpend())
        {
            return false;
        }
        EntityOwner owner = Owners.GetOwner(WorldSetup.ATTACKER_IDX);
        // The hidden spell caster is untargetable, so it never keeps the battle going here.
        return !owner.Entities.Exists(e => e.Targetable && e.Template is TroopTemplate);
    }

    public void Retreat()
    {
        if (Stage != BattleDirectorStage.Finished)
        {
            // Set only when the user attacks; a defender who retreats still finishes the battle
            // but is not marked.
            UserRetreated = !UserOnDefense;
            Finish();
        }
    }

    private void Finish()
    {
        SetStage(BattleDirectorStage.Finished);
        World.Paused = true;
    }

    private void HandleBuildingRemoved(TileEntity building)
    {
        // Buildings removed without dying do not count.
        if (!building.Status.Dead)
        {
            return;
        }
        DestructionDone++;
        RaidableTO raidable = Setup.Raidable;
        if (raidable != null)
        {
            RaidableBuildingTO raided = Array.Find(raidable.buildings, b => b.buildingId == building.Uid);
            if (raided != null)
            {
                StolenResources.Add(raided.resource);
            }
        }
        int mana = building.TemplateAsBuilding.mana;
        foreach (EntityEffect effect in building.Effects.List)
        {
            // Each effect receives the mana left by the previous one, in list order, starting from
            // the template's value.
            mana = effect.GetManaProduced(mana);
        }
        if (mana != 0 && World.AttackerState != null)
        {
            World.AttackerState.GiveOffMana(building, mana);
        }
        World.WorldSession.RecordLog("DESTROYED {0}", building.Id);
    }

    /// <summary>Sends a squad's troops onto the field around the tile; the first one starts the battle.</summary>
    public void DeploySquad(int squadId, int x, int y)
    {
        WorldAttackerState attacker = World.AttackerState;
        Squad squad = attacker != null ? attacker.SquadsGiven.Find(s => s.Id == squadId) : null;
        if (squad == null || squad.State == Squad.SquadSpendState.Spent || Stage == BattleDirectorStage.Finished)
        {
            return;
        }
        if (Stage == BattleDirectorStage.NotStarted || Stage == BattleDirectorStage.none)
        {
            SetStage(BattleDirectorStage.Started);
        }
        // The squad is marked spent before its troops spawn, so a second deploy of the same squad
        // is ignored.
        squad.State = Squad.SquadSpendState.Spent;
        EntityOwner owner = Owners.GetOwner(WorldSetup.ATTACKER_IDX);
        List<TroopTemplate> troops = squad.GetTroops(attacker.GetSquadSizeBoostAmount());
        for (int i = 0; i < troops.Count; i++)
        {
            // Troops spiral out from the tile centre. The first sits on it, troop 1 at 2.4 rad and
            // radius 0.75, and troop 2 at 4.8 rad and radius 0.9; each step widens the radius by
            // 0.15.
            float angle = i * 2.4f;
            float radius = i == 0 ? 0f : 0.6f + 0.15f * i;
            TileEntity troop = World.Factory.Create(troops[i], owner);
            troop.Position.SetCenterPosition(new Vector3(x + 0.5f + Mathf.Cos(angle) * radius, y + 0.5f + Mathf.Sin(angle) * radius, 0f));
            // Each troop gets its own controller, and its spawn effects apply only after it is in
            // the world.
            EntitySquadController controller = new EntitySquadController(squad, Setup.TitanGiven);
            troop.AddComponent(controller);
            World.Entities.Add(troop);
            controller.ApplySpawnEffects();
            owner.OnTroopDeployed(controller, troop);
        }
        World.WorldSession.RecordLog("DEPLOY {0} x{1} at {2},{3}", squadId, troops.Count, x, y);
    }

    /// <summary>Casts a spell at a ground point when the attacker has the mana.</summary>
    public void CastSpell(Spell spell, Vector3 position)
    {
        // Without a caster the spell is refused before its mana is spent.
        WorldAttackerState attacker = World.AttackerState;
        TileEntity caster = attacker != null && Stage != BattleDirectorStage.Finished ? GetSpellCaster() : null;
        if (caster == null || !attacker.SpendSpell(spell))
        {
            return;
        }
        if (Stage == BattleDirectorStage.NotStarted)
        {
            SetStage(BattleDirectorStage.Started);
        }
        // The caster is moved to the target point before the cast data is built from it.
        caster.Position.SetCenterPosition(position);
        CastData castData = new CastData(caster, caster, position);
        castData.SourceSpell = spell;
        spell.Cast(castData);
    }

    /// <summary>An unseen, untargetable attacker entity that spells are cast from.</summary>
    private TileEntity GetSpellCaster()
    {
        // Made lazily, and made again whenever the previous caster was removed from the world.
        if (spellCaster == null || spellCaster.IsRemoved)
        {
            // Uses the titan's battle troop when given, else the most basic troop; with neither
            // there is no caster, so no spell is cast.
            TroopTemplate template = Setup.TitanGiven != null && Setup.TitanGiven.battleTroop != null ? Setup.TitanGiven.battleTroop : EntityConfigUtils.FindMostBasicTroop();
            if (template == null)
            {
                return null;
            }
            spellCaster = World.Factory.Create(template, Owners.GetOwner(WorldSetup.ATTACKER_IDX));
            spellCaster.ViewRepresentable = false;
            // Placed away from the field and hidden from view; being untargetable also keeps
            // IsAttackOver from counting it as a fighting troop.
            spellCaster.Position.SetCenterPosition(new Vector3(-100f, -100f, 0f));
            spellCaster.Status.ReleaseTargetable();
            World.Entities.Add(spellCaster);
        }
        return spellCaster;
    }
}
