/*
 * Config handle for GameConfig, named "gameconfig", whose cache counts as expired when App reports
 * a changed app version. After each Set outside a headless session, it replaces the loaded asset
 * and asset bundle lists with those from the baked config.
 */
using System.Reflection;
using com.torvinex.wolf.config;
using raksha;

public class GameConfigHandle : ConfigHandle<GameConfig>
{
    public GameConfigHandle(RakshaRoot root) : base(root) {
    }

    public override string Name {
        get {
            return "gameconfig";
        }
    }

    protected override bool IsCacheExpired() {
        return App.Instance.DidAppVersionChange();
    }

    public override void Set(GameConfig config) {
        base.Set(config);

        if (!Session.IsHeadless) {
            
            GameConfig data = BakedConfig;
            if (_data != null && data != null) {
                // Special case: Always use the baked asset bundle/unity asset metadata to ensure consistent
                // hash ids.
                _data.unityAssets = data.unityAssets;
                _data.unityAssetBundles = data.unityAssetBundles;
            
                // Reset private data structures
                ClearPrivateField("unityAssetsById", _data);
                ClearPrivateField("unityAssetBundlesById", _data);
            }
        }
    }

    private void ClearPrivateField(string fieldName, object instance) {
        FieldInfo f = instance.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
        f.SetValue(instance, null);
    }
}
