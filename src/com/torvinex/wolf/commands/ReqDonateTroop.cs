/*
 * Sends a troop id, the receiving member's id and an array of spent Resource objects under keys 1
 * to 3. Each is left out of the output when it is null or empty.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Donates a troop to an alliance member's request.</summary>
	public class ReqDonateTroop : RakshaItem
	{
		public string troopId;
		public string targetClide;
		/// <summary>
		/// Empty by default and replaced by ReadObjects on read, so a donation with no spent
		/// entries writes keys 1 and 2 only.
		/// </summary>
		public Resource[] spent = new Resource[0];

		public ReqDonateTroop() {}
		public ReqDonateTroop(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: troopId = _input.ReadString(); break;
				case 2: targetClide = _input.ReadString(); break;
				case 3: spent = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(troopId)) _output.Write(1, troopId);
			if (!string.IsNullOrEmpty(targetClide)) _output.Write(2, targetClide);
			if (spent != null && spent.Length > 0) _output.Write(3, spent);
		}
	}
}
