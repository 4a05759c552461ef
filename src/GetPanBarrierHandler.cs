using UnityEngine;

/// <summary>Gives the ground area the camera may pan within.</summary>
public delegate Rect GetPanBarrierHandler();
