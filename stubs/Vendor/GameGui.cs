// Stand-in for the com.sa.gamegui UI library (com.sa.gamegui): the game only names the namespace (a using line), so it is just marked.
namespace com.sa.gamegui
{
    internal static class Namespace
    {
    }
}
