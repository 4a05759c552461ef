/*
 * Records one battle input at a tick: type says which kind it is, and the matching payload field
 * holds the details. Write always passes both payload objects to the output, while tick 0 and type
 * Unknown are left out.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>One recorded battle input, at its tick.</summary>
	public class PlayerInputTO : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, so an input without key 2 reads back as Unknown.
		/// </summary>
		public enum Type { Unknown, DeploySquad, CommandUnit, Ended }
		public uint tickNumber;
		public Type type;
		public DeploySquadTO deploySquad;
		public CommandUnitTO commandUnit;

		public PlayerInputTO() {}
		public PlayerInputTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: tickNumber = _input.ReadUint(); break;
				case 2: type = (Type)_input.ReadUint(); break;
				case 3: deploySquad = (DeploySquadTO)_input.ReadObject(typeof(DeploySquadTO)); break;
				case 4: commandUnit = (CommandUnitTO)_input.ReadObject(typeof(CommandUnitTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (tickNumber != 0) _output.Write(1, tickNumber);
			if (type != 0) _output.Write(2, (uint)type);
			_output.Write(3, deploySquad);
			_output.Write(4, commandUnit);
		}
	}
}
