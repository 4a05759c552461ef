/*
 * Pairs a relic id with a Resource fee. The fee is read as a nested object under key 2.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts donating toward a relic, paying the fee.</summary>
	public class ReqStartRelicDonations : RakshaItem
	{
		public string relicId;
		public Resource fee;

		public ReqStartRelicDonations() {}
		public ReqStartRelicDonations(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relicId = _input.ReadString(); break;
				case 2: fee = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(relicId)) _output.Write(1, relicId);
			// Unlike the id, the fee is passed to Write on every call, with no null check here.
			_output.Write(2, fee);
		}
	}
}
