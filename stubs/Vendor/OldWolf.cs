// Stand-in for the OldWolf library (OldWolf): the game only names the namespace (a using line), so it is just marked.
namespace OldWolf
{
    internal static class Namespace
    {
    }
}
