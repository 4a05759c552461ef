/*
 * A formation is an id plus an ordered array of FormationPosition items. The positions are read as
 * nested objects from key 2 and written back the same way.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class Formation : RakshaItem
	{
		[DefaultValue("")] public string id = string.Empty;

		public FormationPosition[] positions = new FormationPosition[0];

		public Formation()
		{
		}

		public Formation(RakshaRoot root) : base(root)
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
					positions = (FormationPosition[]) _input.ReadObjects(typeof (FormationPosition));
					break;

				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
				_output.Write(1, id);

			// Only a null array is skipped; an empty array is still passed to Write.
			if (positions != null)
				_output.Write(2, positions);

		}
	}
}
