using UnityEngine;

/// <summary>Makes the cell of one row of a table section.</summary>
public delegate GameObject SATablePopulateSectionRowHandle<T>(SAPooledUITable table, T item, int sectionIndex, int rowIndex);
