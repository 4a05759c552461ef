/*
 * Reward naming a boost by string id. It is serialized as the base fields plus a nested block
 * under key 6 that holds the id, and the id is resolved to a BaseBoost from GameConfig on first
 * access.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class BattleBoosterReward : BaseReward
	{
		[DefaultValue("")]
		public string boost_id = string.Empty;
		
		private BaseBoost _boost;
		private bool _wbase;

		[JsonIgnore]
		public BaseBoost boost
		{
			get
			{
				// The lookup runs lazily and its result is cached; an empty id or a missing
				// GameConfig gives null, and a null lookup result is retried on the next read.
				if (_boost == null && !string.IsNullOrEmpty(boost_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_boost = gameConfig.GetBoostById(boost_id);
					}
				}

				return _boost;
			}
		}

		public BattleBoosterReward()
		{
		}

		public BattleBoosterReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					boost_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 6)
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
				_output.Write(6u, this);
				// Clearing the flag after the nested write puts this object back in outer-level
				// mode for later calls.
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(boost_id))
			{
				_output.Write(1u, boost_id);
			}
		}
	}
}
