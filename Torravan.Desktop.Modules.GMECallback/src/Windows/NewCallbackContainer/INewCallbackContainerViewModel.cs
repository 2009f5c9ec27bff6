/*
 * Declares the new-callback container view model, which holds only an untyped Context object.
 */
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer
{
    public interface INewCallbackContainerViewModel
    {
		object          Context { get; set; }

    }
}
