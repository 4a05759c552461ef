/*
 * Declares no fields: ReadKey skips every key it meets and Write emits nothing, so any data sent
 * under this item is dropped.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Constants the server shares with the client.</summary>
	public class GameConstsTO : RakshaItem
	{

		public GameConstsTO() {}
		public GameConstsTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
		}
	}
}
