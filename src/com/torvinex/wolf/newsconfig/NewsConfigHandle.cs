/*
 * Specializes ConfigHandle for NewsConfig, with Name as the only override.
 */
using raksha;


namespace com.torvinex.wolf.newsconfig
{
    /// <summary>The news config, cached as "newsconfig".</summary>
    public class NewsConfigHandle : ConfigHandle<NewsConfig>
    {
        public NewsConfigHandle(RakshaRoot root) : base(root)
        {
        }

        public override string Name
        {
            get { return "newsconfig"; }
        }
    }
}
