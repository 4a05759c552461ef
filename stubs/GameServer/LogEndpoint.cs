// Stand-in for the game's log endpoint (the Logstash server that LogstashLogger sends its reports to):
// it listens on 127.0.0.1 at a port of its own and prints each event it gets, one JSON line an event
// ({"@message": ..., "@fields": {...}}): the message's first line and the fields.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStub
{
    internal static class LogEndpoint
    {
        /// <summary>Listens on 127.0.0.1:port in the background; every connection is read line by line until it closes.</summary>
        public static void Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Log endpoint stand-in listening on 127.0.0.1:" + port);
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Read(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Read(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length > 0) Console.WriteLine(Describe(line));
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("log connection ended: " + e.Message);
                }
            }
        }

        /// <summary>"log event: first line of the message | field=value, ..."; a line that is no event is printed as it came.</summary>
        private static string Describe(string line)
        {
            try
            {
                var json = JsonConvert.DeserializeObject<JObject>(line, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                string message = ((string)json["@message"] ?? string.Empty).Trim();
                int end = message.IndexOf('\n');
                var fields = json["@fields"] as JObject;
                string fieldText = fields == null ? string.Empty
                    : string.Join(", ", fields.Properties().Select(p => p.Name + "=" + (string)p.Value));
                return "log event: " + (end >= 0 ? message.Substring(0, end) : message) + " | " + fieldText;
            }
            catch (Exception)
            {
                return "log line (not an event): " + line;
            }
        }
    }
}
