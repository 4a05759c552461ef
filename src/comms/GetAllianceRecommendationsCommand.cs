using com.torvinex.wolf.commands;


namespace comms
{
    /// <summary>
    /// list of recommended alliances for you.
    /// </summary>
    class GetAllianceRecommendationsCommand : WolfServiceCommand
    {
        protected override void Execute(WolfServiceReq req)
        {
            // Empty request; the server picks the recommendations.
            req.getAllianceRecommendations = new ReqGetAllianceRecommendations();
            return;
        }
    }
}
