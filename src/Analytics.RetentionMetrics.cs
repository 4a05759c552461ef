/// <summary>Retention-metric event names and parameter keys, the same keys the other trackers send literally.</summary>
public partial class Analytics
{
	/// <summary>
	/// Holds constants only. Each string is the literal name sent to analytics, so changing one
	/// changes the event or key reported and must be matched where the other trackers send it
	/// literally.
	/// </summary>
	public static class RetentionMetrics
	{
		// events
		public const string IG_BUY = "ig.buy";
		public const string IG_SELL = "ig.sell";
		public const string IG_COLLECT = "ig.collect";
		/// <summary>
		/// Uses an underscore where the other event names use dots; it must be sent exactly as
		/// written.
		/// </summary>
		public const string CHAT_SEND = "chat_send";
		public const string CONTEST_DECLARE = "contest.declare";
		public const string DC_VICTORY = "dc.victory";
		public const string DC_LOST = "dc.lost";
		public const string DC_RETREAT = "dc.retreat";

		// params
		public const string IG_ITEM = "ig_item";
		public const string IG_ITEM_GROUP = "ig_item_group";
		public const string IG_ITEM_QUANTITY = "ig_item_quantity";
		public const string IG_ITEM_CURRENCY_TYPE = "ig_item_currency_type";
		public const string IG_CURRENCY_TYPE_SPEND = "ig_currency_type_spend";
		public const string IG_CURRENCY_QUANTITY_SPEND = "ig_currency_quantity_spend";
		public const string PV_SEQUENCE = "pv_sequence";
		public const string PV_TITAN = "pv_titan";
		public const string PV_BATTLE_DURATION = "pv_battle_duration";
		public const string PV_DAMAGE = "pv_damage";
		public const string PV_DEFENDER_CASTLE_LEVEL = "pv_defender_castle_level";
		public const string PV_CONTEST = "pv_contest";
		public const string PV_CONTEST_TYPE = "pv_contest_type";

		// item groups
		public const string IG_ITEM_GROUP_BATTLE = "battle";
		/// <summary>
		/// The item-group strings are values, not keys; the space in the mithril one is part of the
		/// value sent.
		/// </summary>
		public const string IG_ITEM_GROUP_BUILDING = "building";
		public const string IG_ITEM_GROUP_MITHRIL_UPGRADE = "mithril upgrade";
	}
}
