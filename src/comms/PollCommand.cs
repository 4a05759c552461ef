/*
 * Polls the server on a fixed interval with an RPC command whose only content is an empty poll
 * request. Poller is a component created under the session object. Its coroutine waits for the
 * interval, then waits frame by frame while the network is offline or sending, got a response
 * within the last second, or the scene is travelling or in battle. After that it runs a
 * PollCommand and waits for it to finish. Disabling the component drops the coroutine reference,
 * and enabling it again restarts polling.
 */
using System.Collections;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;
using UnityEngine;

public class Poller : MonoBehaviour
{
    private Session session;
    private IEnumerator pollingTask;
    /// <summary>
    /// Set by OnDisable when a poll loop was running, so that OnEnable knows to restart it.
    /// </summary>
    private bool resumePoll;

    void Start()
    {
        StartPoll();
    }

    public void StartPoll()
    {
        // Only one polling coroutine runs at a time. A call made while one exists does nothing.
        if (pollingTask == null)
        {
            pollingTask = PollingTask();
            StartCoroutine(pollingTask);
        }
    }

    public void StopPoll()
    {
        if (pollingTask != null)
        {
            StopCoroutine(pollingTask);
            pollingTask = null;
        }
    }


    IEnumerator PollingTask()
    {
        // The interval is never below two seconds. A configured 5000 ms gives 5 s; 1000 ms is
        // raised to 2 s.
        float pollInterval = Mathf.Max(Config.Shared.globals.networkPollInterval, 2000) / 1000f;
        Logger.InfoCh("comms", "Polling task every " + pollInterval + "secs.");

        while (true)
        {
            yield return new WaitForSeconds(pollInterval);

            // wait until session if online and not in transtions
            while (session && (!session.Network.IsOnline() ||
                              session.Scenes.TravellingOrTransitioning ||
                              session.Scenes.AtBattle() ||
                              session.Network.Status == comms.WolfNetwork.WolfNetworkStatus.Sending ||
                              session.Network.MillisecondsSinceLastResponse() < 1000 ))
            {
                yield return null;
            }

            //This happens if during polling, the user left the game.
            if (session == null || session.Profile == null)
            {
                // Ends the loop without clearing pollingTask, so a later StartPoll call will not
                // start a new loop.
                yield break;
            }

            session.Profile.OnPrePollNotification();

            WolfServiceResult result = new WolfServiceResult();
            // The poll is awaited, so the next interval starts only after this poll completes.
            yield return StartCoroutine(new comms.PollCommand().Execute(result));
        }
    }

    void OnEnable()
    {
        if (resumePoll)
        {
            resumePoll = false;
            StartPoll();
        }
    }

    void OnDisable()
    {
        // Disabling stops Unity coroutines, so pollingTask is cleared and polling restarts on enable.
        if (pollingTask != null)
        {
            pollingTask = null;
            resumePoll = true;
        }
        Logger.WarnCh("comms", "Polling task stoped due to OnDisable.");
    }

    public static Poller Create(Session session)
    {
        GameObject obj = new GameObject("Poller");
        obj.transform.parent = session.transform;
        Poller poller = obj.AddComponent<Poller>();
        // Assigned before Start runs, because Unity defers Start until after AddComponent has
        // returned.
        poller.session = session;
        return poller;
    }
}

namespace comms
{
    class PollCommand : WolfServiceCommand
    {
        internal override bool isRPC
        {
            get { return true; }
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.poll = new ReqPoll();
        }
    }
}
