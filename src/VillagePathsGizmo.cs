/*
 * Empty component marked ExecuteInEditMode; it defines no members or behaviour.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.engine;
using UnityEngine;

[ExecuteInEditMode]
public class VillagePathsGizmo : MonoBehaviour {
}
