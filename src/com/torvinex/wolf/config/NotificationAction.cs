/*
 * Describes one action of a notification: a text, an image string and name-value parameters held
 * as NotificationParameter objects, under keys 2, 3 and 4, with key 1 unused. NotificationTemplate
 * holds these both in its actions array and as its single defaultAction.
 */
namespace com.torvinex.wolf.config {
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class NotificationAction : RakshaItem {
        [System.ComponentModel.DefaultValueAttribute("")]
        public string text = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string image = string.Empty;
        public NotificationParameter[] parameters = new NotificationParameter[0];

        public NotificationAction() {
        }

        public NotificationAction(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 2:
                    this.text = _input.ReadString();
                    break;
                case 3:
                    this.image = _input.ReadString();
                    break;
                case 4:
                    this.parameters = ((NotificationParameter[]) _input.ReadObjects(typeof(NotificationParameter)));
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (!string.IsNullOrEmpty(this.text)) {
                _output.Write(2, this.text);
            }
            if (!string.IsNullOrEmpty(this.image)) {
                _output.Write(3, this.image);
            }
            // A null parameter array writes no key 4, and a read without key 4 leaves the
            // empty-array initializer.
            if ((this.parameters != null)) {
                _output.Write(4, ((ProtoItem[]) this.parameters));
            }
        }
    }
}
