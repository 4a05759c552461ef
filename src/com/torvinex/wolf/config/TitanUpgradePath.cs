/*
 * Describes an upgrade path as a string id and an ordered array of TitanUpgradePathLevel records,
 * read from and written to the keyed stream under keys 1 and 2.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TitanUpgradePath : RakshaItem
	{
		public TitanUpgradePath()
		{
		}

		public TitanUpgradePath(RakshaRoot root) : base(root)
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
					levels = (TitanUpgradePathLevel[]) _input.ReadObjects(typeof(TitanUpgradePathLevel));
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
			{
				_output.Write(1, id);
			}
			// levels starts as an empty array, so only an explicit null suppresses key 2; an empty
			// array is still passed to the writer.
			if (levels != null)
			{
				_output.Write(2, levels);
			}
		}

		[DefaultValue("")]
		public string id = string.Empty;
		public TitanUpgradePathLevel[] levels = new TitanUpgradePathLevel[0];
	}
}
