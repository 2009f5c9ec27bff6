using System;
using System.Collections.Concurrent;
using System.Linq;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>
  /// The outbound jobs through the middle layer's campaign and outbound services, over a voice
  /// channel to the campaign server stand-in: the agent's campaign shows up with its state, a
  /// preview record is fetched and rejected, and a record is marked done with a call result.
  /// </summary>
  public class OutboundJobTests : IClassFixture<OutboundJobTests.Desktop>
  {
    private const int Timeout = 10000;
    private readonly OutboundServerStandIn server;
    private readonly BlockingCollection<IEnvelope<ICampaign>> campaignEvents;
    private readonly BlockingCollection<IEnvelope<IChainRecord>> recordEvents;
    private readonly IDevice dn;
    private readonly ICampaignService campaigns;
    private readonly IOutboundService outbound;

    /// <summary>
    /// One service provider for the class: under Mono a provider can be built only before the
    /// desktop core (whose WPF-typed fields do not load there) is in the domain, and scanning this
    /// module's types loads it.
    /// </summary>
    public sealed class Desktop : IDisposable
    {
      public readonly OutboundServerStandIn Server = new OutboundServerStandIn();
      public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
      public readonly BlockingCollection<IEnvelope<ICampaign>> CampaignEvents = new BlockingCollection<IEnvelope<ICampaign>>();
      public readonly BlockingCollection<IEnvelope<IChainRecord>> RecordEvents = new BlockingCollection<IEnvelope<IChainRecord>>();
      public readonly IChannelService Channels;
      public readonly IClientChannel Channel;
      public readonly IDevice Dn;

      public Desktop()
      {
        Channels = Provider.Resolve<IChannelService>("channelService");
        Channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = Server.Uri });
        Channel = Channels.GetChannel("voice");
        Channels.Connect(Channel, Timeout);
        Provider.Resolve<IVoiceService>("voiceService").AddChannel(Channel);
        Dn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
        Channels.BindDevice(Dn, Channel);
        Provider.Resolve<ICampaignService>("campaignService").RegisterEvents(Dn, CampaignEvents.Add);
        IOutboundService outbound = Provider.Resolve<IOutboundService>("outboundService");
        outbound.AddChannel(Channel);
        outbound.RegisterEvents(Channel, RecordEvents.Add);
      }

      public void Dispose()
      {
        Channels.Disconnect(Channel);
        Provider.Dispose();
        Server.Dispose();
      }
    }

    public OutboundJobTests(Desktop desktop)
    {
      server = desktop.Server;
      server.NoRecords = false;
      campaignEvents = desktop.CampaignEvents;
      recordEvents = desktop.RecordEvents;
      IEnvelope<ICampaign> campaignLeft;
      while (campaignEvents.TryTake(out campaignLeft)) { }
      IEnvelope<IChainRecord> recordLeft;
      while (recordEvents.TryTake(out recordLeft)) { }
      dn = desktop.Dn;
      campaigns = desktop.Provider.Resolve<ICampaignService>("campaignService");
      outbound = desktop.Provider.Resolve<IOutboundService>("outboundService");
    }

    private ICampaign StartedCampaign()
    {
      campaigns.RequestCampaignStatus(dn, null);
      IEnvelope<ICampaign> started;
      Assert.True(campaignEvents.TryTake(out started, Timeout));
      return started.Body;
    }

    private IRecord PreviewRecord()
    {
      campaigns.GetPreviewRecord(StartedCampaign(), null);
      // An acknowledgement of the previous test's request may still come in first.
      IEnvelope<IChainRecord> preview;
      do Assert.True(recordEvents.TryTake(out preview, Timeout));
      while (preview.Header.CurrentContext.ContextState != ContextStateType.None);
      Assert.Equal(OutboundServerStandIn.ChainId, preview.Body.ChainID);
      return preview.Body.Records.Single();
    }

    [Fact]
    public void CampaignStatusListsTheAgentsCampaignAsRunning()
    {
      ICampaign campaign = StartedCampaign();
      Assert.Equal("Campaign1", campaign.Name);
      Assert.Equal(CampaignState.RUNNING, campaign.State);
      Assert.Equal(CampaignMode.PREVIEW, campaign.Mode);
      Assert.Same(campaign, campaigns.GetCampaign("Campaign1"));
    }

    [Fact]
    public void PreviewRecordIsFetchedThenRejected()
    {
      IRecord record = PreviewRecord();
      Assert.Equal(OutboundServerStandIn.RecordHandle, record.RecordHandle);
      Assert.Equal("5551234", record.PhoneNumber);

      IEnvelope<IChainRecord> rejected = outbound.RejectRecord(dn, record, null, null, Timeout);
      Assert.Equal(ContextStateType.Complete, rejected.Header.CurrentContext.ContextState);
    }

    [Fact]
    public void RecordIsMarkedDoneWithTheChosenCallResult()
    {
      IRecord record = PreviewRecord();
      record.CallResult = OutboundFieldsConversion.OptionStringValueToCallResult("Answered");

      IEnvelope<IChainRecord> processed = outbound.RecordProcessed(dn, record, null, "", Timeout);
      Assert.Equal(ContextStateType.Complete, processed.Header.CurrentContext.ContextState);
      var sent = server.Requests.Last();
      Assert.Equal("RecordProcessed", sent["GSW_AGENT_REQ_TYPE"]);
      Assert.Equal((int)CallResult.ANSWER, sent["GSW_CALL_RESULT"]);
    }

    // Error path: the campaign server refuses the preview record request; the campaign's event
    // comes back cancelled with the server's error, which the agent sees as its text.
    [Fact]
    public void RefusedPreviewRecordRequestComesBackCancelledWithTheServerError()
    {
      ICampaign campaign = StartedCampaign();
      server.NoRecords = true;
      campaigns.GetPreviewRecord(campaign, null);

      IEnvelope<ICampaign> refused;
      Assert.True(campaignEvents.TryTake(out refused, Timeout));
      Assert.Equal(ContextStateType.Cancelled, refused.Header.CurrentContext.ContextState);
      var error = (KeyValueCollection)refused.Header.CurrentContext.msg["UserData"];
      Assert.Equal("No records available", OCSErrors.GetErrorMessage((int)error["GSW_ERROR_NUMBER"], (string)error["GSW_ERROR"]));
      Assert.Equal(0, recordEvents.Count);
    }
  }
}
