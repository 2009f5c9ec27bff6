/*
 * Contracts for a container view and its view model. The model keeps the selected contact and an
 * untyped context, and the view raises property changes.
 */
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.TeamCommunicator.Container
{
    public interface IContainerViewModel
    {
        object selectedContact { get; set; }

        object Context { get; set; }
    }

    public interface IContainerView : IView, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IContainerViewModel Model { get; set; }
    }
}
