// Stand-in for the Kampai utility library (Kampai.Util): the game only names the namespace (a using line), so it is just marked.
namespace Kampai.Util
{
    internal static class Namespace
    {
    }
}
