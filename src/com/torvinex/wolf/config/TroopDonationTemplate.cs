/*
 * Describes a troop donation: the resources it costs, the troop it donates by id, and the rewards
 * it grants, serialized under keys 1, 3 and 4. The troop property turns troop_id into a
 * TroopTemplate through GameConfig's GetTroopById and caches it.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TroopDonationTemplate : RakshaItem
	{
		private TroopTemplate _troop;

		public TroopDonationTemplate()
		{
		}

		public TroopDonationTemplate(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public TroopTemplate troop
		{
			get
			{
				// The lookup runs only while the cache is null and troop_id is non-empty, so a
				// missing GameConfig or null result is retried on each access.
				if (_troop == null && !string.IsNullOrEmpty(troop_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_troop = db.GetTroopById(troop_id);
					}
				}
				return _troop;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					costs = (Resource[]) _input.ReadObjects(typeof(Resource));
					break;
				case 3:
					troop_id = _input.ReadString();
					break;
				case 4:
					donationRewards = (BaseReward[]) _input.ReadObjects(typeof(BaseReward), new Func<ProtoInput, object>(BaseReward.ReadAndCreate));
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (costs != null)
			{
				_output.Write(1, costs);
			}
			if (!string.IsNullOrEmpty(troop_id))
			{
				_output.Write(3, troop_id);
			}
			if (donationRewards != null)
			{
				_output.Write(4, donationRewards);
			}
		}

		[DefaultValue("")]
		public string troop_id = string.Empty;
		public Resource[] costs = new Resource[0];
		public BaseReward[] donationRewards = new BaseReward[0];
	}
}
