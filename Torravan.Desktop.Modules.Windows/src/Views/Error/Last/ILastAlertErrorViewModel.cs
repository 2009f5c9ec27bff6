/*
 * Extends the alert display model with the most recent alert and a HasLastAlert flag. That flag is
 * settable on its own, so it is not derived from LastAlert by this interface.
 * CloseLastAlertMessage dismisses the alert, and IsAlertInformation reports its priority.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Error.Last
{
    public interface ILastAlertErrorViewModel: IErrorViewModel, INotifyPropertyChanged
    {
        Alert LastAlert
        {
            get;
            set;
        }

        bool HasLastAlert
        {
            get;
            set;
        }

        /// <summary>
        /// isTrue, if the last alert has priority limit &lt;= AlertPriority.Information
        /// </summary>
        bool IsAlertInformation
        {
            get;
        }

        void CloseLastAlertMessage();
    }
}
