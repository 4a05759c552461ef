using System;
using System.Collections.Generic;
using com.torvinex.main.userservice;
using com.torvinex.network;
using com.torvinex.rpc.userservice;
using com.torvinex.wolf.commands;

namespace comms
{
    /// <summary>
    /// Signs the device's account in through the user service and keeps the ticket that game
    /// requests carry. The saved cinta names the account; without one the server makes a new
    /// account, whose ids are then saved for the next login.
    /// </summary>
    public class Authenticator
    {
        private class LoginCommand : UserServiceCommand
        {
            protected override void Execute(BaseReq req)
            {
                req.type = com.torvinex.rpc.userservice.ReqRepType.Login;
                req.reqLogin = new ReqLogin();
                if (!string.IsNullOrEmpty(DeviceSettings.AuthCinta))
                {
                    req.reqLogin.key = DeviceSettings.AuthCinta;
                    req.reqLogin.type = LookupKeyType.Cinta;
                }
                else if (!string.IsNullOrEmpty(DeviceSettings.AuthUsername))
                {
                    req.reqLogin.key = DeviceSettings.AuthUsername;
                    req.reqLogin.type = LookupKeyType.Username;
                }
                req.reqLogin.loginBy = DeviceSettings.AuthLoginBy;
                req.reqLogin.deviceType = AppConfig.DEVICE_TYPE;
                req.reqLogin.version = AppConfig.APP_VERSION;
                req.reqLogin.googlePlayId = WolfSocial.GetGooglePlayId() ?? string.Empty;
                req.reqLogin.facebookId = WolfSocial.GetFacebookId() ?? string.Empty;
                req.reqLogin.gameCenterId = WolfSocial.GetGameCenterId() ?? string.Empty;
            }
        }

        /// <summary>The ticket of the last successful login; null before one and after a failed one.</summary>
        public AuthTicket AuthTicket { get; private set; }

        public void DoAuth(INetwork network, Action<AuthResponseStatus> onDone)
        {
            new LoginCommand().Send(network, null, resp =>
            {
                var login = resp != null && resp.status == ResponseStatus.OK ? resp.respLogin : null;
                if (login == null || login.authTicket == null || string.IsNullOrEmpty(login.authTicket.Hash))
                {
                    Logger.WarnCh("comms", "Auth failed", resp != null ? resp.status.ToString() : "no response", resp != null ? resp.errorMessage : "");
                    AuthTicket = null;
                    // No reply at all (the call timed out or the gateway refused it) is a timeout.
                    onDone(resp == null ? AuthResponseStatus.Timeout : AuthResponseStatus.Failed);
                    return;
                }

                AuthTicket = login.authTicket;
                if (!string.IsNullOrEmpty(login.cinta) && login.cinta != DeviceSettings.AuthCinta)
                {
                    DeviceSettings.AuthCinta = login.cinta;
                }
                if (!string.IsNullOrEmpty(login.clide) && login.clide != DeviceSettings.AuthClide)
                {
                    DeviceSettings.AuthClide = login.clide;
                }
                if (!string.IsNullOrEmpty(login.username) && login.username != DeviceSettings.AuthUsername)
                {
                    DeviceSettings.AuthUsername = login.username;
                }
                if (login.conflicts != null && login.conflicts.Length > 0 && Session.HasInstance)
                {
                    Session.Instance.ProfileConflicts = new List<LoginConflict>(login.conflicts);
                }
                onDone(AuthResponseStatus.Ok);
            });
        }
    }
}
