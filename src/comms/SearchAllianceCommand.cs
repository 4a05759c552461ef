/*
 * Searches alliances by one term; Request hands the command straight to the base Execute overload
 * with response and offline callbacks rather than enqueueing it.
 */
using com.torvinex.wolf.commands;

namespace comms
{
	public class SearchAllianceCommand : WolfServiceCommand
	{
		private string searchTerm;
		
		public static void Request(string searchTerm, System.Action<WolfServiceResp> onResponse, System.Action onOffline)
		{
			var command = new SearchAllianceCommand();
			command.searchTerm = searchTerm;
			command.Execute(onResponse, onOffline);
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			req.findAlliance = new ReqFindAlliance
			{
				searchTerm = this.searchTerm
			};
		}
	}
}
