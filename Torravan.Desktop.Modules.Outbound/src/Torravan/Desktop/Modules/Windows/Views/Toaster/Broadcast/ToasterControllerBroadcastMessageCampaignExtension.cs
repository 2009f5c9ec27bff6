/*
 * Builds the toaster for campaign broadcast messages and accepts every such message. It first
 * creates a message window shell keyed by the message id, then fills that window's content region
 * with the campaign content view.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;


namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    internal class ToasterControllerBroadcastMessageCampaignExtension : IToasterControllerBroadcastExtension
    {
        /// <summary>
        /// Returns true for every message without reading it.
        /// </summary>
        public bool BoadcastManager_NewBroacastMessage(IBroadcastMessage message)
        {
            return true;
        }

        public IToasterMessageWindow AddMessageToaster(IBroadcastMessage message, ICollection<string> dataKeys, IViewManager viewManager)
        {
            // The dictionary is the shell's context data: the message, the custom data keys and an
            // outbound campaign marker. The result is null when the created view is not an
            // IToasterMessageWindow.
            var messageWindow = viewManager.InstantiateShell("RootToasterRegion", "ToasterMessageWindow", message.Id, new Dictionary<string, object> { { "Message", message }, { "CustomData", dataKeys }, { "OutboundCampaignMessage", "true" } }).View as IToasterMessageWindow;
            // The content view goes into the window created just above, under the same message id,
            // so the window has to exist first.
            viewManager.InstantiateDynamicViewInRegion(
                messageWindow,
                "ToasterMessageContentRegion",
                "ToasterBroadcastMessageCampaignContentView",
                message.Id);

            return messageWindow;
        }

        /// <summary>
        /// Key that names this extension's message type.
        /// </summary>
        public String Type { get { return "BroadcastMessageCampaign"; } }
    }
}
