/*
 * Inventory entry backed by a server inventory record and its reward. Use sends material and
 * evolution material rewards to a titan browsing panel and consumes everything else. Consume runs
 * chests at once and enqueues other rewards, asking for confirmation first when a capped currency
 * would overflow its storage. Populate draws the reward and count into either the selection
 * portrait or a grid cell.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.js;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using GameConstsTO = com.torvinex.wolf.model.GameConstsTO;

public class InventoryItem : BaseInventoryItem {

	protected PlayerProfile profile;
	protected InventoryItemTO item;

	BaseReward baseReward;
	public InventoryItem(PlayerProfile profile, InventoryItemTO item, int sectionIndex, int cellIndex)
		:base(sectionIndex, cellIndex)
	{
		this.profile = profile;
		this.item = item;
		this.baseReward = item.reward;
	}

	public override int Count() { return item.count; }

	public override void Use() {
		if (item.reward is MaterialReward) {
			BattleSetupBrowseTitanPanel.ShowForMaterial(item.reward as MaterialReward);
		} else if (item.reward is EvolutionMaterialReward) {
			BattleSetupBrowseTitanPanel.ShowForEvolutionMaterial(item.reward as EvolutionMaterialReward);
		} else {
			Consume();
		}
	}

	public override void Consume() {
		if ( item.reward is ChestReward ) {
			// Chests use CreateAndExecute rather than the enqueue path the other rewards take.
			comms.ConsumeInventoryCommand.CreateAndExecute(Session.Instance.Profile, item.reward);

		} else if ( item.reward is CurrencyReward && ConfigUtils.HasCap(((CurrencyReward)item.reward).resource.type) && Session.Instance.Profile.Resources.Get(((CurrencyReward)item.reward).resource.type) + ((CurrencyReward)item.reward).resource.amount > Session.Instance.Profile.Resources.GetCap(((CurrencyReward)item.reward).resource.type) ) {
			// Reached only for a currency with a cap whose current amount plus the reward exceeds
			// that cap, for example 900 held, a cap of 1000 and a reward of 200.
			WarnAboutResourceCapConsume(item);

		} else {
			EnqueueConsume(item);
		}
	}

	void WarnAboutResourceCapConsume(InventoryItemTO item) {
		if (item.reward is CurrencyReward) {
			var cReward = (CurrencyReward)item.reward;
			// The body's LoseAmount is the overflow, held plus reward minus cap: 900 + 200 - 1000
			// loses 100. Cancel has no action; only Use enqueues the consume.
			BasicDialog.Show(new BasicDialog.DialogData("title-headline-1") {
				Headline = Lang.Tran("confirm-resource-consume-title", new Dictionary<string, string> {
					{"Resource", WolfLang.GetName(cReward.resource.type)}
				}, "CONFIRM [Resource] USAGE").ToUpper(),
				Body = Lang.Tran("confirm-resource-consume", new Dictionary<string, string> {
					{"Amount", cReward.resource.amount.ToString() },
					{"Resource", WolfLang.GetName(cReward.resource.type) },
					{"LoseAmount", (Session.Instance.Profile.Resources.Get(cReward.resource.type) + cReward.resource.amount - Session.Instance.Profile.Resources.GetCap(cReward.resource.type)).ToString() }
				}, "Are you sure you want to use [Amount] [Resource]? You don't have enough [Resource] Storage to fit it all. If you use it now, you will lose [LoseAmount] [Resource]."),
				Buttons = new Dictionary<string, Action> {
					{Lang.Tran("button-cancel", "Cancel"), null },
					{Lang.Tran("button-use", "Use"), () => {
						EnqueueConsume(item);
					}}
				}
			});
		} else {
			// For a non-currency reward, logs a warning and consumes without asking.
			Logger.WarnCh("reward", "Told to warn about resource cap but not a currencyreward");
			EnqueueConsume(item);
		}
	}

	void EnqueueConsume(InventoryItemTO item) {
		comms.ConsumeInventoryCommand.CreateAndEnqueue(Session.Instance.Profile, item.reward);
	}

	public override void Populate(PortraitPanelSymbol portrait) {
		portrait.SetTemplate(baseReward, item.count);
    }


	public override void Populate(InventoryCell uiCell) {
		uiCell.portrait.SetTemplate(baseReward, item.count, false);
		// Storing this item on the cell is what lets the cell's click select it.
		uiCell.item = this;
		GameObjectUtils.SetActiveIfExists(uiCell.noItemContainer, false);
		GameObjectUtils.SetActiveIfExists(uiCell.itemContainer, true);
	}
}
