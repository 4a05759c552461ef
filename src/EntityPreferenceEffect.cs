/// <summary>Makes the entity prefer targets with the effect's tags while it lasts.</summary>
public class EntityPreferenceEffect : EntityEffect
{
    public EntityPreferenceEffect(EffectTemplate template) : base(template)
    {
    }

    /// <summary>
    /// Only entities that navigate can take the effect, since it works through their navigation.
    /// </summary>
    public static bool CanApply(CastData castData)
    {
        return castData.Target != null && castData.Target.Navigation != null;
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        if (Navigation != null)
        {
            Navigation.OverridePreferences = EffectTemplate.preferenceEffect.preferences;
            // Refreshing right after the override lets the current target be chosen again under
            // the new preferences.
            Navigation.RefreshTarget();
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        if (Navigation != null)
        {
            // Removal sets the override back to null rather than to any earlier value.
            Navigation.OverridePreferences = null;
        }
    }
}
