/*
 * Opens the contact search as a modal window. A new shell is created with a fresh GUID as its
 * sub-room, its owner is set to the window that contains the Parent control or to the
 * application's main window, and the caller's parameters are passed to the window's model. A
 * HideButton action addressed to that sub-room is then published, the dialog is shown, and the
 * shell is removed once the dialog closes. Every path returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.SearchContact;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters =
        @"Parent: System.Windows.Controls.UserControl")]
    internal class OpenContactSearch : ContactCommand
    {
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;

        public OpenContactSearch(IUnityContainer container, IViewManager viewManager, IAgent agent,
            IEventAggregator aggregator)
            : base(container, agent)
        {
            this.viewManager = viewManager;
            this.aggregator = aggregator;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("OpenContactSearch");
                
                // The GUID string identifies this window's sub-room, and the HideButton event
                // below is addressed to it.
                var guid = Guid.NewGuid();
                var subRoom = guid.ToString();

                var context = new Dictionary<string, object>();

                // The copy starts from the empty context, so arguments holds only the View and
                // SubRoom entries.
                var arguments = new Dictionary<string, object>(context);

                arguments.Add("View", "SearchContact");
                arguments.Add("SubRoom", subRoom);

                var window = viewManager.InstantiateShell("RootContactSearchDirectoryViewRegion", "ContactSearchWindow",
                                                          "ContactSearchWindow", arguments).View as Window;

                object parent = null;
                if (parameters.TryGetValue("Parent", out parent))
                {
                    var selectedElement = parent as UserControl;
                    var _yourAncestor = Windows.Common.DimSize.ToolsWindow.FindParent<Window>(selectedElement);
                    if (_yourAncestor != null && window != null)
                    {
                        // The owner becomes the root visual of the ancestor's presentation source,
                        // cast to Window.
                        window.Owner =
                            (Window)
                            PresentationSource.FromVisual(_yourAncestor).RootVisual;
                    }
                }

                // Falls back to the main window when no Parent was given or no owner could be set
                // from it.
                if (window != null && window.Owner == null)
                {
                    window.Owner = Application.Current.MainWindow;
                }

                IContactSearchWindow searchWindow = window as IContactSearchWindow;
                if (searchWindow != null && searchWindow.Model != null)
                {
                    // The whole caller dictionary, Parent included, is handed to the search model.
                    searchWindow.Model.LoadInitialization(parameters);
                }

                // Derived from the context dictionary, which received no entries.
                string contextId = General.GestDictionnary.GetContextId(context); 

                // Published before ShowDialog because ShowDialog blocks until the window closes;
                // the action hides the two named button panels in the new search view.
                aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    SourceId = "ContactDirectory",
                    Target = "ContactDirectory",
                    Context = contextId ,
                    TargetId = subRoom,
                    Action = new GenericAction[]
                    {
                        new GenericAction() {Action = "HideButton",
                            Parameters = new[] {"ButtonPanelHideOrShowLeftOrShowBottom", "StackPanelButtonActionContact"}
                            }
                    }
                });
                if (window != null)
                {
                    window.ShowDialog();
                }

                // Runs after the modal window closes, or right away when no window was created.
                viewManager.RemoveShell("ContactSearchWindow");
  
                return false;
            }
            catch (Exception ex)
            {

                log.ErrorFormat("OpenContactSearch Exception {0}", ex.Message);
            }

            return false;
        }
    }
}
