/*
 * Groups FeedbackItem records under an id, serialized as key 1 for the id and key 2 for the item
 * array. ReadKey skips any other key.
 */
using System.ComponentModel;
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    public class FeedbackGroup : RakshaItem
    {

        [DefaultValue("")]
        public string id = string.Empty;
        /// <summary>
        /// Starts as an empty array, not null, so Write emits key 2 even for a group with no items.
        /// </summary>
        public FeedbackItem[] feedbacks = new FeedbackItem[0];

        public FeedbackGroup()
        {}

        public FeedbackGroup(RakshaRoot root) : base (root)
        {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: {
                    this.id = _input.ReadString();
                    break;
                }
                case 2: {
                    this.feedbacks = (FeedbackItem[])_input.ReadObjects(typeof(FeedbackItem));
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Unlike the FAQ records, this id is left out when null or empty, so a reader keeps
            // its empty default.
            if (!string.IsNullOrEmpty(this.id)) _output.Write(1, this.id);
            if (this.feedbacks != null) _output.Write(2, this.feedbacks);
        }
    }
}
