using System;

/// <summary>Marks a serialized field that a prefab may leave unset; code checks it before use.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class OptionalAttribute : Attribute
{
}
