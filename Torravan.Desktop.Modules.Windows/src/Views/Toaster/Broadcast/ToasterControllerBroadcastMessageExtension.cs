/*
 * Creates the toaster for a broadcast message. It builds a shell window keyed by the message id,
 * then places the broadcast content view into that window's content region under the same id. The
 * context dictionary it passes carries the "Message" and "CustomData" entries that the content
 * view reads in Create.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    class ToasterControllerBroadcastMessageExtension : IToasterControllerBroadcastExtension
    {
        public bool BoadcastManager_NewBroacastMessage(IBroadcastMessage message)
        {
            // Accepts every message, whatever its content.
            return true;
        }

        public IToasterMessageWindow AddMessageToaster(IBroadcastMessage message, ICollection<string> dataKeys, IViewManager viewManager)
        {
            Dictionary<string, object> shellContext = new Dictionary<string, object>();
            shellContext.Add("Message", message);
            shellContext.Add("CustomData", dataKeys);

            IToasterMessageWindow toasterWindow = viewManager.InstantiateShell("RootToasterRegion", "ToasterMessageWindow", message.Id, shellContext).View as IToasterMessageWindow;

            viewManager.InstantiateDynamicViewInRegion(toasterWindow, "ToasterMessageContentRegion", "ToasterBroadcastMessageContentView", message.Id);

            return toasterWindow;
        }

        public string Type { get { return "BroadcastMessage"; } }
    }
}
