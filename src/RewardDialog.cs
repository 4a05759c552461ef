using UnityEngine;

public class RewardDialog : BaseDialog
{
}
