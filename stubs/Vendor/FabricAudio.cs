// Stand-in for the Fabric audio middleware (Fabric): plain replacement that plays nothing; components
// keep the sub-components and assets given to them.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class Component : MonoBehaviour
    {
        public readonly List<Component> Children = new List<Component>();

        public bool RemoveComponent(Component component) { return Children.Remove(component); }
    }

    public class FabricManager : Component
    {
        /// <summary>Loaded assets by path ("Root_Music_Loops").</summary>
        public readonly Dictionary<string, GameObject> Assets = new Dictionary<string, GameObject>();

        public void LoadAsset(GameObject asset, string path)
        {
            Assets[path] = asset;
        }
    }
}
