/*
 * Decodes the reply to one batch under keys 1 to 6: the status, the error code and message, the
 * server time, the per-request responses and the online notifications.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.commands
{
    /// <summary>
    /// The answer to a batch: an overall status, one response per request (matched by id), the
    /// server clock in ms (0 when not sent) and the notifications raised since the last batch.
    /// </summary>
    public class WolfServiceBatchResp : RakshaItem
    {
        public RespStatus status;
        public int errorCode;
        [DefaultValue("")]
        public string errorMessage = string.Empty;
        public long serverTime;
        public WolfServiceResp[] responses = new WolfServiceResp[0];
        public NotificationTO[] onlineNotifications = new NotificationTO[0];

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // Status and error code are read with ReadInt and written as int, while
                // WolfServiceResp reads its own status with ReadUint. Each key keeps one form on
                // both sides.
                case 1: status = (RespStatus)_input.ReadInt(); break;
                case 2: errorCode = _input.ReadInt(); break;
                case 3: errorMessage = _input.ReadString(); break;
                case 4: serverTime = _input.ReadLongZ(); break;
                case 5: responses = (WolfServiceResp[])_input.ReadObjects(typeof(WolfServiceResp)); break;
                case 6: onlineNotifications = (NotificationTO[])_input.ReadObjects(typeof(NotificationTO)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // OK is 0 and is never written, so a missing key 1 reads back as OK.
            if (status != 0) _output.Write(1, (int)status);
            if (errorCode != 0) _output.Write(2, errorCode);
            if (!string.IsNullOrEmpty(errorMessage)) _output.Write(3, errorMessage);
            if (serverTime != 0) _output.WriteZ(4, serverTime);
            // Empty response and notification arrays are omitted and read back as the empty
            // defaults, not null.
            if (responses != null && responses.Length > 0) _output.Write(5, responses);
            if (onlineNotifications != null && onlineNotifications.Length > 0) _output.Write(6, onlineNotifications);
        }
    }
}
