// Stand-in for the PBSerializer protobuf library (PBSerializer): the game only names the namespace (a using line), so it is just marked.
namespace PBSerializer
{
    internal static class Namespace
    {
    }
}
