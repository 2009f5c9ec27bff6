// Base of the stand-in servers (stubs/ServerStandIn): one server channel of one protocol on 127.0.0.1 that
// answers each request with the messages its stand-in computes, and reads their App.config data.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Torravan.Platform.Commons.Protocols;

namespace ServerStandIn
{
    /// <summary>
    /// One stand-in server: a server channel of one protocol on 127.0.0.1 that answers each
    /// request of a client with the messages of <see cref="Answer"/>; the first carries the request's
    /// reference.
    /// </summary>
    abstract class StandIn : ServerChannel
    {
        protected StandIn(int port, IMessageFactory factory)
            : base(new Endpoint("127.0.0.1", port), factory)
        {
            Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                Console.WriteLine("{0}: {1} #{2}", GetType().Name, request.Name, request.Id);
                try
                {
                    var referenceable = request as IReferenceable;
                    object reference = referenceable == null ? null : referenceable.RetrieveReference();
                    foreach (IMessage reply in Answer(request, (DuplexChannel)sender))
                    {
                        if (reference != null && reply is IReferenceable)
                            ((IReferenceable)reply).UpdateReference(reference);
                        reference = null;
                        ((DuplexChannel)sender).Send(reply);
                    }
                }
                catch (Exception error)
                {
                    Console.WriteLine("{0}: {1}", GetType().Name, error);
                }
            };
        }

        protected abstract IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client);

        /// <summary>The entries "name:a=b,c=d" of an App.config setting, in order, split into the name and its pairs.</summary>
        protected static IEnumerable<KeyValuePair<string, string[][]>> Data(string setting)
        {
            return ConfigurationManager.AppSettings[setting].Split(';').Select(e => e.Split(new[] { ':' }, 2))
                .Select(e => new KeyValuePair<string, string[][]>(e[0], e[1].Split(',').Select(p => p.Split('=')).ToArray()));
        }

        /// <summary>The person of CfgPersons with the employee id the configuration stand-in gives it (E-101 on, in order); else null.</summary>
        protected static string[] Person(string employeeId)
        {
            return ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(',')).Where((p, i) => "E-" + (101 + i) == employeeId).FirstOrDefault();
        }
    }
}
