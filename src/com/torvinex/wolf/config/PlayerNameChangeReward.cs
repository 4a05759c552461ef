/*
 * Reward granting a number of player name changes, written as the base fields and then a nested
 * block under key 12 that holds the count.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class PlayerNameChangeReward : BaseReward
	{
		[DefaultValue(0)]
		public int changes = 0;

		private bool _wbase;
		
		public PlayerNameChangeReward()
		{
		}

		public PlayerNameChangeReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					// Read with ReadIntZ to match the WriteZ call in Write; if key 1 is absent,
					// the count stays at its default of 0.
					changes = _input.ReadIntZ();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 12)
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
				_output.Write(12u, this);
				_wbase = false;
			}
			else if (changes != 0)
			{
				_output.WriteZ(1u, changes);
			}
		}
	}
}
