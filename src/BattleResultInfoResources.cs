/*
 * Fills a row of resource symbols on the battle result screen with what the user gained or lost.
 * Setup first gathers amounts into a StoredResources. For a defender these are the stolen losses
 * or the replay's defence rewards and honour change; for an attacker they are the stolen and
 * reward resources. Only allowed types are kept. It then shows or hides its own object by how many
 * entries fit the symbols, fills symbols in order, puts an optional chest in the next free slot
 * and hides the rest.
 */
using com.torvinex.wolf.config;
using System;
using UnityEngine;

public class BattleResultInfoResources : BattleResultInfo
{
    [SerializeField]
    private ResourceType[] allowedResources;

    [SerializeField]
    private bool looted;
    [SerializeField]
    internal bool allowChest;
    [SerializeField]
    internal bool allowLess;
    [SerializeField]
    internal ResourceAmountSymbol[] resourceSymbols = new ResourceAmountSymbol[0];

    public override void Setup(BattleDirector director)
    {
        Logger.InfoCh("UI", GetType().Name + ".Setup");

        ClientChestTemplate chest = director.UserWon ? director.Setup.Rewards.WinningChest : null;
        TileWorld world           = director.World;
        bool onDefense            = director.UserOnDefense;
        bool won                  = director.UserWon;

        // Negative amounts must be allowed, because a looted defender's row is built by spending
        // from an empty store.
        StoredResources resources = new StoredResources { NegativeAllowed = true };
        if (onDefense)
        {
            if (looted)
            {
                resources.Spend(director.StolenResources);
            }
            else
            {
                var replaySetup = world.Setup as ReplayWorldSetup;
                if (replaySetup != null)
                {
                    resources.Add(replaySetup.DefenceRewards);
                    if (replaySetup.resultTo.defenderHonourChange != 0)
                        resources.Add(ResourceType.Honour, replaySetup.resultTo.defenderHonourChange);
                }
            }
        }
        else
        {
            resources.Add(director.StolenResources);
            resources.Add(director.Setup.GetAttackerRewardResourcesForDisplay(won, true));
        }

        var rewardResources = resources.GetList().FindAll(
            rr => Array.Exists(allowedResources, ar => ar == rr.type));

        var boolVal = allowChest && chest != null ? 1 : 0;
        var numResources = rewardResources.Count + boolVal;
        // With allowLess off the entry count must equal the symbol count exactly; with it on the
        // count may be smaller. Example: three symbols, two resources and a chest make 3, active
        // either way; two resources without a chest make 2, active only with allowLess.
        var active = !allowLess ? resourceSymbols.Length == numResources : numResources <= this.resourceSymbols.Length;
        gameObject.SetActive(active);
        Logger.InfoCh("UI", "BattleResultInfoResources.Setup " + name +
            " active=" + gameObject.activeSelf +
            " numResources=" + numResources + " == resourceSymbols.Length " + resourceSymbols.Length +
            " rewardResources.Count=" + rewardResources.Count +
            " resourceSymbols.Length=" + resourceSymbols.Length +
            " allowChest=" + allowChest +
            " showChest=" + chest);

        int symbolIndex = 0;

        for (int i = 0; i < rewardResources.Count; i++)
        {
            var rewardResource = rewardResources[i];

            // A zero amount takes no symbol, so the next entry uses this slot.
            if (rewardResource.amount == 0)
                continue;

            if (symbolIndex >= resourceSymbols.Length)
                break;

            var symbol = resourceSymbols[symbolIndex];
            symbol.gameObject.SetActive(true);

            var multiplier = world.Setup.GetOffenceBonusResourceMultiplier(rewardResource.type);
            // The shown amount is split back into base and bonus: with a multiplier of 2, 300
            // becomes 300 / 3 = 100 and the green postfix shows +200.
            if (multiplier != 0)
            {
                var origAmount = rewardResource.amount;
                rewardResource.amount = (int)(rewardResource.amount / (multiplier + 1));
                var _numBonusCoins = origAmount - rewardResource.amount;
                if (_numBonusCoins > 0)
                    symbol.AmountPostfix = " [00FF00]+" + StringUtils.AddCommasToNumber(_numBonusCoins);
            }

            symbol.SetType(rewardResource.type);
            symbol.SetAmount(0, false);
            symbol.SetAmount(rewardResource.amount, true);
            if (!won)
                symbol.ShowFull(true);

            symbolIndex++;
        }

        // The chest only takes a slot left over after the resources.
        if (allowChest && symbolIndex < resourceSymbols.Length && chest != null)
        {
            var symbol = resourceSymbols[symbolIndex];
            symbol.gameObject.SetActive(true);

            symbol.SetChest(chest, false);
            if (!won)
                symbol.ShowFull(true);
            chest = null;

            symbolIndex++;
        }

        // Slots not filled above are hidden.
        for (int i = symbolIndex; i < resourceSymbols.Length; i++)
        {
            resourceSymbols[i].gameObject.SetActive(false);
        }
    }
}
