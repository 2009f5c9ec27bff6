/*
 * Exposes the alert manager, the last Alert and its type text, a settable panel Visibility and an
 * untyped container region object.
 */
using System.Windows;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
    public interface IAlertMessageViewModel
    {
        IAlertManager AlertManager { get; }

        Alert LastAlert { get; }

        string TypeMessage { get; }

        Visibility PanelVisible { get; set; }

        object ModelContainerRegion { get; set; }
    }
}
