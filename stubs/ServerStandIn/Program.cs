// A plain stand-in for the servers the Platform SDK talks to (telephony, configuration,
// statistics, interaction, contacts, outbound, chat, message server), which cannot be had here.
// It opens one server channel per protocol on 127.0.0.1 with the project's own ServerChannel and
// protocol classes, and answers what the example program sends with the event a client expects,
// from the data its App.config holds (persons, statistics, contacts, calling lists). No business
// logic behind it. Usage: ServerStandIn [basePort] (default: BasePort in App.config);
// it runs until it is killed.
using System;
using System.Configuration;
using System.Linq;
using System.Threading;

namespace ServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int basePort = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["BasePort"]);
            foreach (Type type in typeof(StandIn).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(StandIn))))
            {
                var server = (StandIn)Activator.CreateInstance(type, basePort);
                server.Open();
                Console.WriteLine("{0} listening on {1}", type.Name, server.LocalEndPoint);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
