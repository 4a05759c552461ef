/*
 * Reads and writes a news story by key. Unlike the model items, every field is written each time,
 * so an empty imageUrl or a zero publishTime still goes to the output.
 */
using raksha;

namespace com.torvinex.wolf.newsconfig
{
    /// <summary>A news story: translation ids of its title and body, an optional image URL and the time it was published (Unix ms).</summary>
    public class NewsFeedStory : RakshaItem
    {
        /// <summary>
        /// Fields start as empty strings, so a story read without one of these keys keeps an empty
        /// string rather than null.
        /// </summary>
        public string id = string.Empty;
        public string title = string.Empty;
        public string body = string.Empty;
        public string imageUrl = string.Empty;
        /// <summary>
        /// Kept as an unsigned number, read with ReadUlong and written as ulong, so both sides must
        /// use that type for key 5.
        /// </summary>
        public ulong publishTime;

        public NewsFeedStory() { }
        public NewsFeedStory(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: title = _input.ReadString(); break;
                case 3: body = _input.ReadString(); break;
                case 4: imageUrl = _input.ReadString(); break;
                case 5: publishTime = _input.ReadUlong(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            _output.Write(2, title);
            _output.Write(3, body);
            _output.Write(4, imageUrl);
            _output.Write(5, publishTime);
        }
    }
}
