/*
 * Reward carrying a league level number, serialized as the base fields followed by a nested block
 * under key 9 whose key 1 holds the level.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class LeagueLevelReward : BaseReward
	{
		[DefaultValue(0)]
		public int level = 0;

		private bool _wbase;
		
		public LeagueLevelReward()
		{
		}

		public LeagueLevelReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					level = _input.ReadIntZ();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 9)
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
				_output.Write(9u, this);
				_wbase = false;
			}
			else if (level != 0)
			{
				// Level 0 is the default and is not written; any other value, negative ones
				// included, goes out under key 1.
				_output.WriteZ(1u, level);
			}
		}
	}
}
