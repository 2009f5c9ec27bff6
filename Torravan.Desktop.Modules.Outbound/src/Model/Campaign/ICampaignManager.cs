using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign
{
    /// <summary>
    /// Holds the agent's campaigns and the negotiated log-off state: duration, whether log-off is
    /// authorized, and whether a request is awaited. Changes are announced through
    /// INotifyPropertyChanged.
    /// </summary>
    public interface ICampaignManager : INotifyPropertyChanged, IUsedMediaInformation, IRefineChannelExtension
    {
        /// <summary>
        /// Gets the campaigns.
        /// </summary>
        SortableObservableCollection<IWCampaign> IWCampaigns { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Gets the campaign with the specified name.
        /// </summary>
        /// <param name="campaignName">Name of the campaign.</param>
        IWCampaign GetIWCampaignByName(string campaignName);

        /// <summary>
        /// Gets the campaigns using the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        IList<IWCampaign> GetIWCampaignByMedia(IMedia media);

        /// <summary>
        /// Gets the log out time duration.
        /// </summary>
        TimeSpan LogOutTimeDuration { get; }

        /// <summary>
        /// Gets a value indicating whether log off is authorized.
        /// </summary>
        bool IsAuthorizedLogOff { get; }

        /// <summary>
        /// Gets a value indicating whether a log off request is awaited.
        /// </summary>
        bool IsAwaitingRequestLogOff { get; }

        /// <summary>
        /// Resets the authorized log off for the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        void ResetAuthorizedLogOff(IMedia media);

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset();

        /// <summary>
        /// Raised when a campaign brings in a media.
        /// </summary>
        event EventHandler<CampaignMediaEventArgs> NewMediaEvent;

        /// <summary>
        /// Raised when campaign media are reset.
        /// </summary>
        event EventHandler<EventArgs> ResetMediaEvent;
    }
}
