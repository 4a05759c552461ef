using System;

/// <summary>
/// Marks a symbol field as internal wiring of the control, set up in the prefab and not meant for
/// game code.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SymbolInternalAttribute : Attribute
{
}
