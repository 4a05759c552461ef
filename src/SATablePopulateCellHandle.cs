using UnityEngine;

/// <summary>Makes (usually through SAPooledUITable.GetPooledInstance) the cell showing one data item.</summary>
public delegate GameObject SATablePopulateCellHandle<T>(SAPooledUITable table, T item, int cellIndex);
