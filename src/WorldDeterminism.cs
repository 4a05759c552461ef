/// <summary>
/// Lets the world step outside its deterministic random sequence: pausing snapshots the TileRandom
/// state, count and allowed flag, and resuming restores them. A repeated pause or resume does
/// nothing.
/// </summary>
public class WorldDeterminism : TileWorldComponent
{
	private int[] savedRandState;
	private int savedRandCount;
	private bool savedRandAllowed;

	public bool Paused { get; private set; }

	public void PauseAndSaveDeterminism()
	{
		if (!Paused)
		{
			Paused = true;
			TileRandom random = base.World.Random;
			savedRandState = random.State;
			savedRandCount = random.Count;
			savedRandAllowed = random.Allowed;
			// Random use is permitted until resume restores the saved flag.
			random.Allowed = true;
			TileLogger.Log(() => "PauseAndSaveDeterminism " + savedRandState[0]);
		}
	}

	public void ResumeDeterminism()
	{
		if (Paused)
		{
			TileLogger.Log(() => "ResumeDeterminism " + savedRandState[0]);
			Paused = false;
			TileRandom random = base.World.Random;
			random.State = savedRandState;
			random.SetDebugCount(savedRandCount);
			random.Allowed = savedRandAllowed;
		}
	}
}
