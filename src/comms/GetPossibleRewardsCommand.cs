/*
 * Asks the server which rewards a chest can give and hands them to an optional callback.
 * CreateAndEnqueue builds the request before enqueueing, and Execute only attaches it.
 * HandleResponse runs the base handling first and then passes resp.possibleRewards.possibleRewards
 * to the callback when one was given.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	public class GetPossibleRewardsCommand : WolfServiceCommand
	{
		private ReqGetPossibleRewards possibleRewards;
		private Action<BaseReward[]> callback;

	    public GetPossibleRewardsCommand()
	    {
	    }
		
	    public static void CreateAndEnqueue(string chestId, Action<BaseReward[]> rewardsCallback = null)
	    {
			var item = new GetPossibleRewardsCommand();
			item.possibleRewards = new ReqGetPossibleRewards();
			item.possibleRewards.chestId = chestId;
			item.callback = rewardsCallback;
	        Session.Instance.Network.Enqueue(item);
	    }
	    
	    protected override void Execute(WolfServiceReq req)
	    {
			req.possibleRewards = possibleRewards;
	    }
		
		internal override void HandleResponse (WolfServiceResp resp)
		{
			base.HandleResponse (resp);
			
			if (callback != null)
			{
				callback(resp.possibleRewards.possibleRewards);
			}
		}

	}
}
