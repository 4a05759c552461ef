/*
 * One x, y point within a Formation, each coordinate a float under keys 1 and 2.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FormationPosition : RakshaItem
	{
		[DefaultValue(0f)] public float x;

		[DefaultValue(0f)]
		public float y;

		public FormationPosition()
		{
		}

		public FormationPosition(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					x = _input.ReadFloat();
					break;

				case 2:
					y = _input.ReadFloat();
					break;

				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A zero coordinate is omitted and reads back as the 0 default, so a point at the
			// origin writes nothing.
			if (x != 0.0)
				_output.Write(1, x);

			if (y != 0.0)
				_output.Write(2, y);

		}
	}
}
