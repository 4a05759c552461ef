/*
 * Loads an alliance's projects and their contributions. A Request without a template id asks for
 * all projects; with one, it narrows to that template and also asks for the leaderboard.
 * HandleResponse copies the returned projects into the alliance before the base handling runs.
 */
using System;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;


namespace comms
{
	/// <summary>
	/// Requests the list of alliance projects and their contributions for a specific alliance
	/// </summary>
	class GetAllianceProjectsCommand : WolfServiceCommand
	{
        Alliance alliance;
        string projectTemplateId;

        public static void Request(Alliance alliance,  Action<WolfServiceResp> onResponse, Action onOffline)
		{
			GetAllianceProjectsCommand cmd = new GetAllianceProjectsCommand();
			cmd.alliance = alliance;
            cmd.Execute(onResponse, onOffline);
        }
        public static void Request(Alliance alliance, string projectTemplateId, Action<WolfServiceResp> onResponse, Action onOffline)
        {
            GetAllianceProjectsCommand cmd = new GetAllianceProjectsCommand();
            cmd.alliance = alliance;
            cmd.projectTemplateId = projectTemplateId;
            cmd.Execute(onResponse, onOffline);
        }

        protected override void Execute(WolfServiceReq req)
		{
			req.getAllianceProjects = new ReqGetAllianceProjects()
            {
                allianceId = alliance.Id
			};
            // A null template id leaves both fields unset, while an empty string still counts as
            // given and turns on the leaderboard.
            if (projectTemplateId != null)
            {
                req.getAllianceProjects.projectTemplateId = projectTemplateId;
                req.getAllianceProjects.leaderboard = true;
            }
        }
        internal override void HandleResponse(WolfServiceResp resp)
        {
	        if (resp.getAllianceProjects != null)
			{
		        alliance.Projects.PopulateFromTO(resp.getAllianceProjects.projects);
	        }
	        base.HandleResponse(resp);
		}
    }
}
