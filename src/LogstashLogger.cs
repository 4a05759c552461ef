/*
 * Reports client errors to a logstash server over TCP. ErrorCh filters and classifies an error,
 * SendMessageWithJBLog appends the in-game console history, ReportLog adds device, session and
 * config fields, Enqueue serializes the event and saves it to disk, and TrySend starts an
 * asynchronous write of the queue head. OnLogSent finishes that write, dequeues it, then calls
 * TrySend again, so queued events go out one after another and the socket is closed once the queue
 * is empty. The queue doubles as the lock object for the queue itself and for the locked flag,
 * which allows only one write in flight.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Linq;
using JsonFx.Json;
using io = System.IO;

/// <summary>
/// Sends JSON log events one at a time over a TCP stream; each is a single UTF-8 line. The newest
/// event is also kept on disk until it has been sent.
/// </summary>
public class LogstashLogger : Loggable
{
    /// <summary>
    /// Resolved under Application.persistentDataPath; the file holds one serialized event, not a
    /// list.
    /// </summary>
    const string CRASH_LOG_FILE = "crashlog/crashlog.bytes";
	/// <summary>
	/// ErrorCh returns once errorSentNum exceeds this, so counts 0 through 32 pass and at most 33
	/// errors are sent per run.
	/// </summary>
	const int MAX_ERROR_SEND = 32;
	
	private static LogstashLogger _instance;
	private TcpClient sock;
	private Stream stream;
	/// <summary>
	/// True from BeginWrite until OnLogSent or a catch releases it; read and written only inside
	/// lock(queuedMessages).
	/// </summary>
	private bool locked = false;
	private string crashlogFile;

	private static string lastBattleId;

	public int ServerPort = 9999;
	public string ServerHostname = "client-logstash.studio.example";
	public static bool SendOnError = true;

	/// <summary>
	/// Incremented in ErrorCh before the event is built, so the first error is reported with
	/// errorNum "1".
	/// </summary>
	private static int errorSentNum = 0;

	#region Lazily loading queue of messages not yet sent
	/// <summary>
	/// Each entry is one complete UTF-8 line; the head stays queued while it is being written.
	/// </summary>
	private Queue<byte[]> queuedMessages = new Queue<byte[]>();
	#endregion

	public static LogstashLogger Instance
	{
		get
		{
			if( _instance == null )
				_instance = new LogstashLogger();
			return _instance;
		}
	}

    /// <summary>
    /// Reloads the event left on disk by an earlier run as the first queued item, so it is sent
    /// before any new event; a read failure is only printed.
    /// </summary>
    private LogstashLogger()
    {
        try
        {  
            var filename = GetCrashLogFilename();
            if (io.File.Exists(filename))
            {
                byte[] lastCrashLog = io.File.ReadAllBytes(filename);
                lock (queuedMessages)
                {
                    queuedMessages.Enqueue(lastCrashLog);
                }
            }
        } catch(System.Exception e) {
            Console.WriteLine("Failed to reload old crashlog: " + e);
        }
    }
	/// <summary>
	/// Null or empty ids are ignored, so the last real id is kept for later reports.
	/// </summary>
	public static void SetLastBattleId(string battleId) {
		if (!string.IsNullOrEmpty(battleId)) {
			lastBattleId = battleId;
		}
	}

   /** Sends a log message including console. Still needed for some PHP errors */
	public void SendMessageWithJBLog(string messageStr, Dictionary<string, string> fields = null) {
		if (JBLogger.instance != null && JBLogger.instance.Logs != null) {
			var logs = new StringBuilder();
			try {
				foreach (var log in JBLogger.instance.Logs) {
					// Each console entry becomes a line of round-trip ("O") time, channel if any,
					// and message, each prefixed by a newline.
					logs.Append("\n" + log.Time.ToString("O") + (String.IsNullOrEmpty(log.channel)? " " : " " + log.channel + " ") + log.message);
				}
				messageStr += logs.ToString();
			}
			catch(Exception e) {
				// The history is appended only after the loop completes, so on failure none of it
				// is added, only the exception text.
				messageStr += "Failed to add log messages: " + e;
			}
		}
		ReportLog(messageStr, fields);
	}

	/// <summary>
	/// The caller's dictionary is filled in place; fields are added before queueing, and sending
	/// starts right after.
	/// </summary>
	public void ReportLog(string message, Dictionary<string, string> fields) {
		if(fields == null) {
			fields = new Dictionary<string, string>();
		}

		AddStandardFields(fields);
		Enqueue(message, fields);
		TrySend();
	}

	private string GetCrashLogFilename() {
		if (crashlogFile == null) 
		{
            // Cached after the first call, so the directory is created only once.
            crashlogFile = Path.Combine(Application.persistentDataPath, CRASH_LOG_FILE);
	        // Ensure the containing directory exists.
            io.Directory.CreateDirectory(Path.GetDirectoryName(crashlogFile));
		}

		return crashlogFile;
	}


	private void Enqueue(string messageStr, Dictionary<string, string> fields) {
		string json;
		byte[] bytes = null;
		try {
            messageStr = CharUtils.RemoveSurrogatePairs(messageStr, "*?*");
            // The keys are copied first because assigning through the indexer while enumerating
            // fields.Keys changes the dictionary and breaks the enumeration.
            List<string> keys = new List<string>(fields.Keys);
            foreach (string key in keys)
            {
                fields[key] = CharUtils.RemoveSurrogatePairs(fields[key], "*?*");
            }
			// Serialized as {"@message": text, "@fields": {...}}.
			var message = new Dictionary<string, object>() {
				{ "@message", messageStr },
				{ "@fields",  fields }
			};

			json = JsonWriter.Serialize(message);
			// The trailing newline marks the end of each event on the stream.
			bytes = System.Text.Encoding.UTF8.GetBytes(json + "\n");
			lock( queuedMessages ) 
			{
				queuedMessages.Enqueue(bytes);
			}
		} catch(Exception e) {
			UnityEngine.Debug.LogWarning("Failed to serialize log message: " + e);
			// An event that fails to serialize is dropped and the file on disk is left as it was.
			return;
		}

		try{
			var filename = GetCrashLogFilename();
			// Only the newest event is on disk; older events still queued exist only in memory.
			io.File.WriteAllBytes( filename, bytes);  // Overwrite log on disk
		} catch(Exception e) {
			UnityEngine.Debug.LogWarning("Failed to save crashlog: "+e);
		}
	}

	/// <summary>
	/// Does nothing while a write is in flight; with an empty queue it closes the connection
	/// instead.
	/// </summary>
	private void TrySend() {
		lock( queuedMessages ) {
			try {
				if (!locked) {
					if (queuedMessages.Count > 0) {
						EnsureInited();
						locked = true;
						// The message stays queued until OnLogSent sees its write complete.
						var messageBytes = queuedMessages.Peek();
						Logger.Log("Dispatching "+messageBytes.Length+" bytes to logstash");
						// OnLogSent may run on another thread, which is why it takes the same
						// lock.
						stream.BeginWrite(messageBytes, 0, messageBytes.Length, OnLogSent, null);
					} else {
						CloseConnection();
					}
				}
			} catch(Exception e) {
				// A refused connect or failed write never reaches OnLogSent, so the lock is released
				// here and the next report tries again, starting with the same message.
				locked = false;
				UnityEngine.Debug.LogWarning("Failed to send Logstash event: "+e);
			}
		}
	}

	private void OnLogSent(IAsyncResult ar) {
		Logger.Log("Log sent. completed="+ar.IsCompleted);
		lock( queuedMessages ) {
			try {
				stream.EndWrite(ar);
			} catch(Exception e) {
				// A failed write keeps its message queued and the file on disk; the next report
				// tries again.
				locked = false;
				UnityEngine.Debug.LogWarning("Failed to send Logstash event: "+e);
				return;
			}
			// Removed only after EndWrite succeeds, so a failed event is written again first.
			queuedMessages.Dequeue();
			var filename = GetCrashLogFilename();
			// The file holds the newest event, so it is removed only once the queue is empty.
			if (queuedMessages.Count == 0 && io.File.Exists(filename)) {
				io.File.Delete(filename);   // Sent, so remove forever
			}
			locked = false;
		}
		// Called after leaving the lock; TrySend takes it again and starts the next write or
		// closes the socket.
		TrySend();
	}

	private void EnsureInited() {
		try {
			// Reconnects when there is no client, its socket is gone, or it reports disconnected;
			// the TcpClient constructor connects synchronously.
			if(sock == null || sock.Client == null || !sock.Connected) {
				sock = new TcpClient(ServerHostname, ServerPort);
				stream = sock.GetStream();
			}
		} catch(Exception e) {
			UnityEngine.Debug.LogWarning("Failed to init logstash: "+e);
		}
	}

	/// <summary>
	/// Errors on close are ignored; sock is kept, and EnsureInited reconnects because it is no
	/// longer connected.
	/// </summary>
	public void CloseConnection() {
		try {
			if (sock != null) {
				sock.Close();
			}
		} catch(Exception) {
		}
	}

