/*
 * Declares the model of an alert display. It holds the alerts of one named section as an
 * observable collection and exposes the IAlertManager they belong to. It also carries size, focus
 * and item-count state for the view, a command to close an alert, and Load and Unload calls. It
 * raises PropertyChanged so bound views update.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
    public interface IErrorViewModel : INotifyPropertyChanged
    {
        ObservableCollection<Alert> Section { get; }
        IAlertManager AlertManager { get; }
        string AlertSection { get; set; }

        bool TextFocusable { get; set; }
        int CountItem { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        ICommand CloseAlertCommand { get; }

        bool IsClosedAlert { get; set; }

        /// <summary>
        /// isTrue, if found alerts with priority limit low and high
        /// </summary>
        bool IsNotOnlyAlertInformation { get; set; }
        void Load();

        void Unload();
    }

}
