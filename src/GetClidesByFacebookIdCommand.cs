using System;
using System.Collections.Generic;
using comms;
using com.torvinex.rpc.userservice;

/// <summary>
/// Asks the user service which players are registered with the given Facebook ids; the callback
/// gets them, or null when the request failed or there is no network.
/// </summary>
public class GetClidesByFacebookIdCommand : UserServiceCommand
{
    private readonly string[] facebookIds;

    public GetClidesByFacebookIdCommand(List<string> facebookIds)
    {
        this.facebookIds = facebookIds != null ? facebookIds.ToArray() : new string[0];
    }

    public static void Send(List<string> facebookIds, Action<FacebookClideTO[]> onResult)
    {
        if (!Session.HasInstance || Session.Instance.Network == null)
        {
            onResult(null);
            return;
        }
        var cmd = new GetClidesByFacebookIdCommand(facebookIds);
        Session.Instance.StartCoroutine(cmd.ExecuteTask(resp =>
        {
            bool ok = resp != null && resp.status == ResponseStatus.OK && resp.respGetClidesByFacebookId != null;
            onResult(ok ? resp.respGetClidesByFacebookId.clides : null);
        }));
    }

    protected override void Execute(BaseReq req)
    {
        req.type = ReqRepType.GetClidesByFacebookId;
        req.reqGetClidesByFacebookId = new ReqGetClidesByFacebookId { facebookIds = facebookIds };
    }
}
