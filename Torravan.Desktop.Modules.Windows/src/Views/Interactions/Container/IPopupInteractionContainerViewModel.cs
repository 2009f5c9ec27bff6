/*
 * Bindable model for a popup case container, holding the case, its case controller and a Uid
 * string.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IPopupInteractionContainerViewModel : INotifyPropertyChanged
    {
        ICase Case { get; set; }

        string Uid { get; set; }

        ICaseController CaseController{ get; set; }
    }
}
