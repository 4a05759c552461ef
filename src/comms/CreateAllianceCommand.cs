/*
 * Creates an alliance through a coroutine that runs the request and then acts on the outcome. If
 * the server answers, the alliance is registered locally and the player is added as its creator.
 * If the client is offline, the offline dialog is shown; any other failure raises an error
 * incident. StartCoroutine stores the name on a new command and runs CreateAllianceCoroutine on
 * the Session. The creation cost is spent from the profile while the request is built, before the
 * server has answered.
 */
using System;
using System.Collections;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

using UnityEngine;



namespace comms
{
    ///
    /// Command to create an alliance.
    ///
    public class CreateAllianceCommand : WolfServiceCommand
    {
        public static Coroutine StartCoroutine(string allianceName)
        {
            CreateAllianceCommand cmd = new CreateAllianceCommand();
            cmd.allianceName = allianceName;

            Session s = Session.Instance;
            return s.StartCoroutine(cmd.CreateAllianceCoroutine());
        }


        protected override void Execute(WolfServiceReq req)
        {
            req.createAlliance = new ReqCreateAlliance() { name = allianceName };

            UserProfile p = Session.Instance.Profile;
            // Spends the configured creation cost locally as soon as the request is filled in,
            // ahead of any response.
            p.Resources.Spend(Config.Shared.globals.allianceCreateCost);
        }

        IEnumerator CreateAllianceCoroutine()
        {
            // create command
            WolfServiceResult result = new WolfServiceResult();
            yield return Session.Instance.StartCoroutine(Execute(result));

            // success
            RespCreateAlliance createdAlliance = (result.Response != null) ? result.Response.createAlliance : null;
            // In mocked comms mode the server result is replaced by a fake response with a random
            // id from 1 to 99999, so the success path still runs.
            if (DeviceSettings.MockedComms)
            {
                createdAlliance = new RespCreateAlliance();
                createdAlliance.allianceId = "" + UnityEngine.Random.Range(1, 100000);
            }

            if (createdAlliance != null)
            {
                UserProfile p = Session.Instance.Profile;

                // A full alliance object in the response wins over the bare id; GetOrCreate then
                // finds or makes the local alliance for that id and the requested name.
                String allianceId = (createdAlliance.alliance != null) ? createdAlliance.alliance.id : createdAlliance.allianceId;
                Alliance alliance = Session.Instance.Alliances.GetOrCreate(allianceId, allianceName);

                if (createdAlliance.alliance != null)
                {
                    alliance.PopulateFromTO(createdAlliance.alliance);
                }

                // The player is added as creator only when their profile is not already linked to
                // this alliance, so they are not added twice.
                if (p.Alliance == null || p.Alliance != alliance)
                {
                    alliance.Members.Add(p, AllianceUtils.GetCreatorRole()); // add the player as the creator
                }
            }
            else if (result.Offline)
            {
                OfflineUtils.ShowOfflineDialog();
            }
            else
            {
                App.Instance.Errors.Throw(new ErrorIncident(ErrorNo.Alliance_CreateFailed, null, "Failed to create alliance"));
            }
        }

        #region Internal

        String      allianceName;

        #endregion
    }
}
