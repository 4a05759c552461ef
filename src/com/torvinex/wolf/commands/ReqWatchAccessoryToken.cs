/*
 * A request with no fields: incoming keys are all skipped, and Write sends nothing.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the watch accessory's token.</summary>
	public class ReqWatchAccessoryToken : RakshaItem
	{

		public ReqWatchAccessoryToken() {}
		public ReqWatchAccessoryToken(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		/// <summary>
		/// Empty because the class holds no data to send.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
		}
	}
}
