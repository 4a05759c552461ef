/*
 * Maps a battle director to a coarse result category and picks the victory icon for a result
 * screen section. GetBattleType checks the defense flag before the setup's battle type. Setup
 * chooses the sprite from the serialized battleType, and uses the relic wars icon only for a war
 * battle whose PVP world setup is a relic war contest.
 */
using UnityEngine;

using wm = com.torvinex.wolf.config;

public class BattleResultSection : MonoBehaviour {

	public enum EBattleType : int { Unknown = 0, PVP, PVE, War, DefenceReplay, Guardian }
	
	[SerializeField]
	internal EBattleType battleType;

	[SerializeField]
	private UISprite victoryBattleIconSprite;
	  
	internal static EBattleType GetBattleType( BattleDirector director ) {
		// Defense wins over the setup type, so a defended battle is reported as DefenceReplay even
		// when its setup is PvP or war.
		if( director.UserOnDefense ) {
			return EBattleType.DefenceReplay;
		}

		switch( director.Setup.GetBattleType() ) {
		case wm.BattleType.BTCampaign: return EBattleType.PVE;
		case wm.BattleType.BTWar:      return EBattleType.War;
		case wm.BattleType.BTPvP:      return EBattleType.PVP;
		case wm.BattleType.BTGuardian:	return EBattleType.Guardian;
		default: return EBattleType.Unknown;
		}
	}

	public void Setup( BattleDirector director ) {
		// With no sprite assigned, Setup does nothing.
		if( victoryBattleIconSprite != null ) {
			switch( battleType ) {
			case EBattleType.War: {
				var pvpWorldSetup = director.Setup as PVPWorldSetup;
				if(pvpWorldSetup != null && pvpWorldSetup.battleType == wm.BattleType.BTWar && pvpWorldSetup.ContestType == wm.ContestType.RelicWar) {
					victoryBattleIconSprite.spriteName = "Icon_relicWars_large";
				} else {
					victoryBattleIconSprite.spriteName = "Victory";
				}
				break;
			}
			default:
				victoryBattleIconSprite.spriteName = "Victory";
				break;
			}
		}
	}	
}
