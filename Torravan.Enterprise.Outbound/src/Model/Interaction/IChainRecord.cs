using System.Collections.Generic;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;


namespace Torravan.Enterprise.Model.Interaction
{
  /// <summary>
  /// A Compound representing records chained to a unique CampaignGroupInfo
  /// </summary>
  public interface IChainRecord : IShallowCopy<IChainRecord>, IDeepCopy<IChainRecord>, System.Runtime.Serialization.ISerializable
  {
    /// <summary>
    /// A list of IRecords
    /// </summary>
    ICollection<IRecord> Records
    {
      // The collection is exposed through a getter only, so callers change its contents rather
      // than replacing it.
      get;
    }

    /// <summary>
    /// Gets the name of the campaign.
    /// </summary>
    /// <value>The name of the campaign.</value>
    string CampaignName
    {
      get;
    }

    /// <summary>
    /// Gets the name of the calling list.
    /// </summary>
    /// <value>The name of the calling list.</value>
    string CallingListName
    {
      get;
    }

    /// <summary>
    /// Gets a unique identifier for the chain.
    /// </summary>
    /// <value>The chain ID.</value>
    int ChainID
    {
      // Records in Records carry their own ChainID, which is expected to match this value.
      get;
    }

	/// <summary>
	/// Gets the interaction id.
	/// </summary>
	/// <value>The interaction id.</value>
    string InteractionID
    {
      get;
    }

    /// <summary>
    /// Gets the active channel.
    /// </summary>
    /// <value>The active channel.</value>
    IClientChannel ActiveChannel
    {
      // Channel the chain's events arrive on; it is read-only here and owned by the service that
      // built the chain.
      get;
    }
    
    /// <summary>
    /// Gets the device.
    /// </summary>
    /// <value>The device.</value>
    IDevice Device
    {
      get;
    }

    /// <summary>
    /// Gets UserData object.
    /// </summary>
    /// <value>The user data.</value>
    KeyValueCollection UserData
    {
      // Extra key-value data that travels with the chain, separate from the per-record UserData.
      get;
    }
  }
}
