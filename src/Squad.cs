/*
 * Models one deployable squad whose meaning depends on DeployType: a portal troop, a boost's extra
 * squad, a titan troop, alliance donations or a perk's troop. Only the fields for that type are
 * filled. CreateFromTO with PopulateFrom, and PopulateTo, convert those fields to and from
 * BattleSquadTO using config lookups by id. SampleTroop, Portrait, GetNumTroops and GetTroops read
 * the same type-specific fields to present or expand the squad. The State property notifies
 * listeners through StateChagned when the spend state changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

public class Squad {
	public int Id;
	
	/// <summary>
	/// Fixed at construction, so a squad never changes kind, and PopulateFrom can rely on it
	/// already being set.
	/// </summary>
	public readonly BattleSquadTO.DeployType DeployType;
	public readonly BannerTemplate Banner;
	
	public Action StateChagned;
	
	private SquadSpendState _state;
	
	//Boost squads
	public BattleSetupBoost BoostSquad;
	
	//Troop Portal squads
	public TroopTemplate PortalTroop;
	
	//Donated Troops squads
	public List<TroopDonationTO> Donations;
	
	//Titan Troop squads
	public TitanTemplate TitanForTroop;
	/// <summary>
	/// TitanTroopLevel and TitanTroopAbilityCooldown only matter for TitanTroop squads and
	/// round-trip as titanTroopLevel and titanBattleTroopChargeTime.
	/// </summary>
	public int TitanTroopLevel;
	public float TitanTroopAbilityCooldown;
	
	//Perks squads
	public TroopModifierPerk Perk;
	
	public Squad (BattleSquadTO.DeployType deployType, BannerTemplate banner, int id = 0) {
		this.DeployType = deployType;
		this.Banner = banner;
		this.Id = id;
	}
	
	public SquadSpendState State {
		get {
			return _state;
		}
		
		set {
			// Assigning the current value does nothing, so StateChagned fires only on a real
			// change.
			if (_state != value) {
				_state = value;
				
				if (StateChagned != null) {
					StateChagned ();
				}
			}
		}
	}
	
	public static Squad CreateFromTO (BattleSquadTO to)
	{
		// Id starts as the default 0 and is then overwritten from squardId by PopulateFrom.
		Squad squaddie = new Squad (
			to.deployType,
			Config.Shared.GetBannerById (to.bannerConfigId)
		);
		
		squaddie.PopulateFrom (to);
		return squaddie;
	}
	
	/// <summary>
	/// Writes only the field for the current DeployType. A null PortalTroop, BoostSquad or
	/// TitanForTroop leaves that id unset in the TO.
	/// </summary>
	public BattleSquadTO PopulateTo ()
	{
		BattleSquadTO to = new BattleSquadTO {
			squardId = Id,
		};
		
		to.deployType = DeployType;
		
		if (Banner != null) {
			to.bannerConfigId = Banner.id;
		}
		
		switch (DeployType) {
		case BattleSquadTO.DeployType.TroopPortal:
			if (PortalTroop != null) {
				to.troopConfigId = PortalTroop.id;
			}
			break;

		case BattleSquadTO.DeployType.Boost:
			if (BoostSquad != null) {
				to.boostId = BoostSquad.id;
			}
			break;

		case BattleSquadTO.DeployType.TitanTroop:
			if (TitanForTroop != null) {
				to.titanTroop = TitanForTroop.id;
				to.titanTroopLevel = TitanTroopLevel;
				to.titanBattleTroopChargeTime = TitanTroopAbilityCooldown;
			}
			break;

		case BattleSquadTO.DeployType.KingdomPortal:
			if (Donations != null) {
				ArrayUtils.AddToArray (ref to.donatedTroops, Donations);
			}
			break;

		case BattleSquadTO.DeployType.Perk:
			to.perkId = Perk.id;
			break;

		default:
			Logger.Error (LogEvent.LoaderFailure, "Unhandled Squad PopulateTo(): " + DeployType);
			break;
		}
		
		return to;
	}

	private void PopulateFrom (BattleSquadTO to)
	{
		Id = to.squardId;
		
		// Each type resolves its ids through config. A boost or perk that is not of the expected
		// subclass becomes null through the as cast.
		switch (DeployType) {
		case BattleSquadTO.DeployType.TroopPortal:
			PortalTroop = Config.Shared.GetTroopById (to.troopConfigId);
			break;
		
		case BattleSquadTO.DeployType.Boost:
			BoostSquad = Config.Shared.GetBoostById (to.boostId) as BattleSetupBoost;
			break;
		
		case BattleSquadTO.DeployType.TitanTroop:
			TitanForTroop = Config.Shared.GetTitanById (to.titanTroop);
			TitanTroopLevel = to.titanTroopLevel;
			TitanTroopAbilityCooldown = to.titanBattleTroopChargeTime;
			break;
		
		case BattleSquadTO.DeployType.KingdomPortal:
			// An existing list is cleared and reused, so loading again replaces the donations
			// instead of appending to them.
			if (Donations != null) {
				Donations.Clear ();
			} else {
				Donations = new List<TroopDonationTO> ();
			}
			
			Donations.AddRange (to.donatedTroops);
			break;

		case BattleSquadTO.DeployType.Perk:
			Perk = Config.Shared.GetPerkById (to.perkId) as TroopModifierPerk;
			break;
		
		default:
			Logger.Error (LogEvent.LoaderFailure, "Unhandled Squad PopulateTo().");
			break;
		}
	}
	
	public TroopTemplate SampleTroop {
		get {
			// For alliance donations the first donation stands for the squad. If its troop id is
			// not in config, the later checks do not match this type, and PortalTroop is returned.
			if (DeployType == BattleSquadTO.DeployType.KingdomPortal && Donations != null && Donations.Count > 0) {
				var donatedTroop = Config.Shared.GetTroopById (Donations [0].troopId);
				if (donatedTroop != null) {
					return donatedTroop;
				}
			}
			
			if (DeployType == BattleSquadTO.DeployType.TitanTroop && TitanForTroop != null) {
				return TitanForTroop.battleTroop;
			}
			
			if (DeployType == BattleSquadTO.DeployType.Boost && BoostSquad != null) {
				return BoostSquad.extraSquad;
			}
			
			if (DeployType == BattleSquadTO.DeployType.Perk && Perk != null) {
				return Perk.troopType;
			}
			
			return PortalTroop;
		}
	}
	
	public ScalingSprite Portrait {
		get {
			// Kingdom portal squads use the shared donated-troops portrait when one is configured;
			// otherwise the portrait comes from SampleTroop.
			if (DeployType == BattleSquadTO.DeployType.KingdomPortal && Config.UIConfig.donatedTroopsPortrait != null) {
				return Config.UIConfig.donatedTroopsPortrait;
			}
			
			var sampleTroop = SampleTroop;
			return sampleTroop != null ? sampleTroop.portrait : null;
		}
	}

	/// <summary>
	/// A titan troop always counts as one unit. A kingdom portal counts raw donation entries,
	/// including any whose troop id has no config. Other types ask BannerUtils using the banner,
	/// SampleTroop and bonusSlots.
	/// </summary>
	public int GetNumTroops (int bonusSlots = 0)
	{
		if (DeployType == BattleSquadTO.DeployType.TitanTroop) {
			return 1;
		}
		
		if (DeployType == BattleSquadTO.DeployType.KingdomPortal) {
			return Donations != null ? Donations.Count : 0;
		}
		
		return BannerUtils.GetTroopCountForBanner (Banner, SampleTroop, bonusSlots);
	}
	
	/// <summary>
	/// Donations whose troop id is missing from config are left out of the list.
	/// </summary>
	public List<TroopTemplate> GetDonationedTroops() {
		List<TroopTemplate> troops = new List<TroopTemplate> ();
		
		foreach (var troopDonation in Donations) {
			TroopTemplate donatedTroop = Config.Shared.GetTroopById (troopDonation.troopId);
			if (donatedTroop != null) {
				troops.Add (donatedTroop);
			}
		}
		
		return troops;
	}

	/// <summary>
	/// Expands the squad into one list entry per unit, so repeated troops appear once for each
	/// copy.
	/// </summary>
	public List<TroopTemplate> GetTroops (int extraSlots)
	{
		List<TroopTemplate> troops = new List<TroopTemplate> ();
		
		switch (DeployType) {
		case BattleSquadTO.DeployType.KingdomPortal:
			troops.AddRange (GetDonationedTroops ());
			break;
		case BattleSquadTO.DeployType.TitanTroop:
			troops.Add (TitanForTroop.battleTroop);
			break;
		
		case BattleSquadTO.DeployType.Boost:
			// Boost squads take their size from the boost's own extraSquadBanner, not from the
			// squad Banner.
			int numElixirTroops = BannerUtils.GetTroopCountForBanner (BoostSquad.extraSquadBanner, BoostSquad.extraSquad, extraSlots);
			
			for (int i = 0; i < numElixirTroops; i++) {
				troops.Add (BoostSquad.extraSquad);
			}
			break;
			
		case BattleSquadTO.DeployType.TroopPortal:
			int numTroops = BannerUtils.GetTroopCountForBanner (Banner, PortalTroop, extraSlots);
			
			for (int i = 0; i < numTroops; i++) {
				troops.Add (PortalTroop);
			}
			break;

		case BattleSquadTO.DeployType.Perk:
			// Perk squads ignore extraSlots and always pass 0 bonus slots.
			int numModifiedTroops = BannerUtils.GetTroopCountForBanner(Banner, Perk.troopType, 0);
			
			for (int i = 0; i < numModifiedTroops; i++) {
				troops.Add(Perk.troopType);
			}
			break;
				
		default:
			// The whole squad is serialized through PopulateTo so the log shows which type was
			// unhandled.
			Logger.ErrorCh ("tileworld", LogEvent.LoaderFailure, "Unhandled squad: " + JsonFx.Json.JsonWriter.Serialize (PopulateTo ()));
			break;
		}
		
		return troops;
	}

	/// <summary>
	/// Returns a localized label for where the squad came from. Perk squads include the upgrade
	/// path name when the perk has one.
	/// </summary>
	public string GetTroopSourceName ()
	{
		string squadSourceName = string.Empty;
		
		switch (DeployType) {
		case BattleSquadTO.DeployType.TroopPortal:
			squadSourceName = Lang.Tran ("bld-squadyard");
			break;
		
		case BattleSquadTO.DeployType.Boost:
			squadSourceName = Lang.Tran ("battle-boost-x", "Boost", Lang.Tran (BoostSquad.name));
			break;
		
		case BattleSquadTO.DeployType.TitanTroop:
			squadSourceName = Lang.Tran (TitanForTroop.name);
			break;

		case BattleSquadTO.DeployType.KingdomPortal:
			squadSourceName = Lang.Tran ("bld-allianceyard");
			break;
			
		case BattleSquadTO.DeployType.Perk:
			if (Perk.upgradePath != null) {
				string perkPath = Lang.Tran (Perk.upgradePath.name);
				squadSourceName = Lang.Tran ("squad-source-alliance-project-x", "Project", perkPath);
			} else {
				squadSourceName = Lang.Tran ("squad-source-alliance-project");
			}
			break;
		
		default:
			squadSourceName = Lang.Tran ("squad-source-default");
			break;
		}
		
		return squadSourceName;
	}
	
	/// <summary>
	/// Groups units by troop id and lists the groups from smallest count to largest. For units A,
	/// A, B, the result is "1x B (Level …)" followed by "2x A (Level …)" on the next line.
	/// List.Sort is not stable, so groups with equal counts can appear in any order.
	/// </summary>
	public string GetTroopListString (int extraSlots) {
		List<TroopTemplate> troops = GetTroops (extraSlots);
		
		Dictionary<string, int> troopList = new Dictionary<string, int> ();
		
		foreach (TroopTemplate t in troops) {
			if (troopList.ContainsKey (t.id)) {
				troopList[t.id]++;
			} else {
				troopList [t.id] = 1;
			}
		}
		
		List<string> troopIds = troopList.Keys.ToList ();
		troopIds.Sort (delegate(string x, string y) {
			return troopList[x] - troopList[y];
		});
		
		string[] troopStrs = new string[troopIds.Count];
		
		for (int i = 0; i < troopIds.Count; i++) {
			var troopId = troopIds[i];
			int count = troopList[troopId];
			
			TroopTemplate troop = Config.Shared.GetTroopById (troopId);
			// Titan troops show the squad's TitanTroopLevel; other troops show the level stored on
			// their config template.
			int troopLevel = DeployType == BattleSquadTO.DeployType.TitanTroop ? TitanTroopLevel : troop.level;
			
			troopStrs[i] = count + "x " + Lang.Tran (troop.name) + " (" + Lang.Tran ("level-n", "Level", troopLevel.ToString ()) + ")";
		}
		
		return string.Join ("\n", troopStrs);
	}
	
	/// <summary>
	/// Values held by the State property.
	/// </summary>
	public enum SquadSpendState : int {
		NotSpent, Queued, Spent
	}
}
