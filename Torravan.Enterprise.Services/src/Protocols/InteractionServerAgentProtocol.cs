/*
 * Supplies the four place commands of the interaction server agent protocol. The outer request
 * builds no message of its own; it only hands out the commands from CreateCommands. Each command
 * declares its parameters by name and type. Its Build reads them by name with Get and passes them
 * to the server's request factory, whose argument order differs from the declared order.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The place requests of an interaction server channel: registering and unregistering the
    /// place's client, logging the agent in at the place and adding a media to it. Their
    /// parameters are set by position, in the order of the server's requests.
    /// </summary>
    public class InteractionServerAgentProtocol : ProtocolRequest
    {
        public InteractionServerAgentProtocol() : base("InteractionServerAgent") { }

        protected override IMessage Build() { return null; }

        public override ICollection<IProtocolRequest> CreateCommands()
        {
            return new IProtocolRequest[] { new RegisterClient(), new UnregisterClient(), new AgentLogin(), new AddMedia() };
        }

        private sealed class RegisterClient : ProtocolRequest
        {
            public RegisterClient() : base("RegisterClient", new Param("ProxyClientId", typeof(int)), new Param("ClientType", typeof(string)),
                new Param("ClientName", typeof(string)), new Param("MediaType", typeof(string)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                InteractionClient type;
                // A client type that is missing or does not parse leaves type at the enum's
                // default value, because TryParse sets it on failure.
                Enum.TryParse(Get("ClientType") as string, out type);
                // A proxy client id that is absent or not a boxed int, such as the string "5", is
                // sent as -1.
                return RequestRegisterClient.Create(Get("ProxyClientId") as int? ?? -1, Get("MediaType") as string, Get("Extensions") as KeyValueCollection,
                    type, Get("ClientName") as string);
            }
        }

        private sealed class UnregisterClient : ProtocolRequest
        {
            public UnregisterClient() : base("UnregisterClient", new Param("ProxyClientId", typeof(int)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                return RequestUnregisterClient.Create(Get("ProxyClientId") as int? ?? -1, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class AgentLogin : ProtocolRequest
        {
            public AgentLogin() : base("AgentLogin", new Param("ProxyClientId", typeof(int)), new Param("Place", typeof(string)), new Param("TenantId", typeof(int)),
                new Param("Agent", typeof(string)), new Param("Extensions", typeof(KeyValueCollection)), new Param("DoNotDisturb", typeof(bool)),
                new Param("MediaList", typeof(KeyValueCollection)), new Param("Reason", typeof(ReasonInfo))) { }

            protected override IMessage Build()
            {
                // Absent or wrongly typed values take these defaults: proxy client id -1, tenant 0
                // and do not disturb false; the rest go as null. TenantId is declared after Place
                // but is the factory's third argument.
                return RequestAgentLogin.Create(Get("ProxyClientId") as int? ?? -1, Get("Extensions") as KeyValueCollection, Get("TenantId") as int? ?? 0,
                    Get("Place") as string, Get("Agent") as string, Get("DoNotDisturb") as bool? ?? false, Get("MediaList") as KeyValueCollection, Get("Reason") as ReasonInfo);
            }
        }

        private sealed class AddMedia : ProtocolRequest
        {
            public AddMedia() : base("AddMedia", new Param("ProxyClientId", typeof(int)), new Param("MediaTypeName", typeof(string)),
                new Param("Extensions", typeof(KeyValueCollection)), new Param("Reason", typeof(ReasonInfo))) { }

            protected override IMessage Build()
            {
                // The media type name is declared second but is the factory's third argument.
                // Because Get reads by name, the declared order does not have to match the
                // factory's.
                return RequestAddMedia.Create(Get("ProxyClientId") as int? ?? -1, Get("Extensions") as KeyValueCollection, Get("MediaTypeName") as string,
                    Get("Reason") as ReasonInfo);
            }
        }
    }
}
