/*
 * Declares the campaigns view contract: a view that also raises property change notifications and
 * exposes its IMyCampaignsViewModel through a settable Model property.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
    public interface IMyCampaignsView : IView, IMin, INotifyPropertyChanged
    {
        #region ViewModel

        IMyCampaignsViewModel Model
        {
            get;
            set;
        }

        #endregion ViewModel
    }
}
