using UnityEngine;

/// <summary>
/// A piece of the battle result screen that fills itself from the finished battle. On Start it
/// finds the battle director of the current world and calls Setup once.
/// </summary>
public abstract class BattleResultInfo : MonoBehaviour
{
	private bool isSetup;

	public abstract void Setup(BattleDirector director);

	protected virtual void Start()
	{
		if (isSetup || WorldView.Current == null || WorldView.Current.World == null)
		{
			return;
		}
		BattleDirector director = WorldView.Current.World.FindComponent<BattleDirector>();
		if (director != null)
		{
			isSetup = true;
			Setup(director);
		}
	}
}
