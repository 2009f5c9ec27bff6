/*
 * Opens a configuration-server protocol with fixed client and user credentials and reads the
 * CFGPerson objects whose user_name matches the login user. It then prints each person's DBID,
 * userName, firstName and lastName values and closes the protocol. Every call waits with the base
 * Job's Wait, and every reply is passed to Expect with the event type the step needs.
 */
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Example
{
    /// <summary>Reads a person by user name from the configuration server.</summary>
    sealed class ConfigurationJob : Job
    {
        public ConfigurationJob() : base(1) { }

        public override void Run(Endpoint server)
        {
            var protocol = new ConfServerProtocol(server) { ClientName = "example", UserName = "jdoe", UserPassword = "secret" };
            protocol.Open(Wait);
            Print("registered, session {0}", protocol.Context.SessionId);
            var filter = new KeyValueCollection { { "user_name", "jdoe" } };
            var read = Expect<EventObjectsRead>(protocol.Request(RequestReadObjects.Create((int)CfgObjectType.CFGPerson, filter), Wait));
            Print("{0}: {1} object(s)", read.Name, read.ObjectCount);
            // Each child of Root is one person object, and each of its child elements is a field.
            // Only the four listed fields print, in the order they appear in the object, each as
            // name=value from its value attribute: a DBID element with value 102 prints as
            // DBID=102.
            foreach (var person in read.ConfObject.Root.Elements())
                Print("{0} {1}", person.Name.LocalName, string.Join(" ", person.Elements()
                    .Where(a => new[] { "DBID", "userName", "firstName", "lastName" }.Contains(a.Name.LocalName))
                    .Select(a => a.Name.LocalName + "=" + a.Attribute("value").Value)));
            protocol.Close(Wait);
        }
    }
}
