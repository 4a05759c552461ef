/*
 * Groups numeric friend and harvest settings, each with a built-in default, plus a per-environment
 * array under key 8. ReadKey overwrites a field only when its key appears. Write skips any value
 * equal to its default, so omitted fields fall back to the initializers.
 */
using System;
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FriendConfig : RakshaItem
	{
		/// <summary>
		/// For each field, the DefaultValue attribute, the initializer and the comparison in Write
		/// repeat the same number. All three must change together, or a value equal to the new
		/// default would be dropped on write and read back as the old one.
		/// </summary>
		[DefaultValue(79200000)]
		public Int64 updateFriendsRefreshInterval = 79200000L;

		[DefaultValue(25)]
		public int serverFriendsLimit = 25;

		[DefaultValue(604800000)]
		public Int64 friendActive = 604800000L;

		[DefaultValue(4)] public int harvestBaseCastleLevel = 4;

		[DefaultValue(79200000)]
		public Int64 harvestFriendsRefreshInterval = 79200000L;

		[DefaultValue(1)]
		public int harvestCastleLevelIncrement = 1;

		public EnvironmentInt[] harvestTopFriendsMax = new EnvironmentInt[0];

		public FriendConfig()
		{
		}

		public FriendConfig(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					updateFriendsRefreshInterval = _input.ReadLongZ();
					break;

				case 2:
					serverFriendsLimit = _input.ReadIntZ();
					break;

				case 3:
					friendActive = _input.ReadLongZ();
					break;

				case 4:
					harvestBaseCastleLevel = _input.ReadIntZ();
					break;

				// No case handles key 5, so it falls to Skip like any other unknown key.
				case 6:
					harvestFriendsRefreshInterval = _input.ReadLongZ();
					break;

				case 7:
					harvestCastleLevelIncrement = _input.ReadIntZ();
					break;

				case 8:
					harvestTopFriendsMax = (EnvironmentInt[]) _input.ReadObjects(typeof (EnvironmentInt));
					break;

				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (updateFriendsRefreshInterval != 79200000)
				_output.WriteZ(1, updateFriendsRefreshInterval);

			// For example, a limit of 25 writes nothing, while 30 is written under key 2.
			if (serverFriendsLimit != 25)
				_output.WriteZ(2, serverFriendsLimit);

			if (friendActive != 604800000)
				_output.WriteZ(3, friendActive);

			if (harvestBaseCastleLevel != 4)
				_output.WriteZ(4, harvestBaseCastleLevel);

			if (harvestFriendsRefreshInterval != 79200000)
				_output.WriteZ(6, harvestFriendsRefreshInterval);

			if (harvestCastleLevelIncrement != 1)
				_output.WriteZ(7, harvestCastleLevelIncrement);

			if (harvestTopFriendsMax != null)
				_output.Write(8, harvestTopFriendsMax);

		}
	}
}
