// Small working replacement for the callback service that the desktop's GME callback module talks HTTP to
// (its option callback.gms-url), which cannot be had here. Only the two requests the module sends:
// GET selrebex/1/service/callback/<service>/availability?start=..&end=.. (the new callback view's time slots) and
// POST selrebex/1/service/callback/<service> with a JSON body (IWGMECallbackService.ScheduleGMSCallback).
// Its services, hours, slot length and capacity are CallbackServices in App.config; its port is the base port
// plus CallbackServicePort.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace ServerStandIn
{
    /// <summary>
    /// The callback service on 127.0.0.1 (base port + CallbackServicePort). Availability: each slot of the
    /// service's day (from, to, slot minutes, UTC) between the request's start and end, with the capacity left
    /// (its capacity less the callbacks it holds at that time), as a JSON object "yyyy-MM-ddTHH:mm:ss.fffZ": n.
    /// Scheduling: a body with a "_customer_number" is held as the service's callback under a new "_id" and
    /// answered with it (an empty "_desired_time": as soon as possible); a body without one gets 400, a service
    /// or path it doesn't know 404.
    /// </summary>
    sealed class CallbackServiceStandIn
    {
        private const string Path = "/selrebex/1/service/callback/";
        private const string SlotFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";

        private readonly HttpListener listener = new HttpListener();

        /// <summary>The callbacks scheduled, each with its service and what its request carried.</summary>
        private readonly List<Dictionary<string, object>> callbacks = new List<Dictionary<string, object>>();

        public CallbackServiceStandIn(int basePort)
        {
            LocalEndPoint = "127.0.0.1:" + (basePort + int.Parse(ConfigurationManager.AppSettings["CallbackServicePort"]));
            listener.Prefixes.Add("http://" + LocalEndPoint + "/");
        }

        public string LocalEndPoint { get; private set; }

        public void Open()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    try { Answer(context); }
                    catch (Exception error) { Console.WriteLine("CallbackServiceStandIn: {0}", error); }
                }
            }) { IsBackground = true }.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            Console.WriteLine("CallbackServiceStandIn: {0} {1}", request.HttpMethod, request.Url.PathAndQuery);
            int status = 200;
            object answer;
            try
            {
                string[] path = request.Url.AbsolutePath.StartsWith(Path) ? request.Url.AbsolutePath.Substring(Path.Length).Split('/') : new string[0];
                var service = path.Length == 0 ? null : ConfigurationManager.AppSettings["CallbackServices"].Split(';').Select(s => s.Split(new[] { ':' }, 2))
                    .Where(s => s[0] == Uri.UnescapeDataString(path[0])).Select(s => s[1].Split(',').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1])).FirstOrDefault();
                if (service == null)
                {
                    status = 404;
                    answer = new Dictionary<string, object> { { "message", "No such service" } };
                }
                else if (request.HttpMethod == "GET" && path.Length == 2 && path[1] == "availability")
                    answer = Availability(Uri.UnescapeDataString(path[0]), service, Time(request.QueryString["start"]), Time(request.QueryString["end"]));
                else if (request.HttpMethod == "POST" && path.Length == 1)
                {
                    var body = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                    if (body == null || string.IsNullOrEmpty(body.ContainsKey("_customer_number") ? "" + body["_customer_number"] : null))
                    {
                        status = 400;
                        answer = new Dictionary<string, object> { { "message", "_customer_number is missing" } };
                    }
                    else
                    {
                        lock (callbacks)
                        {
                            body["_id"] = Guid.NewGuid().ToString("N");
                            body["_service"] = Uri.UnescapeDataString(path[0]);
                            callbacks.Add(body);
                        }
                        Console.WriteLine("CallbackServiceStandIn: callback {0} for {1} at '{2}'", body["_id"], body["_customer_number"], body.ContainsKey("_desired_time") ? body["_desired_time"] : "");
                        answer = new Dictionary<string, object> { { "_id", body["_id"] } };
                    }
                }
                else
                {
                    status = 404;
                    answer = new Dictionary<string, object> { { "message", "No such request" } };
                }
            }
            catch (Exception error)
            {
                status = 400;
                answer = new Dictionary<string, object> { { "message", error.Message } };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static DateTime Time(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>The service's slots from start (on) to end, each with its capacity less the callbacks held at it.</summary>
        private Dictionary<string, object> Availability(string name, Dictionary<string, string> service, DateTime start, DateTime end)
        {
            TimeSpan from = TimeSpan.Parse(service["from"]), to = TimeSpan.Parse(service["to"]), slot = TimeSpan.FromMinutes(int.Parse(service["slot"]));
            int capacity = int.Parse(service["capacity"]);
            var slots = new Dictionary<string, object>();
            for (DateTime day = start.Date; day < end; day = day.AddDays(1))
                for (DateTime time = day + from; time < day + to; time += slot)
                    if (time >= start && time < end)
                    {
                        string key = time.ToString(SlotFormat, CultureInfo.InvariantCulture);
                        lock (callbacks)
                            slots[key] = Math.Max(0, capacity - callbacks.Count(c => (string)c["_service"] == name && c.ContainsKey("_desired_time")
                                && !string.IsNullOrEmpty("" + c["_desired_time"]) && Time("" + c["_desired_time"]) == time));
                    }
            return slots;
        }
    }
}
