/*
 * A WPF toolbar button that opens and closes the contact panel by publishing GenericViewEvent
 * messages to the container view, and keeps its toggle state in step with such messages. Clicking
 * the split toggle, or the directory menu item, which flips the toggle first, runs CallClick, and
 * CallClick reads IsChecked to decide whether to show or hide the panel. Create subscribes
 * ActionEventHandler and Destroy removes it, so the two calls must be paired. Because the handler
 * listens to the same event CallClick publishes, its own messages come back through it and set
 * IsChecked again.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

#endregion

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    public partial class MainToolbarContainerButtonView : UserControl, IMainToolbarContainerButtonView
    {
        #region Private Properties

        /// <summary>
        /// Stored here but not used by any member shown.
        /// </summary>
        readonly IUnityContainer container;
        readonly IEventAggregator eventAggregator;
        private string subRoom;
        #endregion

        #region Constructors
        public MainToolbarContainerButtonView(IMainToolbarContainerViewModel viewModel,
                                                       IUnityContainer container,
                                       
                                                       IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            Model = viewModel;
            this.InitializeComponent();
            // NaN width and height let WPF size the control to its content instead of a fixed
            // size.
            Width = Double.NaN;
            Height = Double.NaN;
        }
        #endregion

        #region IView implementation
        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; } 
        #endregion

        #region Public Methods

        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }

        #endregion

        #region ISortableItem Members

        /// <summary>
        /// Fixed sort key; every instance reports 30.
        /// </summary>
        public int SortIndex
        {
            get { return 30; }
        }

        public void Create()
        {
            // PublisherThread runs the handler synchronously inside Publish, and passing true
            // keeps a strong reference, so the aggregator holds this view alive until Destroy
            // unsubscribes it.
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
        }

        public void Destroy()
        {
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
        }
        #endregion

        #region Private/Protected Methods
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IMainToolbarContainerViewModel Model
        {
            // Returns null when DataContext holds something other than an
            // IMainToolbarContainerViewModel.
            get { return DataContext as IMainToolbarContainerViewModel; }
            set
            {
                DataContext = value;
            }
        }

        #region CallNowClick

        /// <summary>
        /// Each branch sends three or four separate publishes in order: LockMinSize true, the panel
        /// change, then LockMinSize false, so the false message must stay last.
        /// </summary>
        private void CallClick()
        {
            if (splitToggleButtonContact.IsChecked == true)
            {
                splitToggleButtonContact.IsChecked = true;
                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    TargetId = null,
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                            {
                                                Action = "LockMinSize",
                                                Parameters = new object[] {true, "MainToolbarContainerView"}
                                            },
                                    }
                });


                // Traced through ActionEventHandler: ShowHidePanelRight with Visible and
                // "MyMainToolbarContainerView" first sets IsChecked to false, because that name is
                // not "MainToolbarContainerView", and ActivedThisPanel in the same message then
                // sets it back to true.
                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                        {
                                            Action = "ShowHidePanelRight",
                                            Parameters = new object[] {Visibility.Visible, "MyMainToolbarContainerView"}
                                        },
                                        new GenericAction()
                                        {
                                            Action = "ActivedThisPanel",
                                            Parameters = new object[] {"MainToolbarContainerView"}
                                        }
                                    }
                });

                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    TargetId = null,
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                            {
                                                Action = "LockMinSize",
                                                Parameters = new object[] {false, "MainToolbarContainerView"}
                                            }
                                    }
                });
            }
            else
            {
                // In the hide path ShowHidePanelRight with Collapsed and DeactiveThisPanel both
                // come back through the handler as false, matching this value.
                splitToggleButtonContact.IsChecked = false;

                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    TargetId = null,
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                            {
                                                Action = "LockMinSize",
                                                Parameters = new object[] {true, "MainToolbarContainerView"}
                                            },
                                    }
                });

                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    Action =
                        new GenericAction[]
                                    {
                                         // hide right panel
                                        new GenericAction()
                                        {
                                            Action = "ShowHidePanelRight",
                                            Parameters = new object[] {Visibility.Collapsed, "MyMainToolbarContainerView"}
                                        },
                                    }
                });

                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                        {
                                            Action = "DeactiveThisPanel",
                                            Parameters = new object[] {"MainToolbarContainerView"}
                                        },
                                    }
                });

                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    TargetId = null,
                    Action =
                        new GenericAction[]
                                    {
                                        new GenericAction()
                                            {
                                                Action = "LockMinSize",
                                                Parameters = new object[] {false, "MainToolbarContainerView"}
                                            },
                                    }
                });
            }
        }

        private void splitToggleButtonContact_Click(object sender, RoutedEventArgs e)
        {
            CallClick();
        }

        private void menuItemContactDirectory_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so null stays null and CallClick then takes the hide
            // branch, since only a value of true opens the panel.
            splitToggleButtonContact.IsChecked = !splitToggleButtonContact.IsChecked;
            CallClick();
        }
        #endregion
        #endregion

        #region Event Handling
        private void MyWorkplaceButtonViewEventHandler(string activatedView)
        {
            // Any view name other than "MainToolbarContainerView" clears the toggle.
            splitToggleButtonContact.IsChecked = (activatedView == "MainToolbarContainerView");
        }


        public void  ActionEventHandler(object eventObject)
        {
            // Without a running application there is no dispatcher or UI to update.
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke blocks the calling thread until the handler has run again on the UI
                // thread, and the return stops this call from touching the control off that
                // thread.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (Action<object>)ActionEventHandler, eventObject);
                return;
            }

            // A payload that is not a GenericEvent becomes null and is ignored, as are messages
            // from other contexts or targets.
            var genericEvent = eventObject as GenericEvent;            
            
            if (genericEvent != null &&
                (genericEvent.Context == "ToolbarWorksheet" || genericEvent.Context == "ContactMain"))
            {
                if (genericEvent.Target == "ContainerView")
                {
                    // Actions are applied in order, so a later action in the same message
                    // overrides the state set by an earlier one.
                    foreach (var genericAction in genericEvent.Action)
                    {
                        switch (genericAction.Action as string)
                        {
                            case "ShowHidePanelRight":
                                // continue skips only this action; the remaining actions of the
                                // message are still applied.
                                if (genericEvent.SourceId == "ContactDirectory") continue;

                                // With a panel name the toggle is on only for Visible plus
                                // "MainToolbarContainerView": Visible with
                                // "MyMainToolbarContainerView" turns it off, while a single
                                // Visible parameter turns it on.
                                if (genericAction.Parameters.Length > 1)
                                {
                                    splitToggleButtonContact.IsChecked = (((Visibility)genericAction.Parameters[0]) == Visibility.Visible) &&
                                                                        ((genericAction.Parameters[1] as string) == "MainToolbarContainerView");
                                }
                                else
                                {
                                    splitToggleButtonContact.IsChecked = (((Visibility)genericAction.Parameters[0]) == Visibility.Visible);
                                }
                                break;

                            case "ActivedThisPanel":
                                // A different panel name leaves the toggle unchanged instead of
                                // clearing it.
                                if (genericAction.Parameters[0] as string == "MainToolbarContainerView")
                                {
                                    splitToggleButtonContact.IsChecked = true;
                                }
                                break;

                            case "DeactiveThisPanel":
                                if (genericAction.Parameters[0] as string == "MainToolbarContainerView")
                                {
                                    splitToggleButtonContact.IsChecked = false;
                                }
                                break;
                        }

                    }
                }
            }
        }
        #endregion
    }
}
