/*
 * Collects platinum earned from a friend's tavern, crediting it locally and reporting it to the
 * server. Send stores the friend, amount and timestamp and enqueues the command. Execute builds a
 * request with a single collected entry for that friend, adds the platinum to the profile, and
 * records the timestamp as the friend's last harvest time.
 */
using UnityEngine;
using System.Collections.Generic;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;


using Debug = UnityEngine.Debug;
using com.torvinex.wolf.model;

namespace comms
{
    public class HarvestTavernCommand : WolfServiceCommand
    {
        FriendTO friend;
        long timeStamp;
        int resourceAmount;

        public HarvestTavernCommand()
        {
        }

        public static HarvestTavernCommand Send(FriendTO friend, int resourceAmount, long timeStamp)
        {
            var command = new HarvestTavernCommand();
            command.friend = friend;
            command.timeStamp = timeStamp;
            command.resourceAmount = resourceAmount;

            Session.Instance.Network.Enqueue(command);
            return command;
        }

        protected override void Execute(WolfServiceReq req)
        {

            var harvestCommand = new ReqHarvestTavern();

            var resource = ConfigUtils.CreateResource( ResourceType.Platinum, resourceAmount );
            harvestCommand.harvestTime = timeStamp;
            // One entry per command: the friend's clide with the platinum amount, stamped with the
            // caller-supplied time rather than the current server time.
            harvestCommand.collected = new TarventHarvestFriendTO[]{ new TarventHarvestFriendTO{ clide=friend.clide, resource=resource } };
            
            req.harvestTavern = harvestCommand;

            //-- update local store
            UserProfile profile = Session.Instance.Profile;
            profile.Resources.Add(ResourceType.Platinum, resourceAmount);

            friend.lastHarvestTime = timeStamp;        
            // Logs the collection against the tavern building id with the platinum amount.
            Analytics.TrackEvent("ig.collect", new Dictionary<string,string>{ {"ig_item", "bld-tavern-1"}, {"ig_item_quantity", resourceAmount.ToString()}, {"ig_item_currency_type", ResourceType.Platinum.ToString() }, {"ig_item_group", "resource"}, });
        }
    }
}
