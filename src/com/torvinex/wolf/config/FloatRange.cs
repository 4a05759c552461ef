/*
 * Holds a min and a max float, read from and written to keys 1 and 2.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FloatRange : RakshaItem
	{
		[DefaultValue(0f)] public float min;

		[DefaultValue(0f)]
		public float max;

		public FloatRange()
		{
		}

		public FloatRange(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					min = _input.ReadFloat();
					break;

				case 2:
					max = _input.ReadFloat();
					break;

				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Zeros are omitted, and a missing key leaves the field at 0 on read. So min 0, max 5
			// writes only key 2 yet reads back as 0 and 5.
			if (min != 0.0)
				_output.Write(1, min);

			if (max != 0.0)
				_output.Write(2, max);

		}
	}
}
