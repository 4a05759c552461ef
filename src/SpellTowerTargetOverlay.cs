/*
 * Marks the target of a titan defence building during a battle with an icon of that building's
 * titan. CreateIfRequired returns null unless the junction is a TitanDefence building with a titan
 * and its world's battle director is in the Playing stage; only then does it load the prefab and
 * call Init. Init tracks the entity, picks the icon and subscribes to battle stage changes. The
 * overlay destroys itself once the stage leaves Playing, and OnDestroy unsubscribes through the
 * tracked entity's world.
 */
using System;
using UnityEngine;

using com.torvinex.wolf.config;

public class SpellTowerTargetOverlay : WorldTrackingUI {
  
  public UIScalingSprite ScalingSprite;
  
  [SerializeField] private GameObject overlay;

  private void Init( EntityTitanJunction titanJunction ) {
    TileEntity entity = titanJunction.Entity;
    Track(titanJunction.Entity);   
    
    TitanTemplate spellcasterTitanT = titanJunction.Titan;
    // The icon is chosen in this order: the defensive ability image in a campaign world, the daily
    // campaign avatar when GetDailyCampaignPortrait finds one, then the small icon, or the
    // portrait when the small icon is null.
    CampaignWorldSetup campaignWorldSetup = TileWorld.Primary.Setup as CampaignWorldSetup; // check if this is campaign level
    if (campaignWorldSetup != null) {
      // pve mode - replace frame content with battle specific portrait
      ResourceLoader.Instance.LoadInto( ScalingSprite, spellcasterTitanT.defensiveAbility.uiImage, true );
    }
    else {
      // maybe it is a daily campaign level
      var dailyIcon = GetDailyCampaignPortrait();
      if(dailyIcon != null) {
        ResourceLoader.Instance.LoadInto( ScalingSprite, dailyIcon, true ); 
      }
      else {
        // in PvP use small icon (if any, with fallback to portrait)
        if(spellcasterTitanT.smallIcon != null) {
          ResourceLoader.Instance.LoadInto( ScalingSprite, spellcasterTitanT.smallIcon, true ); 
        }
        else {
          ResourceLoader.Instance.LoadInto( ScalingSprite, spellcasterTitanT.portrait, true ); 
        }      
      }
    }
    
    TileWorld world = entity.World;
    
    BattleDirector battleDirector = world.BattleDirector;
    if ( battleDirector != null ) {
      battleDirector.StageChanged += HandleBattleStageChanged;
      // Calling the handler right away covers a stage that changed before subscribing, and it
      // destroys the overlay at once unless the stage is Playing.
      HandleBattleStageChanged(battleDirector.Stage);
    }
    else {
      // Without a battle director nothing is subscribed and the overlay stays alive with its
      // visible part hidden.
      GameObjectUtils.SetActiveIfExists(overlay, false);
    }
  }

  void HandleBattleStageChanged( BattleDirectorStage stg ) {
    if (stg != BattleDirectorStage.Playing) {
      Destroy(gameObject);
    }
  }
  
  void OnDestroy() {
    if (TrackingEntity != null) {
      TileWorld world = TrackingEntity.World;
      BattleDirector battleDirector = world.BattleDirector;
      if ( battleDirector != null ) {
        battleDirector.StageChanged -= HandleBattleStageChanged;
      }      
    }
  }
  
  public static SpellTowerTargetOverlay CreateIfRequired( EntityTitanJunction titanJunction ) {
    if (titanJunction == null) { return null; }
   
    if (titanJunction.TemplateAsBuilding.type != BuildingType.TitanDefence) {
      return null;
    }
    
    if (titanJunction.Titan == null) {
      return null;
    }
    
    TileWorld world = titanJunction.World;
    if (world.BattleDirector == null || world.BattleDirector.Stage != BattleDirectorStage.Playing) {
      return null;
    }
    
    UnityAsset pfbAsset = Config.UIConfig.spellTowerTargetOverlayUI;
    UnityEngine.Object pfb = ResourceLoader.Instance.Load(pfbAsset, false);
    if (pfb) {
      SpellTowerTargetOverlay instance = WorldView.Current.AddOverlayUiPrefab<SpellTowerTargetOverlay>(pfb);
      if(instance != null) { instance.Init(titanJunction);}
      return instance;
    }
    return null;
  }

  /// <summary>
  /// Checks the primary world's setup twice. A PVP setup with a day index above 0 looks up its
  /// daily campaign by index, and a replay setup whose resultTo names a daily campaign id looks it
  /// up by id; either returns the avatar image, otherwise null.
  /// </summary>
  private UnityAsset GetDailyCampaignPortrait() {
    WorldSetup worldSetup = TileWorld.Primary.Setup;
    PVPWorldSetup pvpWorldSetup = worldSetup as PVPWorldSetup;
    if(pvpWorldSetup != null && pvpWorldSetup.DailyCampaignDayIndex > 0) {
      var dailyT = DailyCampaignUtils.GetDailyCampaignForDayIndex(pvpWorldSetup.DailyCampaignDayIndex);
      if(dailyT != null && dailyT.avatarImage != null) {
        return dailyT.avatarImage;
      }
    }
    
    // defence
    ReplayWorldSetup replayWorldSetup = worldSetup as ReplayWorldSetup;
    if(replayWorldSetup != null && replayWorldSetup.resultTo != null && !string.IsNullOrEmpty(replayWorldSetup.resultTo.dailyCampaignId)) {
      var dailyT = Config.Shared.GetDailyCampaignById(replayWorldSetup.resultTo.dailyCampaignId);
      if(dailyT != null && dailyT.avatarImage != null) {
        return dailyT.avatarImage;
      }
    }
      
    return null; // no daily campaign
  }
}
