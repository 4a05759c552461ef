/*
 * Sends a Google Play or Game Center verification to the user service for validation. The static
 * helpers build the command and start it at once as a coroutine on the session. When the server
 * answers that the token is invalid, the player is signed out of Play Games and an error incident
 * is raised.
 */
using comms;
using System;
using com.torvinex.network;
using com.torvinex.rpc.userservice;
using GooglePlayGames;

public class ValidateAuthToken : UserServiceCommand
{
    private ReqValidateAuthToken reqValidateAuthToken;

    /// <summary>
    /// Each constructor sets only one verification field on the request body, leaving the other
    /// unset.
    /// </summary>
    public ValidateAuthToken(GooglePlayVerification googlePlayVerification)
    {
        reqValidateAuthToken = new ReqValidateAuthToken();
        reqValidateAuthToken.googleVerification = googlePlayVerification;
    }

    public ValidateAuthToken(GameCenterVerification gameCenterVerification)
    {
        reqValidateAuthToken = new ReqValidateAuthToken();
        reqValidateAuthToken.gcVerification = gameCenterVerification;
    }

    public static ValidateAuthToken ValidateGooglePlay(GooglePlayVerification googlePlayerVerification) {
        var cmd = new ValidateAuthToken(googlePlayerVerification);
        cmd.Start (
            ()=> {
                GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                var errorTitle = Lang.Tran("error-validating-gp", "GP error");
                var errorDetail = "Error validating GP";
                App.Instance.Errors.Throw(new ErrorIncident(ErrorCode.ValidateGP , errorTitle, errorDetail));
            }
        );
		return cmd;
    }

    public static ValidateAuthToken ValidateGameCenter(GameCenterVerification gameCenterVerification) {
        var cmd = new ValidateAuthToken(gameCenterVerification);
        cmd.Start (
            ()=> {
                GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                var errorTitle = Lang.Tran("error-validating-gc", "GC error");
                var errorDetail = "Error validating GC";
                App.Instance.Errors.Throw(new ErrorIncident(ErrorCode.ValidateGC , errorTitle, errorDetail));
            }
        );
		return cmd;
    }

    /// <summary>
    /// Does nothing when there is no session or network. onFail runs only for an INVALID result; a
    /// null response, such as one with a rejected header, or any other result passes without
    /// action.
    /// </summary>
    private void Start(Action onFail)
    {
        if (Session.Instance != null && Session.Instance.Network != null)
			Session.Instance.StartCoroutine(ExecuteTask(
				(resp) => {
					if (resp != null && resp.respValidateAuthToken != null) {
						Logger.InfoCh("social", "respValidateAuthToken result = " + resp.respValidateAuthToken.result.ToString() );
						if (resp.respValidateAuthToken.result == RespValidateAuthToken.ValidationResult.INVALID) {
							onFail();
						}
					}
				}
            ));
    }

    /// <summary>
    /// Attaches the body built in the constructor; Send calls this while assembling the request.
    /// </summary>
    protected override void Execute(BaseReq req)
    {
        req.type = ReqRepType.ValidateAuthToken;
        req.reqValidateAuthToken = reqValidateAuthToken;
    }
}
