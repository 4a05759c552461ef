/*
 * Holds at most one pending error incident. Throw logs an incident, stores it and reacts, and
 * ignores further incidents until Pop clears the slot. The reaction is to restart after the
 * current frame, quitting once the incident count reaches the configured limit. When
 * RestartOnError is false, it shows the message in a basic dialog instead.
 */
using UnityEngine;
using System.Collections;

public class ErrorIncidents
{
    public const string SOUND_FMOD_ERROR = "An invalid object handle was used";
    public ErrorIncident Incident
    {
        get; 
        private set;
    }

    /// <summary>
    /// Counts accepted incidents only. Pop does not reset it.
    /// </summary>
    public int IncidentsCount;

    /// <summary>
    /// This triggers a non-critical error with a custom localstring
    /// </summary>
    public void ThrowNonCritical(string localString, string buttonText = null)
    {
        ErrorIncident incident = new ErrorIncident(0, localString);
        incident.FriendlyButtonText = buttonText;
        incident.LogAsError = false;
        Throw(incident);
    }

    /// <summary>
    /// Add an error before a Popup is displayed
    /// </summary>
    public void Throw(ErrorIncident incident)
    {
        // Null incidents are ignored, and so is any incident while one is pending, so the first
        // incident is kept until Pop.
        if (Incident == null && incident != null)
        {
            IncidentsCount++;
            string logString = null;
            // A failure while building the log text is caught, so the incident is still stored and
            // handled.
            try { logString = incident.GetLogString(); } catch (System.Exception unhandledException) { logString = "Error generating error log :X " + unhandledException; }

            if (incident.LogAsError == true)
            {
                Logger.Error(incident.ErrorCode, "Error incident: " + logString);
            }
            else
            {
                Logger.Warn("Error incident: " + logString);
            }

            Incident = incident;
            HandleError(incident);
        }
    }

    private void HandleError(ErrorIncident incident)
    {
        var config = Config.Shared;

        // A debug message starting with the sound error text switches music and effects off before
        // any restart.
        if (incident.DebugMessage != null && incident.DebugMessage.StartsWith(SOUND_FMOD_ERROR))
        {
            Sound.MusicEnabled = false;
            Sound.SfxEnabled = false;
        }

        if (RestartOnError)
        {
            App.Instance.StartCoroutine(RestartTask());

            // Without config or globals the limit is int.MaxValue, so the app does not quit here.
            // With a limit of 3, the third accepted incident quits after the restart coroutine has
            // been started.
            if (IncidentsCount >= (config != null && config.globals != null ? config.globals.forceQuitAfterErrorCount : int.MaxValue))
            {
                Application.Quit();
            }
        }
        else
        {
            var message = incident.GetLogString();
            BasicDialog.Show(message);
            Debug.LogError("RESTART APP (ignored): " + message);
        }
    }

    public bool RestartOnError = true;

    IEnumerator RestartTask()
    {
        if(Session.HasInstance)
        {
            Session.Instance.StopAllCoroutines();
        }
        // Waits until the current frame ends before restarting.
        yield return new WaitForEndOfFrame();
        App.Instance.Restart();
    }

    /// <summary>
    /// Returns the Incident and clears it
    /// </summary>
    public ErrorIncident Pop()
    {
        var toReturn = Incident;
        Incident = null;
        return toReturn;
    }

}
