/*
 * Describes a font by id, name, a character string, a list of style names and a list of integer
 * sizes, stored under keys 1 to 5.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FontConfig : RakshaItem
	{
		[DefaultValue("")] public string id = string.Empty;

		[DefaultValue("")]
		public string fontName = string.Empty;

		[DefaultValue("")]
		public string characters = string.Empty;

		public string[] styles = new string[0];

		public int[] sizes = new int[0];

		public FontConfig()
		{
		}

		public FontConfig(RakshaRoot root) : base(root)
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
					fontName = _input.ReadString();
					break;

				case 3:
					characters = _input.ReadString();
					break;

				case 4:
					styles = _input.ReadStrings();
					break;

				case 5:
					// Sizes use the Z read here and WriteZ in Write. The two must stay paired, or
					// written sizes will not read back.
					sizes = _input.ReadIntsZ();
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

			if (!string.IsNullOrEmpty(fontName))
				_output.Write(2, fontName);

			if (!string.IsNullOrEmpty(characters))
				_output.Write(3, characters);

			// The arrays are written without a null or empty check, unlike the strings above,
			// which are skipped when empty.
			_output.Write(4, styles);
			_output.WriteZ(5, sizes);
		}
	}
}
