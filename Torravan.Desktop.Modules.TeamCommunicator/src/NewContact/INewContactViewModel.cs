/*
 * Declares the new-contact view model, which holds an untyped context object and a view model for
 * the last alert or error.
 */
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.TeamCommunicator.NewContact
{
    public interface INewContactViewModel
    {
        object Context { get; set; }
        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
    }
}
