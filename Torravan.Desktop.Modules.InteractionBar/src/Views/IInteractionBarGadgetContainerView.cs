/*
 * Declares the view contract for the interaction bar's gadget container, which adds only a
 * settable view model to the IView members.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    public interface IInteractionBarGadgetContainerView : IView
    {
        ///<summary>
        /// Gets or sets the model.
        ///</summary>
        IInteractionBarGadgetContainerViewModel Model { get; set; }
    }
}
