/*
 * Reward referring to an evolution material by id. It is stored as the base reward fields plus a
 * nested block under key 21, and the id is resolved to an EvolutionMaterialTemplate through
 * GameConfig on demand.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EvolutionMaterialReward : BaseReward
	{
		[DefaultValue("")]
		public string evolutionMaterial_id = string.Empty;
		
		private EvolutionMaterialTemplate _evolutionMaterial;
		private bool _wbase;

		[JsonIgnore]
		public EvolutionMaterialTemplate evolutionMaterial
		{
			get
			{
				// The lookup runs only while nothing is cached and the id is non-empty; without a
				// GameConfig the property returns null and tries again on the next read.
				if (_evolutionMaterial == null && !string.IsNullOrEmpty(evolutionMaterial_id))
				{
					GameConfig gameConfig = GetDb<GameConfig>();
					if (gameConfig != null)
					{
						_evolutionMaterial = gameConfig.GetEvolutionMaterialById(evolutionMaterial_id);
					}
				}

				return _evolutionMaterial;
			}
		}

		public EvolutionMaterialReward()
		{
		}

		public EvolutionMaterialReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					evolutionMaterial_id = _input.ReadString();
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 21)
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
				_output.Write(21u, this);
				_wbase = false;
			}
			else if (!string.IsNullOrEmpty(evolutionMaterial_id))
			{
				// An empty or null id writes no key 1, which reads back as the empty-string
				// default.
				_output.Write(1u, evolutionMaterial_id);
			}
		}
	}
}
