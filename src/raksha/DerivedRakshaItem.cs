namespace raksha
{
    /// <summary>
    /// Marks a record that extends another: its own fields are nested under one key of the base
    /// record, and the base's ReadAndCreate picks the class from that key.
    /// </summary>
    public interface DerivedRakshaItem
    {
    }
}
