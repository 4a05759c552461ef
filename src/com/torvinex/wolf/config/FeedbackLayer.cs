/*
 * Config entry that carries only an id, read from and written to key 1. An empty id is not
 * written, so reading it back leaves the string.Empty default.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FeedbackLayer : RakshaItem
	{
		[DefaultValue("")]
		public string id = string.Empty;

		public FeedbackLayer()
		{
		}

		public FeedbackLayer(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					id = _input.ReadString();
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

		}
	}
}
