using UnityEngine;

/// <summary>
/// Abstract class for common world-dependent behaviour
/// </summary>
public abstract class WorldDependent : MonoBehaviour {
	public WorldView View {
		get {
			// The current world view is captured on first access and kept afterwards, even if
			// WorldView.Current changes later.
			if (_view == null) {
				_view = WorldView.Current;
			}
			return _view;
		}
	}
	
	public TileWorld World {
		get {
			// This is not cached, so it always reflects the current primary world.
			return TileWorld.Primary;
		}
	}
	
	private WorldView _view;
}
