/*
 * Reward naming a player switch by id, serialized as the base fields and then a nested block under
 * key 16. The PlayerSwitch is resolved from GameConfig the first time the property is read.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class SwitchReward : BaseReward
	{
		[DefaultValue("")]
		public string playerSwitch_id = string.Empty;
		
		private PlayerSwitch _playerSwitch;
		private bool _wbase;

		[JsonIgnore]
		public PlayerSwitch playerSwitch
		{
			get
			{
				if (_playerSwitch == null && !string.IsNullOrEmpty(playerSwitch_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						// If GetPlayerSwitcheById returns null, nothing is cached and the next
						// read repeats the lookup.
						_playerSwitch = gameConfig.GetPlayerSwitcheById(playerSwitch_id);
					}
				}

				return _playerSwitch;
			}
		}

		public SwitchReward()
		{
		}

		public SwitchReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					playerSwitch_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 16)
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
				// Base fields go out before the nested block, which matches ReadKey handing any
				// outer key other than 16 to BaseReward.
				base.Write(_output);
				_wbase = true;
				_output.Write(16u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(playerSwitch_id))
			{
				_output.Write(1u, playerSwitch_id);
			}
		}
	}
}
