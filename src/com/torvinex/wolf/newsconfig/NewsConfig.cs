/*
 * Holds the news stories as a RakshaDatabase and looks them up by id. Its version string is read
 * and written under key 100, apart from the story keys.
 */
using System;
using raksha;

namespace com.torvinex.wolf.newsconfig
{
    /// <summary>The news config: the stories of the news feed.</summary>
    public class NewsConfig : RakshaDatabase
    {
        public string version = string.Empty;
        public NewsFeedStory[] stories = new NewsFeedStory[0];

        public NewsConfig() { }
        public NewsConfig(RakshaRoot root) : base(root) { }

        public override string GetVersion() { return version; }
        public override void SetVersion(string ver) { version = ver; }

        public NewsFeedStory GetStoryById(string id)
        {
            // A null id returns null at once. Otherwise the result is the first story whose id
            // matches exactly, or null if none does.
            return id == null ? null : Array.Find(stories, s => s.id == id);
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: stories = (NewsFeedStory[])_input.ReadObjects(typeof(NewsFeedStory)); break;
                case 100: version = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Unlike the model items, the stories array is written even when empty, as long as it
            // is not null.
            if (stories != null) _output.Write(1, stories);
            if (!string.IsNullOrEmpty(version)) _output.Write(100, version);
        }
    }
}
