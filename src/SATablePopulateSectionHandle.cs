using UnityEngine;

/// <summary>Makes the header cell of a table section.</summary>
public delegate GameObject SATablePopulateSectionHandle(SAPooledUITable table, int sectionIndex);
