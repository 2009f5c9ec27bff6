/*
 * Keeps one toaster popup window per interaction and per broadcast message, driven by events from
 * the interaction manager and the broadcast manager. Per-type behaviour comes from extension
 * objects resolved from the Unity container in the constructor; for each event the first extension
 * whose Type matches decides whether a toaster is added or removed, and builds the window. Added
 * windows go into ToasterPresenterList (interactions) or toasterMessage (broadcasts) and are shown
 * by running a named chain of command. Removal closes the window, releases its shell from the view
 * manager and drops it from the list. A new broadcast message first closes the message popups that
 * are already open.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    internal class ToasterController : IToasterController
    {
        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;
        private readonly IViewManager viewManager;
        private readonly IInteractionManager interactionManager;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;
        private readonly IBroadcastManager broadcastManager;

        private ObservableCollection<IToasterWindow> toasterPresenterList = new DispatchedObservableCollection<IToasterWindow>();


        /// <summary>
        /// Open broadcast message windows; its ICollection.SyncRoot is also the lock object in
        /// broadcastManager_NewBroacastMessage.
        /// </summary>
        private List<IToasterMessageWindow> toasterMessage = new List<IToasterMessageWindow>();

        /// <summary>
        /// Extensions are scanned in resolve order and the first one with a matching Type handles
        /// an event, so order decides which of two same-type extensions is used.
        /// </summary>
        private List<IToasterControllerInteractionExtension> toasterControllerInteractionExtension = new List<IToasterControllerInteractionExtension>();
        private List<IToasterControllerBroadcastExtension> toasterControllerBroadcastExtension = new List<IToasterControllerBroadcastExtension>();

        public ToasterController(IUnityContainer container, 
            ILogger log,
            IRegionManager regionManager, 
            IViewManager viewManager, 
            IInteractionManager interactionManager,
            IEventAggregator eventAggregator, 
            IBroadcastManager broadcastManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ToasterController");
            this.log.Debug("ToasterController()");
            this.regionManager = regionManager;
            this.viewManager = viewManager;
            this.interactionManager = interactionManager;
            this.eventAggregator = eventAggregator;
            this.broadcastManager = broadcastManager;

            // Created before the event subscriptions below, since every handler searches this
            // list.
            this.ToasterPresenterList = new DispatchedObservableCollection<IToasterWindow>();

            // The extension lists are filled once here; Unity's ResolveAll returns the named
            // registrations, and anything registered after construction is not seen.
            toasterControllerInteractionExtension.AddRange(container.ResolveAll<IToasterControllerInteractionExtension>());
            toasterControllerBroadcastExtension.AddRange(container.ResolveAll<IToasterControllerBroadcastExtension>());

            // Subscribing last means the handlers only run once both extension lists are filled.
            interactionManager.InteractionCreated += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionEvent += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionEvent);
            interactionManager.InteractionClosed += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);

            broadcastManager.NewBroacastMessage += new EventHandler<Infrastructure.EventArgs<IBroadcastMessage>>(broadcastManager_NewBroacastMessage);
        }

        public IList<IToasterWindow> ToasterPresenterList
        {
            get;
            private set;
        }

        #region InteractionManager

        /// <summary>
        /// Ignores interactions without a current enterprise interaction; otherwise asks the
        /// type-matching extensions in order and adds a toaster through the first one that accepts.
        /// </summary>
        private void interactionManager_InteractionCreated(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionCreated({0} {1})", e.Value.InteractionId, e.Value.Type);
            IInteraction interaction = e.Value;

            if (interaction.EntrepriseInteractionCurrent == null )
            {
                return;
            }

            foreach (IToasterControllerInteractionExtension interactionNotificationExtension in this.toasterControllerInteractionExtension)
            {
                // The && short-circuits, so InteractionManager_InteractionCreated is only called
                // on a type-matching extension; one that returns false lets the loop try later
                // extensions.
                if (interactionNotificationExtension.Type == interaction.Type && interactionNotificationExtension.InteractionManager_InteractionCreated(interaction))
                {
                    IToasterWindow toasterWindow = GetToasterPresentationModelByInteractionId(interaction.InteractionId);
                    // An existing toaster for this id ends the search without adding a second
                    // window.
                    if (toasterWindow != null)
                    {
                        break;
                    }
                    log.InfoFormat("Add the interaction ({0} {1})", interaction.InteractionId, e.Value.Type);

                    // The extension may return null, in which case this.AddToaster does nothing.
                    toasterWindow = interactionNotificationExtension.AddToaster(interaction, viewManager);
                    this.AddToaster(interaction, toasterWindow);
                    break;
                }
            }
        }

        /// <summary>
        /// Lets the first extension of the interaction's type decide, through two out flags,
        /// whether the current toaster is removed, a new one added, or both.
        /// </summary>
        private void interactionManager_InteractionEvent(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (log.IsDebugEnabled) log.DebugFormat("interactionManager_InteractionEvent({0} {1})", interaction.InteractionId, interaction.Type);

            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return;
            }

            // Do not process the "interaction" variable because this is a pointer to an interaction which was previously supressed and addition run here is useless.
            IInteraction interactionTest = interactionManager.GetInteractionById(interaction.InteractionId);
            // A null lookup means the manager no longer holds this interaction, so the event is
            // dropped.
            if (interactionTest == null)
            {
                if (log.IsDebugEnabled) log.DebugFormat("interactionManager_InteractionEvent is ignored ({0} {1})", interaction.InteractionId, interaction.Type);
                return;
            }

            // Null when no toaster exists yet; the extension receives it as is.
            IToasterWindow toasterWindow = GetToasterPresentationModelByInteractionId(interaction.InteractionId);

            bool addToaster = false;
            bool removeToaster = false;

            // Only the first type-matching extension is asked, whatever flags it returns; with no
            // match both flags stay false and nothing changes.
            foreach (IToasterControllerInteractionExtension interactionNotificationExtension in this.toasterControllerInteractionExtension)
            {
                if (interactionNotificationExtension.Type == interaction.Type)
                {
                    interactionNotificationExtension.InteractionManager_InteractionEvent(interaction, out addToaster, out removeToaster, toasterWindow);
                    // Remove runs before add, so an extension setting both flags replaces the old
                    // window with a new one. RemoveToaster with a null window only logs and
                    // returns.
                    if (removeToaster)
                    {
                        log.InfoFormat("Remove the interaction ({0} {1})", interaction.InteractionId, interaction.Type);

                        this.RemoveToaster(toasterWindow);
                    }
                    if (addToaster)
                    {
                        log.InfoFormat("Add the interaction ({0} {1})", interaction.InteractionId, interaction.Type);

                        // Unlike the created handler, no lookup for an existing toaster is done
                        // before adding.
                        toasterWindow = interactionNotificationExtension.AddToaster(interaction, viewManager);
                        this.AddToaster(interaction, toasterWindow);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Notifies the first extension of the interaction's type, then removes any toaster for the
        /// id whether or not an extension matched; there is no enterprise-interaction check in this
        /// handler.
        /// </summary>
        private void interactionManager_InteractionClosed(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionClosed({0})", e.Value.InteractionId);

            IInteraction interaction = e.Value;

            foreach (IToasterControllerInteractionExtension interactionNotificationExtension in this.toasterControllerInteractionExtension)
            {
                if (interactionNotificationExtension.Type == interaction.Type)
                {
                    interactionNotificationExtension.interactionManager_InteractionClosed(interaction);
                    break;
                }
            }

            IToasterWindow toasterWindow = GetToasterPresentationModelByInteractionId(interaction.InteractionId);
            if (toasterWindow != null)
            {
                log.InfoFormat("Remove the interaction ({0})", interaction.InteractionId);
                this.RemoveToaster(toasterWindow);
            }
        }

        #endregion InteractionManager




        /// <summary>
        /// Linear search by interaction id returning the first match or null; ids are compared with
        /// string ==, which is ordinal and case-sensitive.
        /// </summary>
        protected IToasterWindow GetToasterPresentationModelByInteractionId(string interactionId)
        {
            IToasterWindow toasterControllerInteraction = null;

            foreach (IToasterWindow item in this.ToasterPresenterList)
            {
                if (item.Model.Interaction.InteractionId == interactionId)
                {
                    toasterControllerInteraction = item;
                    break;
                }
            }

            return toasterControllerInteraction;
        }


        /// <summary>
        /// Null windows are skipped. The window is listed before the show command runs, so it is
        /// already in ToasterPresenterList when the command executes.
        /// </summary>
        protected void AddToaster(IInteraction interaction, IToasterWindow toasterWindow)
        {
            if (toasterWindow == null)
            {
                return;
            }
            log.DebugFormat("AddToaster({0})", interaction.InteractionId);

            // Add to the ViewModel.
            this.ToasterPresenterList.Add(toasterWindow);


            // When no chain named "ShowToasterWindow" exists, the window is listed but not shown
            // by this method.
            IChainOfCommand chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ShowToasterWindow");
            if (chainOfCommand != null)
            {
                // The command receives the interaction under "Interaction" and the window under
                // "CommandParameter".
                chainOfCommand.Execute(new Dictionary<string, object>() { { "Interaction", interaction }, { "CommandParameter", toasterWindow } });
            }
        }

        /// <summary>
        /// Closes the window if loaded, releases its shell keyed by interaction id, or by
        /// GMECallbackSessionId when the id is empty, then removes it from the list. A toaster that
        /// is not a Window returns early and stays in the list.
        /// </summary>
        public void RemoveToaster(IToasterWindow toasterWindow)
        {
            log.Debug("[.ML.] RemoveToaster()");
            System.Windows.Window window = (toasterWindow as System.Windows.Window);
            if (window == null)
            {
                log.Debug("RemoveToaster, the window is null");
                return;
            }
            // Close is only called on a loaded window; an unloaded one is still released and
            // unlisted.
            if (window.IsLoaded)
            {
                window.Close();
            }

            // Example: id "" and session id "s1" gives RemoveShell("s1"); both empty gives no
            // RemoveShell call, but the list removal below still happens.
            if (!string.IsNullOrEmpty(toasterWindow.Model.Interaction.InteractionId))
            {
                log.Debug("[.MemoryLeak.] RemoveToaster... viewManager.RemoveShell : " + toasterWindow.Model.Interaction.InteractionId);
                viewManager.RemoveShell(toasterWindow.Model.Interaction.InteractionId);
            }
            else
                if (!string.IsNullOrEmpty(toasterWindow.Model.Interaction.GMECallbackSessionId))
                {
                    log.Debug("[.MemoryLeak.] RemoveToaster... viewManager.RemoveShell : " + toasterWindow.Model.Interaction.GMECallbackSessionId);
                    viewManager.RemoveShell(toasterWindow.Model.Interaction.GMECallbackSessionId);
                }
                else
                    log.Debug("[.MemoryLeak.] RemoveToaster... DO NOT call viewManager.RemoveShell because toasterWindow.Model.Interaction.InteractionId and GMECallbackSessionId are null or empty! ");

            // Remove from the ViewModel.
            this.ToasterPresenterList.Remove(toasterWindow);
        }




        /// <summary>
        /// Called when there is new broadcast message
        /// </summary>
        private void broadcastManager_NewBroacastMessage(object sender, Infrastructure.EventArgs<IBroadcastMessage> e)
        {
            log.DebugFormat("broadcastManager_NewBroacastMessage({0} {1})", e.Value.Id, e.Value.Type);
            IBroadcastMessage message = e.Value;

            // Only this handler takes the lock; AddMessageToaster and RemoveMessageToaster run
            // under it only when called from here.
            lock (((System.Collections.ICollection)toasterMessage).SyncRoot)
            {
                // Remove the previous popup                
                IToasterMessageWindow[] tmp = toasterMessage.ToArray();
                // Iterates a copy because RemoveMessageToaster removes from toasterMessage;
                // enumerating the list itself while removing would throw
                // InvalidOperationException.
                foreach (IToasterMessageWindow toasterMessageWindow in tmp)
                {
                    RemoveMessageToaster(toasterMessageWindow);
                }

                foreach (IToasterControllerBroadcastExtension broadcastNotificationExtension in this.toasterControllerBroadcastExtension)
                {
                    // Same first-accepting-extension rule as for interactions: a type match whose
                    // BoadcastManager_NewBroacastMessage returns false lets later extensions try.
                    if (broadcastNotificationExtension.Type == message.Type && broadcastNotificationExtension.BoadcastManager_NewBroacastMessage(message))
                    {

                        // After the clearing above this only finds a window the removal left in
                        // the list (a toaster that is not a Window), and then no new popup is
                        // added.
                        IToasterMessageWindow toasterMessageWindow = GetToasterMessageByMessageId(message.Id);
                        if (toasterMessageWindow != null)
                        {
                            break;
                        }
                        log.InfoFormat("Add the message ({0} {1})", message.Id, e.Value.Type);

                        // The keys of the broadcast manager's CustomDataHeader are handed to the
                        // extension along with the message.
                        toasterMessageWindow = broadcastNotificationExtension.AddMessageToaster(message, broadcastManager.CustomDataHeader.Keys, viewManager);
                        this.AddMessageToaster(message, toasterMessageWindow);
                        break;

                    }
                }
            }
        }

        /// <summary>
        /// Linear search by message Id returning the first match or null.
        /// </summary>
        protected IToasterMessageWindow GetToasterMessageByMessageId(string messageId)
        {
            IToasterMessageWindow toasterControllerMessage = null;

            foreach (IToasterMessageWindow item in this.toasterMessage)
            {
                if (item.Model.Message.Id == messageId)
                {
                    toasterControllerMessage = item;
                    break;
                }
            }

            return toasterControllerMessage;
        }



        /// <summary>
        /// Null windows are skipped; the window is listed before the "ShowMessageToasterWindow"
        /// chain runs, and if that chain is missing it is listed but not shown here.
        /// </summary>
        protected void AddMessageToaster(IBroadcastMessage message, IToasterMessageWindow toasterMessageWindow)
        {
            if (toasterMessageWindow == null)
            {
                return;
            }
            log.DebugFormat("AddMessageToaster({0})", message.Id);

            // Add to the ViewModel.
            this.toasterMessage.Add(toasterMessageWindow);

            IChainOfCommand chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ShowMessageToasterWindow");
            if (chainOfCommand != null)
            {
                // The command receives the message under "BroadcastMessage" and the window under
                // "CommandParameter".
                chainOfCommand.Execute(new Dictionary<string, object>() { { "BroadcastMessage", message }, { "CommandParameter", toasterMessageWindow } });
            }
        }


        /// <summary>
        /// Closes the window if loaded, releases the shell keyed by the message Id, and unlists it.
        /// There is no empty-id check here, unlike RemoveToaster, and a toaster that is not a
        /// Window is logged as an error and left in the list.
        /// </summary>
        public void RemoveMessageToaster(IToasterMessageWindow toasterMessageWindow)
        {
            log.DebugFormat("RemoveMessageToaster()");
            System.Windows.Window window = (toasterMessageWindow as System.Windows.Window);
            if (window == null)
            {
                log.Error("RemoveMessageToaster, the window is null");
                return;
            }
            if (window.IsLoaded)
            {
                window.Close();
            }
            viewManager.RemoveShell(toasterMessageWindow.Model.Message.Id);

            // Remove from the ViewModel.
            this.toasterMessage.Remove(toasterMessageWindow);
        }
    }
}
