/*
 * Case view contract that combines IView, a change-notifying minimum size through IMin and
 * flashing through IFlash. It adds flags for showing the left and right panels and the type of
 * container the view sits in.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface ICaseView : IView, IMin, INotifyPropertyChanged, IFlash
    {
        ICaseViewModel Model { get; set; }
        bool RightPanelShown { get; set; }
        bool LeftPanelShown { get; set; }

        /// <summary>
        /// These repeat the IFlash members, so a single implicit public implementation satisfies
        /// both declarations.
        /// </summary>
        void StartFlash();
        void StopFlash();
        InteractionContainerType InteractionContainer { get; set; }

        bool HasMainBubleCustomInfoOnInteractions{get;set;}
    }
}
