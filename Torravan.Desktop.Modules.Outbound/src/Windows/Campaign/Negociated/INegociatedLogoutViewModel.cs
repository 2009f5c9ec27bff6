using System;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated
{
    /// <summary>
    /// Negotiated log-out view model. Initialize before use and Release when done. It exposes the
    /// log-out duration and the campaign manager.
    /// </summary>
    public interface INegociatedLogoutViewModel
    {
        /// <summary>
        /// Gets the log out time duration.
        /// </summary>
        /// <value>The log out time duration.</value>
        TimeSpan LogOutTimeDuration { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Gets the campaign manager.
        /// </summary>
        /// <value>The campaign manager.</value>
        ICampaignManager CampaignManager { get; }
    }
}
