/*
 * Declares the view of one bundle party, exposing its model and two read-only automation names for
 * the silent monitoring controls.
 */
using System;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party
{
    public interface IPartyView : IView
    {
        IPartyViewModel Model { get; set; }

        String AutomationNameSilentMonitoring { get; }

        string AutomationNameRecordSilentMonitoring { get; }

    }
}
