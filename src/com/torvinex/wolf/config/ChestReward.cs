/*
 * Reward describing a chest by a client chest id or a shop chest id, plus a quantity, serialized
 * inside a block under key 10 after the base fields. Each id has its own GameConfig lookup that
 * runs lazily and is cached, and this class does not stop both ids from being set at once.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class ChestReward : BaseReward
	{
		[DefaultValue("")]
		public string chestId_id = string.Empty;
		[DefaultValue("")]
		public string shopChestId_id = string.Empty;
		/// <summary>
		/// Quantity defaults to 1 and Write omits it at that value, so a stream without key 2 reads
		/// back as 1.
		/// </summary>
		[DefaultValue(1)]
		public int quantity = 1;

		private bool _wbase;
		
		private ClientChestTemplate _chestId;
		[JsonIgnore]
		public ClientChestTemplate chestId
		{
			get
			{
				if (_chestId == null && !string.IsNullOrEmpty(chestId_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_chestId = gameConfig.GetClientChestById(chestId_id);
					}
				}

				return _chestId;
			}
		}
		
		private ShopChestItem _shopChestId;
		[JsonIgnore]
		public ShopChestItem shopChestId
		{
			get
			{
				if (_shopChestId == null && !string.IsNullOrEmpty(shopChestId_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_shopChestId = gameConfig.GetShopChestById(shopChestId_id);
					}
				}

				return _shopChestId;
			}
		}

		public ChestReward()
		{
		}

		public ChestReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				// Inside the nested block, key 1 is the chest id, 2 the quantity and 3 the shop
				// chest id; any other key falls through to the base reader.
				switch (_key)
				{
					case 1:
						chestId_id = _input.ReadString();
						break;
					case 2:
						quantity = _input.ReadIntZ();
						break;
					case 3:
						shopChestId_id = _input.ReadString();
						break;
					default:
						base.ReadKey(_key, _input);
						break;
				}
			}
			else if (_key == 10)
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
				_output.Write(10u, this);
				_wbase = false;
			}
			else
			{
				if (!string.IsNullOrEmpty(chestId_id))
				{
					_output.Write(1u, chestId_id);
				}
				// Example: a quantity of 3 is written under key 2, while a quantity of 1 is
				// skipped entirely.
				if (quantity != 1)
				{
					_output.WriteZ(2u, quantity);
				}
				if (!string.IsNullOrEmpty(shopChestId_id))
				{
					_output.Write(3u, shopChestId_id);
				}
			}
		}
	}
}
