/*
 * Button for one titan spell. SetSpell stores the world, spell and index, then shows the mana cost
 * and icon. Refresh caches the attacker's mana and enables the button from it. TryDeploy checks
 * mana and the tile again, then hands the cast to the world's inputs.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Casts one of the titan's spells where it is dropped, when the attacker has the mana for it.
/// </summary>
public class DeploySpellButton : BattleDeployButton
{
    public float HigherTopHeight = 20f;
    public float LowerTopHeight = 20f;
    public float BottomHeight = 60f;
    public UISprite Icon;

    private TileWorld world;
    /// <summary>
    /// Set only by Refresh; CanStartDeploy compares it against the spell's cost.
    /// </summary>
    private int currentMana;

    public Spell Spell { get; private set; }

    public int Index { get; private set; }

    public void SetSpell(TileWorld world, Spell spell, int index)
    {
        this.world = world;
        Spell = spell;
        Index = index;
        SetText(spell.Template.mana.ToString(), 0);
        if (Icon != null && spell.Template.uiImage != null)
        {
            ResourceLoader.Instance.LoadInto(Icon, spell.Template.uiImage);
        }
        // With no attacker state the mana counts as 0, so the button starts disabled.
        Refresh(world.AttackerState != null ? world.AttackerState.Mana : 0);
    }

    /// <summary>Updates the button for the mana the attacker has.</summary>
    public void Refresh(int mana)
    {
        currentMana = mana;
        if (Button != null)
        {
            Button.Enabled = CanStartDeploy();
        }
    }

    public override bool CanStartDeploy()
    {
        // With 5 mana and a spell costing 6 this is false; at 6 it is true.
        return Spell != null && currentMana >= Spell.Template.mana;
    }

    public override void AddRadiusView(BattleSpellsBar spellsBar, List<DeployRadiusView> radiusViews)
    {
        DeployRadiusView view = DeployRadiusView.Create(Config.WorldConfig.deploySpellRadius, 1f);
        if (view != null)
        {
            radiusViews.Add(view);
        }
    }

    public override bool TryDeploy(TilePosition tile)
    {
        // Mana and tile range are checked again at drop time, so a drop off the grid returns false
        // without casting.
        if (world == null || Spell == null || !CanStartDeploy() || !world.Tiles.InRange(tile.x, tile.y))
        {
            return false;
        }
        // No mana is taken here; the cast goes to the world's inputs.
        world.Inputs.CastSpell(Spell, tile.x, tile.y);
        return true;
    }
}
