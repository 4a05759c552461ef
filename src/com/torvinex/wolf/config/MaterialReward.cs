/*
 * Reward naming an enhancement material by id. The id travels in a nested block under key 15 after
 * the base fields, and the matching EnhanceMaterialTemplate is fetched from GameConfig on first
 * access and cached.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class MaterialReward : BaseReward
	{
		[DefaultValue("")]
		public string material_id = string.Empty;
		
		private EnhanceMaterialTemplate _material;
		private bool _wbase;

		[JsonIgnore]
		public EnhanceMaterialTemplate material
		{
			get
			{
				if (_material == null && !string.IsNullOrEmpty(material_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_material = gameConfig.GetEnhanceMaterialById(material_id);
					}
				}

				return _material;
			}
		}

		public MaterialReward()
		{
		}

		public MaterialReward(RakshaRoot root)
			: base(root)
		{
		}

		/// <summary>
		/// Two levels share this method: at the outer level only key 15 is handled here, and inside
		/// the nested block only key 1; every other key is passed to BaseReward.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					material_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 15)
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
				_output.Write(15u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(material_id))
			{
				_output.Write(1u, material_id);
			}
		}
	}
}
