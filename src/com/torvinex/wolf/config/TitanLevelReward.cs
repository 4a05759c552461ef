/*
 * Reward naming a titan by id. The id is written in a nested block under key 4 after the base
 * reward fields, and the TitanTemplate is looked up in GameConfig on first access and then cached.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class TitanLevelReward : BaseReward
	{
		[DefaultValue("")]
		public string titan_id = string.Empty;
		
		private TitanTemplate _titan;
		private bool _wbase;

		[JsonIgnore]
		public TitanTemplate titan
		{
			get
			{
				if (_titan == null && !string.IsNullOrEmpty(titan_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_titan = gameConfig.GetTitanById(titan_id);
					}
				}

				return _titan;
			}
		}

		public TitanLevelReward()
		{
		}

		public TitanLevelReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					titan_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 4)
			{
				// With the flag raised, key 1 of the nested block is read into titan_id; the flag
				// is lowered afterwards so later keys of the outer message go back to the key-4
				// check.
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
				_output.Write(4u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(titan_id))
			{
				_output.Write(1u, titan_id);
			}
		}
	}
}
