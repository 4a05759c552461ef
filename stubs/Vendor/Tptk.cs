// Stand-in for the tptk animation library (tptk.animation): the game only names the namespace (a using line), so it is just marked.
namespace tptk.animation
{
    internal static class Namespace
    {
    }
}
