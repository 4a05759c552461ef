/*
 * Encodes one batch as the auth ticket string under key 1 and the request list under key 2.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.commands
{
    /// <summary>One flush of the command queue: the ticket and the requests, in queue order.</summary>
    public class WolfServiceBatchReq : RakshaItem
    {
        /// <summary>
        /// Starts empty rather than null. An empty ticket is not written, so a batch with no ticket
        /// reads back with the same empty string.
        /// </summary>
        [DefaultValue("")]
        public string authenticationTicket = string.Empty;
        public WolfServiceReq[] requests = new WolfServiceReq[0];

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: authenticationTicket = _input.ReadString(); break;
                case 2: requests = (WolfServiceReq[])_input.ReadObjects(typeof(WolfServiceReq)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(authenticationTicket)) _output.Write(1, authenticationTicket);
            // An empty request list is left out and reads back as the empty default array.
            if (requests != null && requests.Length > 0) _output.Write(2, requests);
        }
    }
}
