using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
  /// <summary>
  /// A higher level of OpenMediaInteraction representing an outbound preview interaction
  /// </summary>
  public interface IOutboundPreviewInteraction : IOpenMediaInteraction
  {
    /// <summary>
    /// A list of IRecords
    /// </summary>
    ICollection<IRecord> Records
    {
      // Same read-only chain view as IChainRecord, exposed on the interaction itself.
      get;
    }

    /// <summary>
    /// Gets the name of the campaign.
    /// </summary>
    /// <value>The name of the campaign.</value>
    string CampaignName
    {
      // Campaign and calling-list names identify where the previewed records came from.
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
      // Matches the ChainID of each record in Records.
      get;
    }

  }
}
