using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Strategy;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>
  /// The outbound service's multimedia error strategy on events from an interaction server channel.
  /// </summary>
  [Collection("Outbound")]
  public class OutboundMultimediaEventTests
  {
    private readonly OutboundJobTests.Desktop desktop;

    public OutboundMultimediaEventTests(OutboundJobTests.Desktop desktop)
    {
      this.desktop = desktop;
    }

    // A user event from the interaction server that names no proxy client is let through
    // untouched by both multimedia strategies the service runs on it, as an error event
    // without one is.
    [Fact]
    public void UserEventWithoutProxyClientIdIsLetThrough()
    {
      var endpoint = new Endpoint("127.0.0.1", 7005);
      desktop.Channels.CreateChannel("outbound-media", new InteractionServerProtocol(endpoint));
      try
      {
        EventUserEvent userEvent = EventUserEvent.Create();
        ((IEndpointSupport)userEvent).Endpoint = endpoint;
        var env = new Envelope<IRequest>((IRequest)null, new Header(new PayLoadContext(userEvent, ContextStateType.Unknown, ReasonTypes.None)));
        var outbound = desktop.Provider.Resolve<IOutboundService>("outboundService");
        var error = new ErrorOutboundMultimediaServiceEventStrategy("MultimediaErrorUserEventStrategy", "multimedia outbound error");
        var user = new UserEventOutboundMultimediaServiceEventStrategy("MultimediaUserEventInteractionStrategy", "multimedia outbound user event");

        Assert.True(error.Evaluate<IEnvelope<IRequest>, IOutboundService>(env, outbound));
        Assert.True(user.Evaluate<IEnvelope<IRequest>, IOutboundService>(env, outbound));
      }
      finally
      {
        desktop.Channels.DeleteChannel("outbound-media");
      }
    }
  }
}