#region standard fields for all logstash errors

	private void AddStandardFields(Dictionary<string, string> fields) {
		if(fields == null) {
			return;
		}

		// Each getter runs inside try, so a throw becomes "ERROR: <message>" and a null becomes
		// "NULL"; Add throws if the caller already supplied that key.
		Action<string, Func<string>> secureAdd = (name, get) => {
            string val;
            try
            {
                val = get();
                if (val == null)
                {
                    val = "NULL";
                }
            }
            catch (System.Exception e)
            {
                val = "ERROR: " + e.Message;
            }
			fields.Add(name, val);
		};
		secureAdd("environment", () => AppConfig.Selected().logEnv);
		// Version fields are added only for configs that have loaded data.
		if (Config.GameHandle.HasData) {
			secureAdd("cmsVersion", () => Config.Shared.version);
		}
		if (Config.LangHandle.HasData) {
			secureAdd("langVersion", () => Config.LangConfig.version);
		}
		if (Config.LiveHandle.HasData) {
			secureAdd("liveVersion", () => Config.LiveConfig.version);
		}
		secureAdd("clientVersion", () => AppConfig.Version);
		// These two use the indexer, so they overwrite any value the caller passed.
		fields["platform"] = "android";

		// Client errors...
		fields["errorNum"] = errorSentNum.ToString();

		if (Session.Exists) {
			var profile = Session.Instance.Profile;
			if (profile != null) {
				fields.Add("sessionStatus", "has profile");
				secureAdd("clide", () => profile.Clide);
				secureAdd("name", () => profile.Name);
				secureAdd("castleLevel", () => profile.CastleLevel.ToString());

				if (profile.Resources != null) {
					foreach(var resource in profile.Resources.ResourcesByType) {
						// One field per resource type, named "resource" plus the key, e.g. key
						// Gold gives "resourceGold".
						secureAdd("resource" + resource.Key, () => resource.Value.ToString());
					}
				}
			}
			else {
				fields.Add("sessionStatus", "no profile");
			}
		}
		else {
			fields.Add("sessionStatus", "no session");
		}
		
		secureAdd("clientDate", () => System.DateTime.Now.ToString("O"));
		secureAdd("clientUtcDate", () => System.DateTime.UtcNow.ToString("O"));
		if (ServerTime.Instance != null) {
			secureAdd("clientServerTime",() => ServerTime.Instance.GetCurrentTime().ToString("O"));
			secureAdd("clientServerTimeOffset",() => ServerTime.Instance.serverTimeMsOffset.ToString());
		}

		// Client device...
		secureAdd("deviceType", () => String.Empty + SystemInfo.deviceType);
		secureAdd("deviceModel", () => WolfDevice.Model);
		secureAdd("deviceName", () => SystemInfo.deviceName);
		secureAdd("deviceOS", () => SystemInfo.operatingSystem);
		secureAdd("graphicsDeviceName", () => SystemInfo.graphicsDeviceName);
		secureAdd("systemMemorySize", () => String.Empty + SystemInfo.systemMemorySize);
		secureAdd("graphicsMemorySize", () => String.Empty + SystemInfo.graphicsMemorySize);

		if (lastBattleId != null) {
			secureAdd("lastBattleId", () => lastBattleId);
		}
		
		// Client network state
		try {
			// Thrown errors, including a missing session, are recorded under networkStatus instead
			// of failing the report.
			Session.Instance.Network.AddLogFields(fields);
		} catch(Exception e) {
			fields.Add("networkStatus", "Error: "+e);
		}
	}
	#endregion

	public static int LastErrorCode { get; private set; }

