using JsonFx.Json;

namespace raksha
{
    /// <summary>JSON form of raksha records (their public fields, without the root or [JsonIgnore] lookups).</summary>
    public static class RakshaJson
    {
        public static string Serialize(RakshaItem item)
        {
            return JsonWriter.Serialize(item);
        }
    }
}
