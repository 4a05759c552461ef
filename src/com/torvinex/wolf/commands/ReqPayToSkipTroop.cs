/*
 * Carries a paid troop skip: a troop id under key 1 and the resource spent under key 2, read and
 * written in the same order.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays to finish a troop upgrade at once.</summary>
	public class ReqPayToSkipTroop : RakshaItem
	{
		public string troopId;
		public Resource spent;

		public ReqPayToSkipTroop() {}
		public ReqPayToSkipTroop(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: troopId = _input.ReadString(); break;
				case 2: spent = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// An empty troop id is left out and reads back null.
			if (!string.IsNullOrEmpty(troopId)) _output.Write(1, troopId);
			_output.Write(2, spent);
		}
	}
}
