/*
 * Reward pointing at a building template by id. Only the id is serialized, nested under key 14
 * after the base reward fields, while the template itself is looked up in GameConfig when first
 * read.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class BuildingReward : BaseReward
	{
		[DefaultValue("")]
		public string building_id = string.Empty;
		
		private BuildingTemplate _building;
		private bool _wbase;

		[JsonIgnore]
		public BuildingTemplate building
		{
			get
			{
				// Once found, the template stays cached, so changing building_id afterwards still
				// returns the earlier template.
				if (_building == null && !string.IsNullOrEmpty(building_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_building = gameConfig.GetBuildingById(building_id);
					}
				}

				return _building;
			}
		}

		public BuildingReward()
		{
		}

		public BuildingReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					building_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 14)
			{
				// Setting the flag before ReadObject(this) makes keys inside the nested block read
				// as this class's fields, so key 1 here means building_id and not a base key.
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
				_output.Write(14u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(building_id))
			{
				_output.Write(1u, building_id);
			}
		}
	}
}
