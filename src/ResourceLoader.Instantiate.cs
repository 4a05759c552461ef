/// <summary>Typed instantiation, so a copied prefab or asset keeps its type.</summary>
public sealed partial class ResourceLoader
{
    public static T Instantiate<T>(T original) where T : UnityEngine.Object
    {
        return UnityEngine.Object.Instantiate(original);
    }
}
