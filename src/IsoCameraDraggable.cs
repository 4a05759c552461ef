/// <summary>Asks whether the world camera may be dragged right now.</summary>
public delegate bool IsoCameraDraggable();
