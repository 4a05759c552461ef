/*
 * Pairs an id with a colour string, serialized under keys 1 and 2.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FlagColour : RakshaItem
	{
		public string id = string.Empty;

		[DefaultValue("")]
		public string colour = string.Empty;

		public FlagColour()
		{
		}

		public FlagColour(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					id = _input.ReadString();
					break;

				case 2:
					colour = _input.ReadString();
					break;

				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// The id is written even when it is empty. Colour is omitted when empty and so reads
			// back as string.Empty.
			_output.Write(1, id);
			if (!string.IsNullOrEmpty(colour))
				_output.Write(2, colour);

		}
	}
}
