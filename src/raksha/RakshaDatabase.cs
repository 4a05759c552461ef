namespace raksha
{
    /// <summary>A top-level record that others resolve their ids through, with a version string.</summary>
    public abstract class RakshaDatabase : RakshaItem
    {
        protected RakshaDatabase()
        {
        }

        protected RakshaDatabase(RakshaRoot root) : base(root)
        {
        }

        public abstract string GetVersion();

        public abstract void SetVersion(string ver);
    }
}
