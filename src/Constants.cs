/// <summary>
/// Holds fixed engine, rendering, layer and asset-bundle settings, the ids used for a placeholder
/// war, and a lazily built list of every ELODLevel value.
/// </summary>
public static class Constants
{
	public const int BATTLE_ENGINE_VERSION = 12;

    /// <summary>
    /// Evaluates to 1/15, about 0.0667 per world step.
    /// </summary>
    public const float WORLD_DELTA_TIME = 15.0f / 225.0f;
    
    public const int MAX_TEXTURE_SIZE = 4096;

    public const string CLIENT_SALT = "CLIENT_SALT_PLACEHOLDER";
    
    public const int TROOP_DEPLOY_BOUND_BOUND = 2;

    public const int DEFAULT_LAYER = 0;
    public const int BACKGROUND_LAYER = 9;
    public const int FOREGROUND_LAYER = 10;
    
    public static readonly UnityEngine.Vector3 OFFSCREEN_LOCATION = new UnityEngine.Vector3(-9000,9000,-9000);
    public const int WorldBoundInvalidMoveTiles = 5;

    public const string RESOURCES_FALLBACK_SPRITE_PATH = @"fallbacks/defaultSprite";
    public const string RESOURCES_LOW_LOD_PREFIX = "_low";

    public const string ASSET_BUNDLE_CORE = "core";
    public const string ASSET_BUNDLE_EXTRA = "extra";

    public const string FAKE_WAR_RIVAL_ID = "warrival";
    public const string FAKE_WAR_FRIEND_PLAYER_CLIDE = "myfriend";
    public const string FAKE_WAR_RIVAL_PLAYER_CLIDE = "myenemy";
	public const ELODLevel DEFAULT_GENERAL_LOD = ELODLevel.ELODLevelAppearance;
	
	private static ELODLevel[] _lodLevels;
	public static ELODLevel[] LodLevels
	{
		get
		{
			// The array is built on first read and then cached, so later reads return the same
			// array instance. A caller that writes into it changes what every other caller sees.
			if (_lodLevels == null) {
				_lodLevels = (ELODLevel[])System.Enum.GetValues(typeof(ELODLevel));
			}
			return _lodLevels;
		}
	}
	
	public static bool LODSprites = false;
}
