/*
 * Popup view for a case, built on the WPF primitives PlacementMode and PopupAnimation. A
 * controller can open it, anchor it to a UIElement, track its Opened and Closed events, and read
 * the owning Window. It also carries an untyped Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IPopupInteractionContainerView : IView
    {
        IPopupInteractionContainerViewModel Model { get; set; }

        bool IsOpen { get; set; }

        PlacementMode Placement { get; set; }

        UIElement PlacementTarget { get; set; }

        PopupAnimation PopupAnimation { get; set; }

        Window ParentWindow { get; }

        event EventHandler Opened;
        event EventHandler Closed;

        object Tag{ get; set; }
    }
}
