/*
 * Defines two voice protocols for a telephony server channel: one for agent commands and one for
 * device commands. Each is an outer request that builds no message and only hands out its
 * commands, and its attributes register the protocol's name, category and media. Every command
 * sends on the DN from ThisDN and reads its parameters by name. Work and forward modes are
 * converted from the enterprise values with EsdkToPsdk, falling back to Unknown or None when the
 * conversion fails. The device protocol's command list also takes in every call control command of
 * TServerCallRequest.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Attributes;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using MediaType = Torravan.Enterprise.Model.Protocol.MediaType;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The agent requests of a telephony server channel: login, logout, ready and not ready.
    /// </summary>
    [EnterpriseProtocol("TServerAgent")]
    [EnterpriseCategory("agent")]
    [EnterpriseMedia(MediaType.Voice)]
    public class TServerAgentProtocol : ProtocolRequest
    {
        public TServerAgentProtocol() : base("TServerAgent") { }

        /// <summary>
        /// Builds nothing itself; only the commands from CreateCommands send requests.
        /// </summary>
        protected override IMessage Build() { return null; }

        public override ICollection<IProtocolRequest> CreateCommands()
        {
            // Ready and NotReady share one class and differ only in the flag given here.
            return new IProtocolRequest[]
            {
                new Login(), new Logout(), new AgentState("Ready", true), new AgentState("NotReady", false)
            };
        }

        /// <summary>
        /// A null mode, or one whose conversion is not an AgentWorkMode, gives Unknown.
        /// </summary>
        internal static AgentWorkMode WorkMode(object workMode)
        {
            var mode = workMode != null ? workMode.EsdkToPsdk() : null;
            return mode is AgentWorkMode ? (AgentWorkMode)mode : AgentWorkMode.Unknown;
        }

        private sealed class Login : ProtocolRequest
        {
            /// <summary>
            /// Parameters are declared by name and type, and Build reads them by name, so the
            /// factory's argument order does not have to follow the declared order.
            /// </summary>
            public Login() : base("Login", new Param("Agent", typeof(IIdentity)), new Param("Queue", typeof(string)), new Param("WorkMode", typeof(WorkMode)),
                new Param("Password", typeof(string)), new Param("Reasons", typeof(KeyValueCollection)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // Only the agent's Name is sent, as the agent id. No agent gives a null id.
                var agent = Get("Agent") as IIdentity;
                return RequestAgentLogin.Create(ThisDN(), WorkMode(Get("WorkMode")), Get("Queue") as string, agent != null ? agent.Name : null,
                    Get("Password") as string, Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class Logout : ProtocolRequest
        {
            public Logout() : base("Logout", new Param("Agent", typeof(IIdentity)), new Param("Queue", typeof(string)), new Param("Password", typeof(string)),
                new Param("Reasons", typeof(KeyValueCollection)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                return RequestAgentLogout.Create(ThisDN(), Get("Queue") as string, Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class AgentState : ProtocolRequest
        {
            /// <summary>
            /// True for the Ready command and false for NotReady, as chosen in CreateCommands.
            /// </summary>
            private readonly bool ready;

            public AgentState(string name, bool ready) : base(name, new Param("Agent", typeof(IIdentity)), new Param("Queue", typeof(string)),
                new Param("WorkMode", typeof(WorkMode)), new Param("Reasons", typeof(KeyValueCollection)), new Param("Extensions", typeof(KeyValueCollection)))
            {
                this.ready = ready;
            }

            protected override IMessage Build()
            {
                // An absent or wrongly typed queue, reasons or extensions value goes as null.
                var mode = WorkMode(Get("WorkMode"));
                var queue = Get("Queue") as string;
                var reasons = Get("Reasons") as KeyValueCollection;
                var extensions = Get("Extensions") as KeyValueCollection;
                // The cast to IMessage gives the two branches of the conditional a common type,
                // since the two request types differ.
                return ready ? (IMessage)RequestAgentReady.Create(ThisDN(), mode, queue, reasons, extensions)
                    : RequestAgentNotReady.Create(ThisDN(), mode, queue, reasons, extensions);
            }
        }
    }

    /// <summary>
    /// The device requests of a telephony server channel: registering and querying a DN, do not
    /// disturb, call forwarding, and making and releasing calls.
    /// </summary>
    [EnterpriseProtocol("TServerDevice")]
    [EnterpriseCategory("device")]
    [EnterpriseMedia(MediaType.Voice)]
    public class TServerDeviceProtocol : ProtocolRequest
    {
        public TServerDeviceProtocol() : base("TServerDevice") { }

        protected override IMessage Build() { return null; }

        public override ICollection<IProtocolRequest> CreateCommands()
        {
            // The device commands come first, followed by every call control command, all in one
            // list.
            return new IProtocolRequest[] { new Activate(), new Unactivate(), new QueryAddress(), new Dnd("SetDNDOn", true), new Dnd("SetDNDOff", false), new ForwardSet(), new ForwardCancel(), new MakeCall(), new ReleaseCall() }.Concat(TServerCallRequest.Create()).ToList();
        }

        /// <summary>
        /// A null mode, or one whose conversion is not a ForwardMode, gives None.
        /// </summary>
        private static ForwardMode Forward(object forwardMode)
        {
            var mode = forwardMode != null ? forwardMode.EsdkToPsdk() : null;
            return mode is ForwardMode ? (ForwardMode)mode : ForwardMode.None;
        }

        private sealed class Activate : ProtocolRequest
        {
            public Activate() : base("Activate", new Param("Device", typeof(IDevice)), new Param("RegisterMode", typeof(int)), new Param("AddressType", typeof(int)),
                new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // Absent or non-int values default to register mode 0 and address type 1, cast
                // straight to the protocol enums. The control mode is always RegisterDefault.
                return RequestRegisterAddress.Create(ThisDN(), (RegisterMode)(Get("RegisterMode") as int? ?? 0), ControlMode.RegisterDefault,
                    (AddressType)(Get("AddressType") as int? ?? 1), Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class Unactivate : ProtocolRequest
        {
            public Unactivate() : base("Unactivate", new Param("Device", typeof(IDevice)), new Param("ControlMode", typeof(int)), new Param("AddressType", typeof(int)),
                new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // An absent or non-int control mode is sent as 0.
                return RequestUnregisterAddress.Create(ThisDN(), (ControlMode)(Get("ControlMode") as int? ?? 0), Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class QueryAddress : ProtocolRequest
        {
            public QueryAddress() : base("QueryAddress", new Param("Device", typeof(IDevice)), new Param("InfoType", typeof(int)), new Param("AddressType", typeof(int)),
                new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // Address type defaults to 1 and info type to 0 when absent. The factory takes
                // address type before info type, the reverse of the declared order.
                return RequestQueryAddress.Create(ThisDN(), (AddressType)(Get("AddressType") as int? ?? 1), (AddressInfoType)(Get("InfoType") as int? ?? 0));
            }
        }

        private sealed class Dnd : ProtocolRequest
        {
            private readonly bool on;

            public Dnd(string name, bool on) : base(name, new Param("Agent", typeof(IIdentity)), new Param("Reasons", typeof(KeyValueCollection)),
                new Param("Extensions", typeof(KeyValueCollection))) { this.on = on; }

            protected override IMessage Build()
            {
                var reasons = Get("Reasons") as KeyValueCollection;
                var extensions = Get("Extensions") as KeyValueCollection;
                // The flag picks SetDNDOn or SetDNDOff, and the IMessage cast again gives the
                // conditional a common type.
                return on ? (IMessage)RequestSetDNDOn.Create(ThisDN(), reasons, extensions) : RequestSetDNDOff.Create(ThisDN(), reasons, extensions);
            }
        }

        private sealed class ForwardSet : ProtocolRequest
        {
            /// <summary>
            /// ForwardMode is declared as the enterprise type and converted in Build.
            /// </summary>
            public ForwardSet() : base("CallForwardSet", new Param("Agent", typeof(IIdentity)), new Param("Destination", typeof(string)), new Param("ForwardMode", typeof(ForwardModeType)),
                new Param("Reasons", typeof(KeyValueCollection)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // A forward mode that cannot be converted is sent as None.
                return RequestCallForwardSet.Create(ThisDN(), Get("Destination") as string, Forward(Get("ForwardMode")), Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class ForwardCancel : ProtocolRequest
        {
            public ForwardCancel() : base("CallForwardCancel", new Param("Agent", typeof(IIdentity)), new Param("ForwardMode", typeof(ForwardModeType)),
                new Param("Reasons", typeof(KeyValueCollection)), new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                return RequestCallForwardCancel.Create(ThisDN(), Forward(Get("ForwardMode")), Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class MakeCall : ProtocolRequest
        {
            public MakeCall() : base("MakeCall", new Param("Agent", typeof(IIdentity)), new Param("Destination", typeof(string)), new Param("MakeCallType", typeof(Model.Interaction.MakeCallType)),
                new Param("Location", typeof(string)), new Param("UserData", typeof(KeyValueCollection)), new Param("Reasons", typeof(KeyValueCollection)),
                new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // An absent call type means Regular. The value reaches the protocol's call type
                // through its number, so the two enums must keep the same number for each call
                // type.
                var type = Get("MakeCallType") as Model.Interaction.MakeCallType? ?? Model.Interaction.MakeCallType.Regular;
                return RequestMakeCall.Create(ThisDN(), Get("Destination") as string, (Platform.Voice.Protocols.TServer.MakeCallType)(int)type, Get("Location") as string,
                    Get("UserData") as KeyValueCollection, Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }

        private sealed class ReleaseCall : ProtocolRequest
        {
            public ReleaseCall() : base("ReleaseCall", new Param("Interaction", typeof(Model.Interaction.IInteraction)), new Param("Reasons", typeof(KeyValueCollection)),
                new Param("Extensions", typeof(KeyValueCollection))) { }

            protected override IMessage Build()
            {
                // The Interaction is required: a missing one fails when its Id is read. Unlike the
                // call control commands, this command does not accept a string id.
                var interaction = (Model.Interaction.IInteraction)Get("Interaction");
                return RequestReleaseCall.Create(ThisDN(), new ConnectionId(interaction.Id), Get("Reasons") as KeyValueCollection, Get("Extensions") as KeyValueCollection);
            }
        }
    }
}
