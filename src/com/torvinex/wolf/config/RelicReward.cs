/*
 * Reward identified by a relic id string that is stored as is, with no GameConfig lookup, inside a
 * nested block under key 23 after the base reward fields.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class RelicReward : BaseReward
	{
		[DefaultValue("")]
		public string relicId = string.Empty;

		private bool _wbase;
		
		public RelicReward()
		{
		}

		public RelicReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					relicId = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 23)
			{
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}
			else
			{
				base.ReadKey(_key, _input);
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!_wbase)
			{
				base.Write(_output);
				_wbase = true;
				_output.Write(23u, this);
				_wbase = false;
			}
			else if (relicId != string.Empty)
			{
				// Reached when relicId differs from string.Empty, so the empty default is never
				// written.
				_output.Write(1u, relicId);
			}
		}
	}
}
