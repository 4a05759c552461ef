/*
 * Builds a user service login request that looks the account up by the given username, sent
 * through the shared UserServiceCommand path.
 */
using comms;
using com.torvinex.network;
using com.torvinex.rpc.userservice;

public class LoginUsername : UserServiceCommand
{
    private string username;

    public LoginUsername(string username)
    {
        this.username = username;
    }

    protected override void Execute(BaseReq req)
    {
        req.type = ReqRepType.Login;
        req.reqLogin = new ReqLogin();
        req.reqLogin.key = username;
        req.reqLogin.type = LookupKeyType.Username;
    }
}
