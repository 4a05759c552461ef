/*
 * Sends a config type and a version string as keys 1 and 2. The type is cast to uint on write and
 * back to CMSType on read.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.newsconfig;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for a config of the given type when the cached version differs.</summary>
	public class ReqGetCMS : RakshaItem
	{
		/// <summary>
		/// The enum is sent as its uint value: UnknownCMSType is 0, GameConfig 1, LangConfig 2 and
		/// NewsConfig 3. Reordering the members changes what is sent, and UnknownCMSType is never
		/// written.
		/// </summary>
		public enum CMSType { UnknownCMSType, GameConfig, LangConfig, NewsConfig }
		public CMSType configType;
		public string version;

		public ReqGetCMS() {}
		public ReqGetCMS(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: configType = (CMSType)_input.ReadUint(); break;
				case 2: version = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (configType != 0) _output.Write(1, (uint)configType);
			if (!string.IsNullOrEmpty(version)) _output.Write(2, version);
		}
	}
}
