/*
 * Extension point for broadcast toasters. It has a bool-returning handler for a new broadcast
 * message, and a factory that builds an IToasterMessageWindow from a message, data keys and a view
 * manager. It also exposes a Type string.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    public interface IToasterControllerBroadcastExtension
    {
        bool BoadcastManager_NewBroacastMessage(IBroadcastMessage message);

        IToasterMessageWindow AddMessageToaster(IBroadcastMessage message, ICollection<string> dataKeys, IViewManager viewManager);

        string Type { get; }

    }
}
