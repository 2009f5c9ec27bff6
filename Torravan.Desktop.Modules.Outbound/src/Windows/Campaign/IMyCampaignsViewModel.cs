using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Threading;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Core.Sounds;
using System.Windows;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
    /// <summary>
    /// View model for the campaigns list. Call Load before use and Unload when done.
    /// SelectCampaignItem changes the selection, and GetSelectedESdkCampaign returns the enterprise
    /// campaign behind it. MakeCallPossible and GetRecordEnabled gate the call and get-record
    /// actions.
    /// </summary>
    public interface IMyCampaignsViewModel
    {
        /// <summary>
        /// Gets or sets the last alert error view model.
        /// </summary>
        /// <value>
        /// The last alert error view model.
        /// </value>
        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        string Header { get; }
        /// <summary>
        /// Gets the agent.
        /// </summary>
        /// <value>
        /// The agent.
        /// </value>
        IAgent Agent { get; }

        /// <summary>
        /// Gets or sets the campaign items.
        /// </summary>
        /// <value>
        /// The campaign items.
        /// </value>
        SortableObservableCollection<CampaignViewModelItem> CampaignItems { get; set; }

        /// <summary>
        /// Gets or sets the selected campaign.
        /// </summary>
        /// <value>
        /// The selected campaign.
        /// </value>
        CampaignViewModelItem SelectedCampaign { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [make call possible].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [make call possible]; otherwise, <c>false</c>.
        /// </value>
        bool MakeCallPossible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [get record enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [get record enabled]; otherwise, <c>false</c>.
        /// </value>
        bool GetRecordEnabled { get; set; }

        #region columns management

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campaign name column shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is campaign name column shown; otherwise, <c>false</c>.
        /// </value>
        bool IsCampaignNameColumnShown
        {
            // Each column flag is settable, so the view can show or hide that column.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campaign delivery mode column shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is campaign delivery mode column shown; otherwise, <c>false</c>.
        /// </value>
        bool IsCampaignDeliveryModeColumnShown
        {
            // Shows or hides the delivery mode column.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campaign dialing mode column shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is campaign dialing mode column shown; otherwise, <c>false</c>.
        /// </value>
        bool IsCampaignDialingModeColumnShown
        {
            // Shows or hides the dialing mode column.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campaign date column shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is campaign date column shown; otherwise, <c>false</c>.
        /// </value>
        bool IsCampaignDateColumnShown
        {
            // Shows or hides the date column.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campaign description column shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is campaign description column shown; otherwise, <c>false</c>.
        /// </value>
        bool IsCampaignDescriptionColumnShown
        {
            // Shows or hides the description column.
            get;
            set;
        }
        #endregion columns management

        /// <summary>
        /// Gets the get preview record command.
        /// </summary>
        /// <value>The get preview record command.</value>
        IChainOfCommand GetPreviewRecordCommand
        {
            // Read-only. The chain of command that fetches a preview record for the selected
            // campaign.
            get;
        }

        /// <summary>
        /// Loads the view model
        /// </summary>
        void Load();

        /// <summary>
        /// Unloads the view model
        /// </summary>
        void Unload();

        /// <summary>
        /// Selects the right view model for Campaign
        /// </summary>
        /// <param name="newSelectedCampaignItem">The new selected campaign item.</param>
        void SelectCampaignItem(CampaignViewModelItem newSelectedCampaignItem);

        /// <summary>
        /// Gets the selected Campaign of the Enterprise SDK
        /// </summary>
        /// <returns></returns>
        ICampaign GetSelectedESdkCampaign();
    }
}
