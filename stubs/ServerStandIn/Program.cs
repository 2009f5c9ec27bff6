// A plain stand-in for the servers the Platform SDK talks to (telephony, configuration,
// statistics, interaction, contacts, outbound, chat, message server; and the callback service, over HTTP), which cannot be had here.
// It opens one server channel per protocol on 127.0.0.1 with the project's own ServerChannel and
// protocol classes, and answers what the example program and the desktop send with the events a
// server of its kind sends, from the data its App.config holds (persons, places and DNs, statistics,
// contacts, interactions, queues, calling lists) and what it keeps as a server of its kind does (what
// its clients have told it, agents and their media, interactions, chat sessions, records handed out).
// Usage: ServerStandIn [basePort] (default: BasePort in App.config);
// it runs until it is killed.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;

namespace ServerStandIn
{
    static class Program
    {
        /// <summary>The open servers: held here, as the selector holds its listeners only weakly (else a
        /// server no client has reached yet is collected, and its connections are never accepted).</summary>
        private static readonly List<StandIn> Servers = new List<StandIn>();

        static void Main(string[] args)
        {
            int basePort = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["BasePort"]);
            foreach (Type type in typeof(StandIn).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(StandIn))))
            {
                var server = (StandIn)Activator.CreateInstance(type, basePort);
                server.Open();
                Servers.Add(server);
                Console.WriteLine("{0} listening on {1}", type.Name, server.LocalEndPoint);
            }
            var callbackService = new CallbackServiceStandIn(basePort);
            callbackService.Open();
            Console.WriteLine("CallbackServiceStandIn listening on {0}", callbackService.LocalEndPoint);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
