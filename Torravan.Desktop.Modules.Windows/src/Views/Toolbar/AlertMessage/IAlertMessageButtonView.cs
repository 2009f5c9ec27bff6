/*
 * Internal alert button view exposing its IAlertMessageViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
    internal interface IAlertMessageButtonView : IView
    {
        IAlertMessageViewModel Model { get; set; }
    }
}
