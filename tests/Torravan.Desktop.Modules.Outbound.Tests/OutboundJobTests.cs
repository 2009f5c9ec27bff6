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
  public class OutboundJobTests : IDisposable
  {
    private const int Timeout = 10000;
    private readonly OutboundServerStandIn server = new OutboundServerStandIn();
    private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);
    private readonly BlockingCollection<IEnvelope<ICampaign>> campaignEvents = new BlockingCollection<IEnvelope<ICampaign>>();
    private readonly BlockingCollection<IEnvelope<IChainRecord>> recordEvents = new BlockingCollection<IEnvelope<IChainRecord>>();
    private readonly IChannelService channels;
    private readonly IClientChannel channel;
    private readonly IDevice dn;
    private readonly ICampaignService campaigns;
    private readonly IOutboundService outbound;

    public OutboundJobTests()
    {
      channels = provider.Resolve<IChannelService>("channelService");
      channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
      channel = channels.GetChannel("voice");
      channels.Connect(channel, Timeout);
      provider.Resolve<IVoiceService>("voiceService").AddChannel(channel);
      dn = provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
      channels.BindDevice(dn, channel);
      campaigns = provider.Resolve<ICampaignService>("campaignService");
      campaigns.RegisterEvents(dn, campaignEvents.Add);
      outbound = provider.Resolve<IOutboundService>("outboundService");
      outbound.AddChannel(channel);
      outbound.RegisterEvents(channel, recordEvents.Add);
    }

    public void Dispose()
    {
      channels.Disconnect(channel);
      provider.Dispose();
      server.Dispose();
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
      IEnvelope<IChainRecord> preview;
      Assert.True(recordEvents.TryTake(out preview, Timeout));
      Assert.Equal(ContextStateType.None, preview.Header.CurrentContext.ContextState);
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
