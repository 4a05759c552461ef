/*
 * Requests the current war progress by attaching an empty ReqGetWarProgress to the outgoing
 * request.
 */
using com.torvinex.wolf.client.services;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using comms;
using System.Collections.Generic;

namespace comms
{
	public class GetWarProgressCommand : WolfServiceCommand
	{
		public string Clide;
		
		public GetWarProgressCommand() : base()
		{
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			var warProgress = new ReqGetWarProgress() { };
			req.getWarProgress = warProgress;	
		}
		
		/// <summary>
		/// Appends count generated players to the list and returns their summed points; losses
		/// alternate 0,1, wins cycle 0 to 6, points are twice the wins and morale is 3 minus
		/// losses, so count 3 gives wins 0,1,2 and returns 6, and only the first clide has no
		/// number suffix.
		/// </summary>
		private int AddFakePlayers(List<WarPlayerProgressTO> players, bool friendly, int count)
		{
			var baseStr = friendly ? "myfriend" : "myenemy";
			int points = 0;
			for (int i = 0; i < count; i++)
			{
				int losses = i % 2;
				int wins = i % 7;
				int score = wins * 2;
				points += score;
				players.Add(new WarPlayerProgressTO {
					clide = baseStr + (i == 0 ? string.Empty : i.ToString()), 
					losses = losses,
					wins = wins,
					morale = 3 - losses,
					points = wins*2,
					name = (friendly?"Friend ":"Rival ") + i
				});
			}
			return points;
		}
	}
}
