using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Framework.Attributes;


namespace Torravan.Enterprise.Services
{
  /// <summary>
  /// Lookup side of the campaign service, keyed by campaign name.
  /// </summary>
  public interface ICampaignDomain : IStrategyManager<ICampaign>
  {
    /// <summary>
    /// Gets a campaign with a specific name.
    /// </summary>
    /// <param name="aCampaignName">Name of the campaign.</param>
    /// <returns>ICampaign instance.</returns>
    ICampaign GetCampaign(string aCampaignName);

    /// <summary>
    /// Gets all ongoing campaigns.
    /// </summary>
    IDictionary<string,ICampaign> GetAllCampaigns();
  }

  /// <summary>
  /// CampaignService 
  /// </summary>
  [EnterpriseService("campaignService")]
  public interface ICampaignService : ICampaignDomain,
			ISubscribeable<IEnvelope<IRequest>>
  {
    /// <summary>
    /// Registers for campaign events.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="handler">A callback action for handling events.</param>
    ICampaignService RegisterEvents(
        IDevice device,
        Action<IEnvelope<ICampaign>> handler);

    /// <summary>
    /// Registers for campaign events.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="handler">A callback action for handling events.</param>
    /// <param name="strategyList">Subscription strategies.</param>
	/// <param name="filterList">Filter sets.</param>
    ICampaignService RegisterEvents(
        IDevice device,
        Action<IEnvelope<ICampaign>> handler,
        Attribute[] strategyList,
        Attribute[] filterList);

    /// <summary>
    /// Unregister to campaign events.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="handler">A callback action for handling events.</param>
    ICampaignService UnRegisterEvents(
      IDevice device,
      Action<IEnvelope<ICampaign>> handler);

    /// <summary>
    /// Each request returns the service so calls can be chained; results come back as events
    /// matched by correlatorData.
    /// </summary>
    ICampaignService GetPreviewRecord(ICampaign campaign, string correlatorData);

    /// <summary>
    /// correlatorData is the caller's tag for pairing a later event with this request.
    /// </summary>
    ICampaignService RequestLogout(ICampaign campaign, string correlatorData);

    /// <summary>
    /// Unlike its neighbours, this request takes a device rather than a campaign, because status is
    /// asked per device.
    /// </summary>
    ICampaignService RequestCampaignStatus(IDevice dn, string correlatorData);
    /// <summary>
    /// Start and stop are separate requests and take the same campaign and correlatorData shape.
    /// </summary>
    ICampaignService StartPreviewMode(ICampaign campaign, string correlatorData);
    ICampaignService StopPreviewMode(ICampaign campaign, string correlatorData);

    /// <summary>
    /// Registers a filter.
    /// </summary>
    /// <param name="campaign">The campaign.</param>
    /// <param name="filter">The filter.</param>
    ICampaignService RegisterFilter<T>(ICampaign campaign, T filter);

    /// <summary>
    /// Removes a filter.
    /// </summary>
    /// <typeparam name="T">a filter type</typeparam>
    /// <param name="campaign">The campaign.</param>
    /// <param name="filter">The filter.</param>
    ICampaignService UnRegisterFilter<T>(ICampaign campaign, T filter);

    /// <summary>
    /// Lists the filter.
    /// </summary>
    /// <param name="campaign">The campaign.</param>
    IEnumerable<T> ListFilter<T>(ICampaign campaign);
  }
}
