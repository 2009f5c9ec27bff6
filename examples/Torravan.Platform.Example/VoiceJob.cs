/*
 * Drives one call on the telephony server. It reads the link-connected event, registers DN 1001,
 * asks for a regular call from 1001 to 1002 and expects EventDialing as the reply. It then reads
 * EventEstablished from the incoming events and releases the call with the connection id taken
 * from the dialing reply. Each step expects one event type, in this order.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;

namespace Torravan.Platform.Example
{
    /// <summary>Registers a DN on the telephony server, makes a call from it and releases it.</summary>
    sealed class VoiceJob : Job
    {
        public VoiceJob() : base(0) { }

        public override void Run(Endpoint server)
        {
            var protocol = new TServerProtocol(server) { ClientName = "example" };
            protocol.Open(Wait);
            Print("{0}", Expect<EventLinkConnected>(protocol.Receive(Wait)).Name);
            var registered = Expect<EventRegistered>(protocol.Request(
                RequestRegisterAddress.Create("1001", RegisterMode.ModeShare, ControlMode.RegisterDefault, AddressType.DN), Wait));
            Print("{0}: {1}", registered.Name, registered.ThisDN);
            var dialing = Expect<EventDialing>(protocol.Request(RequestMakeCall.Create("1001", "1002", MakeCallType.Regular), Wait));
            Print("{0}: {1} -> {2}, call {3}", dialing.Name, dialing.ThisDN, dialing.OtherDN, dialing.ConnID);
            // The established event is not the reply to a request, so it is taken from the
            // incoming events with Receive.
            var established = Expect<EventEstablished>(protocol.Receive(Wait));
            Print("{0}: call {1}", established.Name, established.ConnID);
            // The release names the call by the ConnID that EventDialing returned, so the dialing
            // reply must be kept until this step.
            var released = Expect<EventReleased>(protocol.Request(RequestReleaseCall.Create("1001", dialing.ConnID), Wait));
            Print("{0}: call {1}", released.Name, released.ConnID);
            protocol.Close();
        }
    }
}
