/*
 * Opens the contact history for a case, but only when the contact-history option is enabled and
 * the case id is non-empty. For inline container types it publishes three GenericViewEvents to the
 * "ContainerView" target: the first locks the minimum size, the second shows the right panel and
 * activates the interaction container view, and the third unlocks the minimum size. For the
 * Separated type it asks the manager interaction container to show the case view in the main
 * toolbar instead. After either path a last event activates the contact history view panel; any
 * other container type returns before that event.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;


namespace Torravan.Desktop.Modules.Contacts.Customer.Helper {
    /// <summary>
    /// Holds only the two injected services and keeps no state between calls.
    /// </summary>
    class OpenHistoryHelper : IOpenHistoryHelper {
        private readonly IEventAggregator eventAggregator;
        private readonly IManagerInteractionContainer managerInteractionContainer;

        public OpenHistoryHelper(IEventAggregator eventAggregator,
            IManagerInteractionContainer managerInteractionContainer) {
            this.eventAggregator = eventAggregator;
            this.managerInteractionContainer = managerInteractionContainer;
        }

        /// <summary>
        /// Uses Inline as the default container type.
        /// </summary>
        public void OpenHistory(string caseId) {
            this.OpenHistory(caseId, InteractionContainerType.Inline);
        }

        public void OpenHistory(string caseId, InteractionContainerType containerType)
        {
            // When this task option is off, the method does nothing for any container type,
            // including Separated.
            if (!ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
            {
                return;
            }
            // Every event below uses caseId as its Context, so a null or empty id stops before
            // anything is published.
            if (string.IsNullOrEmpty(caseId))
            {
                return;
            }
            switch (containerType)
            {
                // Inline and MainToolbarInline take the same path.
                case InteractionContainerType.Inline:
                case InteractionContainerType.MainToolbarInline:
                    // The lock sent here with true and the one sent later with false bracket the
                    // show-and-activate event, so that event runs while the minimum size is
                    // locked.
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new Windows.Event.GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        Context = caseId,
                        TargetId = null,
                        Action = new GenericAction[]{
                                    new GenericAction(){
                                        Action = "LockMinSize",
                                        Parameters = new object[]
                                            {
                                                true,
                                                "InteractionContainerView"
                                            }
                                        }
                        }
                    });
                    // One event carries two actions in order: make the right panel visible, then
                    // activate the InteractionContainerView panel.
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new Windows.Event.GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        Context = caseId,
                        TargetId = null,
                        Action = new GenericAction[]{ 
                                    new GenericAction(){
                                        Action = "ShowHidePanelRight",
                                        Parameters = new object[]
                                            {
                                                Visibility.Visible, 
                                                "InteractionContainerView"
                                            }
                                        },
                                    new GenericAction(){
                                        Action = "ActivedThisPanel",
                                        Parameters = new object[]
                                            {
                                                "InteractionContainerView"
                                            }
                                        }
                        }
                    });

                    // Releases the size lock set by the first event.
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new Windows.Event.GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        Context = caseId,
                        TargetId = null,
                        Action = new GenericAction[]{
                                    new GenericAction(){
                                        Action = "LockMinSize",
                                        Parameters = new object[]
                                            {
                                                false,
                                                "InteractionContainerView"
                                            }
                                        }
                        }
                    });
                    break;
                // The separated layout is delegated to the manager, and no lock or unlock events
                // are sent.
                case InteractionContainerType.Separated:
                    this.managerInteractionContainer.ShowCaseViewInMainToolBar(caseId, "InteractionContainerView");
                    break;
                // Unrecognised types return here, so the history panel is never activated for
                // them.
                default:
                    return;
            }

            // Runs after both the inline and separated paths. Unlike the earlier events, it names
            // this helper as SourceId, and it identifies the panel by the full name of the contact
            // history view interface.
            this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new Windows.Event.GenericEvent()
            {
                SourceId = "OpenHistoryHelper",
                Target = "ContainerView",
                Context = caseId,
                TargetId = null,
                Action = new GenericAction[]{                                   
                    new GenericAction(){
                        Action = "ActivedThisPanel",
                        Parameters = new object[]
                            {
                                "Torravan.Desktop.Modules.Contacts.ContactHistory.IMyContactHistoryView"
                            }                                        
                        }
                }
            });
        }
    }
}
