/*
 * Holds one name and value string pair for a notification action, serialized under keys 2 and 3,
 * with key 1 unused.
 */
namespace com.torvinex.wolf.config {
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class NotificationParameter : RakshaItem {
        [System.ComponentModel.DefaultValueAttribute("")]
        public string name = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string value = string.Empty;

        public NotificationParameter() {
        }

        public NotificationParameter(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 2:
                    this.name = _input.ReadString();
                    break;
                case 3:
                    this.value = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Either string is omitted when null or empty. For example, name "count" with an empty
            // value writes only key 2, and reading it back gives value string.Empty.
            if (!string.IsNullOrEmpty(this.name)) {
                _output.Write(2, this.name);
            }
            if (!string.IsNullOrEmpty(this.value)) {
                _output.Write(3, this.value);
            }
        }
    }
}
