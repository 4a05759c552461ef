/*
 * Encodes a device registration: a token string under key 1 and a device type string under key 2.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Registers the device for push notifications.</summary>
	public class ReqRegisterDevice : RakshaItem
	{
		public string deviceToken;
		public string deviceType;

		public ReqRegisterDevice() {}
		public ReqRegisterDevice(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: deviceToken = _input.ReadString(); break;
				case 2: deviceType = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(deviceToken)) _output.Write(1, deviceToken);
			// Each string is written only if it has text, so a reader sees null for any missing
			// one.
			if (!string.IsNullOrEmpty(deviceType)) _output.Write(2, deviceType);
		}
	}
}
