/*
 * Holds a named RGBA colour as four floats and reads and writes it as fields 1 to 5: name, red,
 * green, blue and alpha.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class ColorValue :RakshaItem
    {
            [DefaultValue(0f)]
            public float red;
            [DefaultValue(0f)]
            public float green;
            [DefaultValue(0f)]
            public float blue;
            [DefaultValue("")]
            public string name = string.Empty;
            /// <summary>
            /// Alpha defaults to 1 while the channels default to 0. A ColorValue read from a
            /// message with no fields therefore has red, green and blue at 0 and alpha at 1.
            /// </summary>
            [DefaultValue(1f)]
            public float alpha = 1f;
				public ColorValue () {}
				public ColorValue (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					switch (_key) {
					case 1:
						name = _input.ReadString ();
						break;
					case 2:
						red = _input.ReadFloat ();
						break;
					case 3:
						green = _input.ReadFloat ();
						break;
					case 4:
						blue = _input.ReadFloat ();
						break;
					case 5:
						alpha = _input.ReadFloat ();
						break;
					default:
						_input.Skip ();
						break;
					}
				}
				public override void Write (ProtoOutput _output)
				{
					if (!string.IsNullOrEmpty (name)) {
						_output.Write (1, name);
					}
					// Each channel is written only when it differs from its default: 0 for red,
					// green and blue, and 1 for alpha. A colour of (0,0,0,1) therefore writes
					// nothing but its name.
					if (red != 0f) {
						_output.Write (2, red);
					}
					if (green != 0f) {
						_output.Write (3, green);
					}
					if (blue != 0f) {
						_output.Write (4, blue);
					}
					if (alpha != 1f) {
						_output.Write (5, alpha);
					}
				}
    }
}
