/*
 * Builds a user service request to recover a login from a recovery code; the request body is
 * created once in the constructor and attached when the command executes.
 */
using comms;
using com.torvinex.network;
using com.torvinex.rpc.userservice;

public class RecoverLogin : UserServiceCommand
{
    private ReqRecoverLogin reqRecoverLogin;

    public RecoverLogin(string recoverCode)
    {
        reqRecoverLogin = new ReqRecoverLogin();
        reqRecoverLogin.recoveryCode = recoverCode;
    }

    protected override void Execute(BaseReq req)
    {
        Logger.InfoCh("comms", "Auth", "recover login request");

        req.type = ReqRepType.RecoverLogin;
        req.reqRecoverLogin = reqRecoverLogin;
    }
}
