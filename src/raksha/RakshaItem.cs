using System;

namespace raksha
{
    /// <summary>
    /// A record that belongs to a root: the root links it to the databases that its *_id fields
    /// resolve through.
    /// </summary>
    public abstract class RakshaItem : ProtoItem
    {
        [JsonFx.Json.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public RakshaRoot Root;

        protected RakshaItem()
        {
        }

        protected RakshaItem(RakshaRoot root)
        {
            Root = root;
        }

        /// <summary>The database of type T reachable through this record's root, else null.</summary>
        public T GetDb<T>() where T : RakshaDatabase
        {
            return Root != null ? Root.GetDb<T>() : null;
        }

        internal override void ReadFields(ProtoInput input)
        {
            if (Root == null)
            {
                Root = input.Root;
            }
            base.ReadFields(input);
        }
    }
}
