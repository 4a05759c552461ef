using raksha;

namespace Raksha.Extensions
{
    /// <summary>Helpers on raksha records.</summary>
    public static class RakshaItemExtensions
    {
        /// <summary>A separate copy of the record, made by writing and reading it back under the same root.</summary>
        public static T DeepCopy<T>(this T item) where T : RakshaItem, new()
        {
            return item == null ? null : ProtoInput.FromBytes<T>(item.ToBytes(), item.Root);
        }
    }
}
