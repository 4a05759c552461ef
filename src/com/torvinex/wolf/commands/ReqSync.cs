/*
 * Carries three sync options, each sent only when set: a tutorial group override, a country code,
 * and a flag for config as bytes.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the whole player state and the config versions.</summary>
	public class ReqSync : RakshaItem
	{
		public int overrideTutorialGroup;
		public string countryCode;
		public bool configAsBytes;

		public ReqSync() {}
		public ReqSync(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: overrideTutorialGroup = _input.ReadIntZ(); break;
				case 2: countryCode = _input.ReadString(); break;
				case 3: configAsBytes = _input.ReadBool(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// 0 counts as no override and is not sent.
			if (overrideTutorialGroup != 0) _output.WriteZ(1, overrideTutorialGroup);
			if (!string.IsNullOrEmpty(countryCode)) _output.Write(2, countryCode);
			// Only true is written, so a missing key 3 leaves configAsBytes false.
			if (configAsBytes) _output.Write(3, configAsBytes);
		}
	}
}
