/// <summary>A table cell that fills itself from one data item (see SAPooledUITable.Populate).</summary>
public interface SATablePopulatable<T>
{
	void Populate(T data);
}
