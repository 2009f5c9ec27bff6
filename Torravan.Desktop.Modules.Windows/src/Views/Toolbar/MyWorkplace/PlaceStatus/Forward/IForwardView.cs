/*
 * Couples a view with a settable model holding a voice media object and a destination string, both
 * settable, plus a read-only label and separate cancel and apply commands.
 */
using System;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    public interface IForwardView : IView
    {
        IForwardViewModel Model { get; set; }
    }
    public interface IForwardViewModel
    {
        IMedia MediaVoice { get; set; }
        String Destination { get; set; }

        String Label { get; }

        DelegateCommand<Object> CancelCommand { get; }

        DelegateCommand<Object> ApplyCommand { get; }
    }
}
