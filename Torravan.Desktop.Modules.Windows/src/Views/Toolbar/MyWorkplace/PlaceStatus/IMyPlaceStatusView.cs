/*
 * Couples a status view, which also implements IMin and raises property change events, with a
 * model that exposes a header, the agent, a list of media status items, and commands for media log
 * on and off and for ready, not-ready, do-not-disturb and after-call-work states.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
	public interface IMyPlaceStatusView : IView, IMin, INotifyPropertyChanged
    {
        IPlaceStatusViewModel Model { get; set; }
    }

    public interface IPlaceStatusViewModel
    {
        string Header { get; }

        /// <summary>
        /// The collection raises change notifications when items are added or removed, so a WPF
        /// list bound to it updates even though this property has no setter.
        /// </summary>
        ObservableCollection<IMediaStatusItem> MediaStatusItemList { get; }

        IAgent Agent { get; }

        ICommand MediaLogOnCommand { get; }

        ICommand MediaLogOffCommand { get; }

        ICommand MediaStatusReadyCommand { get; }

        ICommand MediaStatusNotReadyCommand { get; }

        ICommand MediaStatusNotReadyActionCodeCommand { get; }

        ICommand MediaStatusDndOnCommand { get; }

        ICommand MediaStatusDndOffCommand { get; }

        ICommand MediaStatusNotReadyAfterCallWorkCommand { get; }

        /// <summary>
        /// Both context-menu methods receive a WPF ContextMenu instance together with an untyped
        /// parameter object.
        /// </summary>
        void SetContextMenu(ContextMenu contextMenu, Object parameter);

        void SetForwardContextMenu(ContextMenu contextMenu, Object parameter);
    }
}
