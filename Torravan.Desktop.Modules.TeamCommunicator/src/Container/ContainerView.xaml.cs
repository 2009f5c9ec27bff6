/*
 * A WPF window that hosts the views of "FavoriteViewRegion" and takes its title from messages on
 * the GenericViewEvent. The caller sets Context and then calls Create. Create registers the window
 * with the theme manager, copies Context into the view model, subscribes to the event and fills
 * the region. Destroy reverses those three steps. Incoming events are acted on only when their
 * Context is the same object as this window's Context and their Target is "FavoriteView". Dialog
 * values are dependency properties whose CLR setters also raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.IWContact;

using DragEventArgs = System.Windows.DragEventArgs;
using System.Windows.Forms;

namespace Torravan.Desktop.Modules.TeamCommunicator.Container
{
    /// <summary>
    /// Interaction logic for ContainerView.xaml
    /// </summary>
    public partial class ContainerView : IContainerView, INotifyPropertyChanged
    {
        #region Properties...

        /// <summary>
        /// Each dependency property is registered with no metadata, so it has no default value and
        /// no change callback. The CLR setters below add PropertyChanged and, for TitleDialog, the
        /// window Title. A binding that writes the dependency property directly skips those
        /// setters.
        /// </summary>
        static DependencyProperty ObjectToPropertiesProperty = DependencyProperty.Register("ObjectToProperties", typeof(ObjectTC), typeof(ContainerView));
        static DependencyProperty TitleDialogProperty = DependencyProperty.Register("TitleDialog", typeof(string), typeof(ContainerView));
        static DependencyProperty EditOnlyTabPropertiesProperty = DependencyProperty.Register("EditOnlyTabProperties", typeof(string[]), typeof(ContainerView));
        /// <summary>
        /// DialogResult is the Windows Forms enum brought in by the using directive, not a nullable
        /// bool. InitVar gives it None when the window is built.
        /// </summary>
        static DependencyProperty DialogResultProperty = DependencyProperty.Register("DialogResult", typeof(DialogResult), typeof(ContainerView));

        #endregion


        #region  Private members

        private IUnityContainer container;
        private IViewManager viewManager;
        private Microsoft.Practices.Composite.Events.IEventAggregator aggregator;
        private Platform.Commons.Logging.ILogger log;
        private IIWContact selectedContact;
        private Microsoft.Practices.Composite.Events.SubscriptionToken subscriptionTokenActionEventHandler;

        #endregion

        #region Constructor...
        public ContainerView(IUnityContainer container,
                             Platform.Commons.Logging.ILogger log,
                             IContainerViewModel viewModel,
                             Microsoft.Practices.Composite.Events.IEventAggregator aggregator,
                             IViewManager viewManager)
        {
            // The view model becomes the DataContext through the Model setter, so XAML bindings
            // resolve against it from the moment InitializeComponent runs.
            this.container = container;
            this.Model = viewModel;
            // Log output from this window goes through a child logger named "ContainerView".
            this.log = log.CreateChildLogger("ContainerView");
            this.log.Debug("ContainerView()");
            this.aggregator = aggregator;
            this.viewManager = viewManager;

            _maskResizeCursor = true;

            InitializeComponent();
            InitVar();
        }
        #endregion
       
        #region InitVar

        public void InitVar()
        {
            DialogResult = DialogResult.None;
        }

        #endregion

        #region IContainerView Members

        public IContainerViewModel Model
        {
            get { return this.DataContext as IContainerViewModel; }

            set
            {
                this.DataContext = value;
            }
        }

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        public void Create()
        {
            // Create must run after Context is assigned, because the value is copied into the view
            // model here and is later compared in ActionEventHandler.
            container.Resolve<Infrastructure.Theming.IThemeManager>().Register(this);

            IContainerViewModel model = this.Model;
            model.Context = Context;

            // subscribe to action for load contact
            this.subscriptionTokenActionEventHandler = this.aggregator.GetEvent<GenericViewEvent>().
                                                       Subscribe(ActionEventHandler,
                                                                 Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread,
                                                                 true);

            // instantiate the view in the corresponding region
            viewManager.InstantiateViewsInRegion(this, "FavoriteViewRegion");
        }

        public void Destroy()
        {
            // Destroy uses the token saved by Create. If Create was never called, the token is
            // still null when it is passed to Unsubscribe.
            container.Resolve<Infrastructure.Theming.IThemeManager>().Unregister(this);

            this.aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

            this.viewManager.RemoveAllViewsInRegion(this, "FavoriteViewRegion");
        }

        // Contact Action EventHandler
        public void ActionEventHandler(object EventObject)
        {
            GenericEvent eventObject = EventObject as GenericEvent;
            string contextId = GestDictionnary.GetContextId(Context);
            // The check is reference equality on object. An event raised for another container
            // with an equal but separate context object is ignored.
            if (eventObject == null || eventObject.Context != Context)
            {
                return;
            }

            if (eventObject.Target == "FavoriteView")
            {
                // Actions run in list order. For example, a LoadContact followed by
                // CloseFavoriteDialog first sets the title and then closes the window.
                foreach (object actionObject in eventObject.Action)
                {
                    GenericAction action = actionObject as GenericAction;
                    if (action != null)
                    {
                        string actionString = action.Action as string;
                        object[] parameters = action.Parameters;

                        if (actionString != null)
                        {
                            switch (actionString)
                            {
                                case "LoadContact":
                                    // Inside the switch, continue moves on to the next action in
                                    // the foreach loop. A LoadContact with no parameters is
                                    // skipped and does not end the loop.
                                    if (parameters == null || parameters.Length < 1)
                                    {
                                        continue;
                                    }

                                    // The first parameter is read as a string-keyed dictionary,
                                    // and its "TitleDialog" entry becomes the title. If that entry
                                    // does not yield a string, the action is skipped.
                                    string titleDialog = (parameters[0] as IDictionary<string,object>).TryGetValue("TitleDialog") as string;
                                    if (titleDialog == null)
                                    {
                                        continue;
                                    }

                                    // This goes through the TitleDialog setter, which also updates
                                    // the window's Title.
                                    this.TitleDialog = titleDialog;

                                    break;

                                case "CloseFavoriteDialog":
                                    this.Close();
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region ObjectToProperties
        public ObjectTC ObjectToProperties 
        {
            get { return (ObjectTC)GetValue(ObjectToPropertiesProperty); }
            set
            {
                this.SetValue(ObjectToPropertiesProperty, value);
                OnPropertyChanged("ObjectToProperties");
            }
        }
        #endregion

        #region TitleDialog
        public string TitleDialog
        {
            get { return (string)GetValue(TitleDialogProperty); }
            // The new value is written to the dependency property, copied to Title and then
            // announced through PropertyChanged. Only assignments through this setter keep Title
            // in sync.
            set
            {
                this.SetValue(TitleDialogProperty, value);
                this.Title = value;
                OnPropertyChanged("TitleDialog");
            }
        }
        #endregion

        #region EditOnlyTabProperties
        public string[] EditOnlyTabProperties
        {
            get { return (string[])GetValue(EditOnlyTabPropertiesProperty); }
            set
            {
                this.SetValue(EditOnlyTabPropertiesProperty, value);
                OnPropertyChanged("EditOnlyTabProperties");
            }
        }
        #endregion

        #region DialogResult
        public DialogResult DialogResult
        {
            get { return (DialogResult)GetValue(DialogResultProperty); }
            set
            {
                this.SetValue(DialogResultProperty, value);
                OnPropertyChanged("DialogResult");
            }
        }
        #endregion

        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied into a local variable so that a subscriber removed between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Window's events handling...
        #region win_Loaded
        private void MyContainerView_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region win_Closed
        private void MyContainerView_Closed(object sender, EventArgs e)
        {
            // On close, the theme manager is resolved through the static ContainerAccessPoint
            // rather than the injected container, and this window is unregistered.
            Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Infrastructure.Theming.IThemeManager>().Unregister(this);
        }
        #endregion
        #endregion

        /// <summary>
        /// CloseDlg and CancelDlg both only close the window. Neither one sets DialogResult, so it
        /// keeps whatever value it last had, None by default.
        /// </summary>
        public void CloseDlg()
        {
            this.Close();
        }

        public void CancelDlg()
        {
            this.Close();
        }

        #region Private methods

        #region Command Handlers

        private void ConnectCommandHandler(object parameter)
        {
        }

        private void CancelConnectionCommandHandler(object parameter)
        {
        }
        #endregion

        private void InteractionsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion

        // Raises the Titlebar Mousedown event
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click maximizes the window through the shared command, unless ResizeMode is
            // NoResize. A single press starts a drag, which DragMove allows because this handler
            // runs while the left button is down.
            if (e.ClickCount == 2)
            {
                if (ResizeMode != System.Windows.ResizeMode.NoResize)
                {
                    Desktop.WPFCommon.Controls.CustomWindowCommands.MaximizeWindow.Execute(null);
                }
            }
            else
            {
                this.DragMove();
            }
        }
    }
}
