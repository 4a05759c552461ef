/*
 * Reward naming a statue by id. The id is serialized inside a nested block under key 20 after the
 * base reward fields, and the Statue object is resolved lazily from GameConfig.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class StatueReward : BaseReward
	{
		[DefaultValue("")]
		public string statue_id = string.Empty;
		
		private Statue _statue;
		private bool _wbase;

		[JsonIgnore]
		public Statue statue
		{
			get
			{
				// The cache is filled only after a successful lookup; a null result, an empty id
				// or an absent GameConfig leaves it null, so later reads try again.
				if (_statue == null && !string.IsNullOrEmpty(statue_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_statue = gameConfig.GetStatueById(statue_id);
					}
				}

				return _statue;
			}
		}

		public StatueReward()
		{
		}

		public StatueReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					statue_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 20)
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
				_output.Write(20u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(statue_id))
			{
				_output.Write(1u, statue_id);
			}
		}
	}
}
