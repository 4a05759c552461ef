/*
 * Sends a search text as key 1. A null or empty term is not written, so the request then carries
 * no fields and reads back with searchTerm null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Searches alliances by name.</summary>
	public class ReqFindAlliance : RakshaItem
	{
		public string searchTerm;

		public ReqFindAlliance() {}
		public ReqFindAlliance(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: searchTerm = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(searchTerm)) _output.Write(1, searchTerm);
		}
	}
}
