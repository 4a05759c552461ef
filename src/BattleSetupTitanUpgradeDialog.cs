/*
 * A dialog with no behaviour beyond its base dialog.
 */
using UnityEngine;

public class BattleSetupTitanUpgradeDialog : BaseDialog
{
}
