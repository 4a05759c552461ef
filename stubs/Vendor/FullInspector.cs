// Stand-in for the Full Inspector serialization/inspector plugin (FullInspector): the game only names the namespace (a using line), so it is just marked.
namespace FullInspector
{
    internal static class Namespace
    {
    }
}
