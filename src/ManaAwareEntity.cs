using System.Collections.Generic;

/// <summary>
/// Something that can take a share of the mana given off when an enemy building falls.
/// </summary>
public interface ManaAwareEntity
{
    bool CanAbsorbMana(TileEntity giver, int mana);

    void AbsorbMana(TileEntity giver, int totalManaAmount, List<ManaAwareEntity> shares);
}
