// Stand-in for Twitter Fabric Answers analytics (Fabric.Answers): the game only names the namespace.
namespace Fabric.Answers
{
    public static class Answers
    {
    }
}
