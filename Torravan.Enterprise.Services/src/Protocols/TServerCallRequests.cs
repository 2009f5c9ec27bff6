/*
 * Declares the call control commands of the device protocol as instances of a single request
 * class. Each instance pairs a command name and its parameter names with a delegate that builds
 * the server request. Create makes the instances, the constructor turns parameter names into typed
 * parameters through Types, and Build runs the delegate on the instance so it can read values with
 * the helpers. Every request goes out on the DN from ThisDN, with connections taken from the named
 * interaction parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dtmf;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The call control requests of a telephony server channel's device protocol (hold, retrieve,
    /// answer, transfer, conference, mute, DTMF, ...). Parameters go by position, in the order given;
    /// "Interaction" is the call the request acts on (its connection and its owner's DN),
    /// "Interaction2" the other call of a two-call request.
    /// </summary>
    internal sealed class TServerCallRequest : ProtocolRequest
    {
        /// <summary>
        /// Gives the type of each parameter name that has a fixed type. Any other name, such as
        /// "OtherDN", "Digits", "Location", "ConnID" or "Message", is declared as a string.
        /// </summary>
        private static readonly IDictionary<string, Type> Types = new Dictionary<string, Type>
        {
            { "Interaction", typeof(IInteraction) }, { "Interaction2", typeof(IInteraction) }, { "Device", typeof(IDevice) },
            { "UserData", typeof(KeyValueCollection) }, { "Reasons", typeof(KeyValueCollection) }, { "Extensions", typeof(KeyValueCollection) }
        };

        /// <summary>
        /// Builds the request from this instance. It is set once per command in Create.
        /// </summary>
        private readonly Func<TServerCallRequest, IMessage> build;

        private TServerCallRequest(string name, Func<TServerCallRequest, IMessage> build, params string[] parameters)
            : base(name, parameters.Select(p => new Param(p, Types.ContainsKey(p) ? Types[p] : typeof(string))).ToArray())
        {
            this.build = build;
        }

        /// <summary>
        /// Runs the delegate, so each command's own factory call produces the message.
        /// </summary>
        protected override IMessage Build() { return build(this); }

        private string DN { get { return ThisDN(); } }
        private string Text(string name) { return Get(name) as string; }
        private KeyValueCollection Data(string name) { return Get(name) as KeyValueCollection; }

        /// <summary>
        /// A parameter may hold an interaction, in which case its Id is used, or a connection id as
        /// a string, as "ConnID" does. If it holds neither, the connection is null.
        /// </summary>
        private ConnectionId Conn(string name)
        {
            var interaction = Get(name) as IInteraction;
            var id = interaction != null ? interaction.Id : Get(name) as string;
            return id != null ? new ConnectionId(id) : null;
        }

        internal static IEnumerable<IProtocolRequest> Create()
        {
            // These are parameter shapes shared by several commands: one call; two calls; a call
            // and another DN; and a call routed to a DN at a location with user data.
            string[] one = { "Interaction", "Reasons", "Extensions" };
            string[] two = { "Interaction", "Interaction2", "Reasons", "Extensions" };
            string[] other = { "Interaction", "OtherDN", "Reasons", "Extensions" };
            string[] route = { "Interaction", "OtherDN", "Location", "UserData", "Reasons", "Extensions" };
            // Argument order varies between commands. AlternateCall, CompleteTransfer and
            // CompleteConference pass Interaction2's connection before Interaction's, while
            // ReconnectCall passes Interaction's first. DeleteFromConference passes the connection
            // before OtherDN, and the listen and redirect commands pass it after. AnswerDeviceCall
            // sends no connection or extensions. The last three commands send user events instead
            // of call requests, and SendMessage packs its message and content type into the user
            // data.
            return new IProtocolRequest[]
            {
                new TServerCallRequest("HoldCall", r => RequestHoldCall.Create(r.DN, r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), one),
                new TServerCallRequest("RetrieveCall", r => RequestRetrieveCall.Create(r.DN, r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), one),
                new TServerCallRequest("AnswerCall", r => RequestAnswerCall.Create(r.DN, r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), one),
                new TServerCallRequest("AnswerDeviceCall", r => RequestAnswerCall.Create(r.DN, null, r.Data("Reasons"), null), "Device", "Reasons"),
                new TServerCallRequest("SetMuteOn", r => RequestSetMuteOn.Create(r.DN, r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), one),
                new TServerCallRequest("SetMuteOff", r => RequestSetMuteOff.Create(r.DN, r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), one),
                new TServerCallRequest("AlternateCall", r => RequestAlternateCall.Create(r.DN, r.Conn("Interaction2"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), two),
                new TServerCallRequest("ReconnectCall", r => RequestReconnectCall.Create(r.DN, r.Conn("Interaction"), r.Conn("Interaction2"), r.Data("Reasons"), r.Data("Extensions")), two),
                new TServerCallRequest("CompleteTransfer", r => RequestCompleteTransfer.Create(r.DN, r.Conn("Interaction2"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), two),
                new TServerCallRequest("CompleteConference", r => RequestCompleteConference.Create(r.DN, r.Conn("Interaction2"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), two),
                new TServerCallRequest("SendDtmf", r => RequestSendDtmf.Create(r.DN, r.Conn("Interaction"), r.Text("Digits"), r.Data("Reasons"), r.Data("Extensions")), "Interaction", "Digits", "Reasons", "Extensions"),
                new TServerCallRequest("DeleteFromConference", r => RequestDeleteFromConference.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Data("Reasons"), r.Data("Extensions")), other),
                new TServerCallRequest("ListenDisconnect", r => RequestListenDisconnect.Create(r.DN, r.Text("OtherDN"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), other),
                new TServerCallRequest("ListenReconnect", r => RequestListenReconnect.Create(r.DN, r.Text("OtherDN"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), other),
                new TServerCallRequest("RedirectCall", r => RequestRedirectCall.Create(r.DN, r.Text("OtherDN"), r.Conn("Interaction"), r.Data("Reasons"), r.Data("Extensions")), other),
                new TServerCallRequest("SingleStepTransfer", r => RequestSingleStepTransfer.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Text("Location"), r.Data("UserData"), r.Data("Reasons"), r.Data("Extensions")), route),
                new TServerCallRequest("MuteTransfer", r => RequestMuteTransfer.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Text("Location"), r.Data("UserData"), r.Data("Reasons"), r.Data("Extensions")), route),
                new TServerCallRequest("InitiateTransfer", r => RequestInitiateTransfer.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Text("Location"), r.Data("UserData"), r.Data("Reasons"), r.Data("Extensions")), route),
                new TServerCallRequest("InitiateConference", r => RequestInitiateConference.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Text("Location"), r.Data("UserData"), r.Data("Reasons"), r.Data("Extensions")), route),
                new TServerCallRequest("SingleStepConference", r => RequestSingleStepConference.Create(r.DN, r.Conn("Interaction"), r.Text("OtherDN"), r.Text("Location"), r.Data("UserData"), r.Data("Reasons"), r.Data("Extensions")), route),
                new TServerCallRequest("DistributeUserEvent", r => UserEvent(r.DN, null, r.Data("UserData")), "Device", "UserData"),
                new TServerCallRequest("SetCallQualification", r => UserEvent(r.DN, r.Conn("ConnID"), r.Data("UserData")), "Device", "ConnID", "UserData"),
                new TServerCallRequest("SendMessage", r => UserEvent(r.DN, r.Conn("Interaction"), new KeyValueCollection { { "Message", r.Text("Message") }, { "ContentType", r.Text("ContentType") } }), "Interaction", "Message", "ContentType")
            };
        }

        /// <summary>A user event on the DN, for the call given, with the data given.</summary>
        private static IMessage UserEvent(string dn, ConnectionId connId, KeyValueCollection userData)
        {
            // Builds common properties for a user event from the DN, the call's connection (null
            // when none is given) and the data. It then asks the server to distribute the event on
            // the same DN.
            var properties = CommonProperties.Create();
            properties.UserEvent = EventUserEvent.MessageId;
            properties.ThisDN = dn;
            properties.ConnID = connId;
            properties.UserData = userData;
            return RequestDistributeUserEvent.Create(dn, properties);
        }
    }
}