#region Loggable interface
	public void Init() 
    {
        UnityEngine.Debug.LogWarning("Initializing LogstashLogger");
	}
	
	public void Log(params object[] objects) 
    {
	}

	public void Debug(params object[] objects) 
    {
	}
	
	public void Warn(params object[] objects) 
    {
	}

	public void Info(params object[] objects) 
    {
	}
	
	public void Error(int errorCode, params object[] objects) 
    {
        ErrorCh(null, errorCode, objects);
    }
    
	public void LogCh(string channel, params object[] objects) 
    {
	}

	public void DebugCh(string channel, params object[] objects) 
    {
	}

	public void InfoCh(string channel, params object[] objects) 
    {
	}

	public void WarnCh(string channel, params object[] objects) 
    {
	}

	public void ErrorCh(string channel, int errorCode, params object[] objects) 
    {
    	// Checked before any work, so a disabled or capped logger costs nothing.
    	if (!SendOnError || errorSentNum > MAX_ERROR_SEND) {
    		return;
    	}

		var message = string.Join(" ", Array.ConvertAll(objects, o => String.Empty + o));

        if (WolfLogging.IsIgnoredError(message)) {
            return;
        }

        // If errorCode not given as a parameter, we want to generate one
        errorCode = errorCode != -1 ? errorCode : Logger.CreateErrorHash(message);

        if (WolfLogging.IsIgnoredErrorCode(errorCode)) {
            return;
        }

        // Set only for errors that pass both ignore filters.
        LastErrorCode = errorCode;
        var errorLevel = "error";

        // Example: code 900000123 with a message starting "IOException:" is sent as "warn"; the
        // same message with code 37 stays "error".
        if ((errorCode == -1 || errorCode >= 900000000) 
            && (WolfLogging.IsAppIntegrityError(message) 
            || WolfLogging.IsWriteError(message) 
            || WolfLogging.IsHardwareError(message))) {

            errorLevel = "warn";
        } 
        else if (errorCode == 59 || errorCode == 52) 
        {
            errorLevel = "warn";
        }
        // Counts only errors that will be sent, not filtered ones.
        errorSentNum++;

        var fields = new Dictionary<string, string>() {
            { "errorCode", errorCode.ToString() },
            { "errorLevel", errorLevel },
        };
        if (channel != null) {
            fields["channel"] = channel;
        }
        // The blank line separates the error text from the appended console history.
        SendMessageWithJBLog(message + "\n\n", fields);
    }
#endregion
}
