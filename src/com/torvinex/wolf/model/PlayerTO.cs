using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's full state: profile, village, inventory and alliance.</summary>
	public class PlayerTO : RakshaItem
	{
		public ProfileTO profile;
		public ProfileExtraTO profileExtra;
		public VillageLayout villageLayout;
		public InventoryTO inventory;
		public AllianceTO alliance;

		public PlayerTO() {}
		public PlayerTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: profile = (ProfileTO)_input.ReadObject(typeof(ProfileTO)); break;
				case 2: profileExtra = (ProfileExtraTO)_input.ReadObject(typeof(ProfileExtraTO)); break;
				case 3: villageLayout = (VillageLayout)_input.ReadObject(typeof(VillageLayout)); break;
				case 4: inventory = (InventoryTO)_input.ReadObject(typeof(InventoryTO)); break;
				case 5: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, profile);
			_output.Write(2, profileExtra);
			_output.Write(3, villageLayout);
			_output.Write(4, inventory);
			_output.Write(5, alliance);
		}
	}
}
