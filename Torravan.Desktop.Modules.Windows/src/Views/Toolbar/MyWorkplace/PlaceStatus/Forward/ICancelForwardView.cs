/*
 * Couples a view with a settable model that holds a voice media object, a read-only label, and two
 * commands that take an untyped parameter, one to cancel and one to apply.
 */
using System;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    public interface ICancelForwardView : IView
    {
        ICancelForwardViewModel Model { get; set; }
    }

    public interface ICancelForwardViewModel
    {
        IMedia MediaVoice { get; set; }

        String Label { get; }

        DelegateCommand<Object> CancelCommand { get; }

        DelegateCommand<Object> ApplyCommand { get; }
    }
}
