using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for world text overlays (buff texts and the like): keeps a pool of floating texts and a grid
/// of occupied slots so texts over nearby entities do not overlap. Setup runs once the world is
/// known, Cleanup when the overlay goes away.
/// </summary>
public class TextOverlayBase : MonoBehaviour
{
	/// <summary>Size of one text slot in view units.</summary>
	public float HashSize = 0.75f;
	/// <summary>How many slots up from the wanted one are tried before giving up.</summary>
	public int MaxStack = 4;

	protected TileWorld world;
	protected readonly Queue<FloatingCombatTextOverlay> pool = new Queue<FloatingCombatTextOverlay>();
	protected readonly HashSet<string> positionsMap = new HashSet<string>();
	protected int totalActive;

	private void Start()
	{
		world = TileWorld.Primary;
		if (world != null)
		{
			Setup();
		}
	}

	private void OnDestroy()
	{
		Cleanup();
	}

	protected virtual void Setup()
	{
	}

	protected virtual void Cleanup()
	{
		foreach (FloatingCombatTextOverlay overlay in pool)
		{
			if (overlay)
			{
				Destroy(overlay.gameObject);
			}
		}
		pool.Clear();
		positionsMap.Clear();
		totalActive = 0;
	}

	protected static string GetHash(float x, float z)
	{
		return Mathf.FloorToInt(x) + ":" + Mathf.FloorToInt(z);
	}

	/// <summary>The wanted position, or the first free slot above it, or null when all are taken.</summary>
	protected Vector3? GetFreePosition(Vector3 position)
	{
		for (int i = 0; i < MaxStack; i++)
		{
			Vector3 p = position + new Vector3(0f, 0f, HashSize * i);
			if (!positionsMap.Contains(GetHash(p.x / HashSize, p.z / HashSize)))
			{
				return p;
			}
		}
		return null;
	}

	/// <summary>A text finished floating: its slot is freed and it goes back to the pool.</summary>
	protected void OnOverlayEnded(FloatingCombatTextOverlay overlay)
	{
		positionsMap.Remove(overlay.PositionHash);
		totalActive--;
		overlay.gameObject.SetActive(false);
		pool.Enqueue(overlay);
	}
}
