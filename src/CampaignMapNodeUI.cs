/*
 * Fills the panel for the selected campaign node. It shows the title, a description with a
 * difficulty phrase, the gold still left to raid and the battle cost, and enables the battle
 * button only when the node is playable. BattleClicked starts the node.
 */
using UnityEngine;
using System;
using com.torvinex.wolf.config;

public class CampaignMapNodeUI : MapNodeOverlayUI {
	private const float MINIMUM_OFFENSIVE_POWER = 730;
	[SerializeField] private UILabel descLabel;
	
	[SerializeField] private ResourceAmountSymbol goldResource;
	[SerializeField] private ResourceAmountSymbol costResource;
	
	[SerializeField] private ButtonSymbol battleButton;

    protected override void Populate ()
	{
		CampaignMapNodeView view = NodeView as CampaignMapNodeView;
		if (view == null) {
			return;
		}

		PlayerCampaignNode node = view.Node;
		// Without a name key, the raw template id is shown untranslated.
		string nameKey = String.IsNullOrEmpty(node.NodeTemplate.name) ? node.NodeTemplate.id : Lang.Tran(node.NodeTemplate.name);

        TileWorld world = Session.Instance.Profile.World;
        //Make some pve difficulty verbiage
        string desc = Lang.Tran(node.NodeTemplate.name + "_desc") + "\n";
        
        //Use a suggested level
        int suggestedCastleLevel = node.NodeTemplate.suggestedCastleLevel;
        // Example with a suggested level of 10: 10 gives normal, 7 or below very hard, 8 or 9
        // hard, 13 or above very easy, and 11 or 12 easy.
        if (suggestedCastleLevel > 0)
        {
            int playerCastleLevel = world.DefensiveOwner.CastleLevel;
            Logger.LogCh("tileworld", "Loading node " + nameKey + ". Player Castle Level is " + playerCastleLevel + " and suggested is " + suggestedCastleLevel + "!");
            
            if (playerCastleLevel == suggestedCastleLevel)
            {
                desc += Lang.Tran("pve-difficulty-normal");
            }
            else if (playerCastleLevel < suggestedCastleLevel - 2)
            {
                desc += Lang.Tran("pve-difficulty-veryHard");
            }
            else if (playerCastleLevel < suggestedCastleLevel)
            {
                desc += Lang.Tran("pve-difficulty-hard");
            }
            else if (playerCastleLevel > suggestedCastleLevel + 2)
            {
                desc += Lang.Tran("pve-difficulty-veryEasy");
            }
            else if (playerCastleLevel > suggestedCastleLevel)
            {
                desc += Lang.Tran("pve-difficulty-easy");
            }
        }
        else
        {
            //Old style, just go off the power checker for the castle
            int difficultyPower = node.NodeTemplate.difficultyPower;
            float playerPower = PowerLevel.GetOffensivePower(world);
        
            //hardcoded fix
            if (playerPower < MINIMUM_OFFENSIVE_POWER){
            	playerPower = MINIMUM_OFFENSIVE_POWER;
            }

            if (playerPower * .5 > difficultyPower)
            {
                desc += Lang.Tran("pve-difficulty-veryEasy");
            }
            else if (playerPower * .8 > difficultyPower)
            {
                desc += Lang.Tran("pve-difficulty-easy");
            }
            else if (playerPower * 1.2 > difficultyPower)
            {
                desc += Lang.Tran("pve-difficulty-normal");
            }
            else if (playerPower * 1.5 > difficultyPower)
            {
                desc += Lang.Tran("pve-difficulty-hard");
            }
            else
            {
                desc += Lang.Tran("pve-difficulty-veryHard");
            }
        }
		
		PopulateUtil.Populate (nameLabel, nameKey);
		
		PopulateUtil.Populate(descLabel, desc);

        if (goldResource)
        {
            // The gold shown is the level's loot after subtracting what node.Raided records.
            StoredResources storedResources = new StoredResources();
            storedResources.Add(node.NodeTemplate.campaignLevel.loot);
            storedResources.Spend(node.Raided);
            goldResource.Set (ResourceType.Gold, storedResources.Get(ResourceType.Gold));
        }

        if (battleButton)
        {
            battleButton.Enabled = view.Node.CanPlay();
        }

        if (costResource) {
            costResource.SetCost(Config.WorldConfig.campaignBattleCost);
        }
    }
	
	/// <summary>
	/// Assumes the overlay's view is a CampaignMapNodeView with a node; there is no null check.
	/// </summary>
	public void BattleClicked()
    {
		CampaignMapNodeView view = NodeView as CampaignMapNodeView;
		view.Node.Play();
	}
}
