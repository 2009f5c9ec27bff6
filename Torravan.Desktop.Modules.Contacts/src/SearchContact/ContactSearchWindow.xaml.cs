/*
 * WPF dialog in which the user picks contacts from a contact directory view and adds them to the
 * view model's target lists, such as "To". Create must run before Destroy. It subscribes to
 * inactivity and generic view events, registers with the theme manager, and copies Context to the
 * model. It then fills the "SearchContactDirectoryRegion" region and hooks double-click handlers
 * on the directory's grid and list views. Destroy reverses each of those steps. Grid rows are
 * mapped to contacts through their first column, while list items already are contacts. Each
 * chosen contact has its primary media fetched and is passed to Model.SynchronisedList. OK,
 * Cancel, Escape and inactivity record a "DialogResult" entry in Model.ListTargetOrigine and close
 * the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    /// <summary>
    /// Interaction logic for ContactSearchWindow.xaml
    /// </summary>
    public partial class ContactSearchWindow : CustomWindow, IContactSearchWindow, IView, INotifyPropertyChanged
    {
        /// <summary>
        /// These delegates let ActionEventHandler and CloseWindow re-post themselves to the UI
        /// dispatcher when called from another thread.
        /// </summary>
        private delegate void ActionEventHandlerDelegate(object EventObject);
        private delegate void CloseWindowDelegate();

        /// <summary>
        /// Used in the constructor to scale the base sizes of 400 and 500 into this window's
        /// minimum and starting size.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter relativeSizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();

        #region IContactSearchWindow Members

        public ContactSearchWindow(IUnityContainer container, IEventAggregator eventAggregator, ILogger log, IContactSearchWindowModel viewModel, IViewManager viewManager)
        {
            this.container = container;

            // Model is backed by DataContext, so the view model is already set when
            // InitializeComponent loads the XAML.
            Model = viewModel;

            this.log = log.CreateChildLogger("ContactMergeWindow");

            this.log.Debug("ContactMergeWindow()");

            this.eventAggregator = eventAggregator;

            this.viewManager = viewManager;

            InitializeComponent();

            // The converted values serve as both the minimum and the initial size, so the dialog
            // opens at its smallest allowed size.
            double rowMinHeight = (double)relativeSizeConverter.Convert(400.0, null, null, null);
            double rowMinWidth = (double)relativeSizeConverter.Convert(500.0, null, null, null);
            // define min size of Contact Search view
            MinHeight = rowMinHeight;
            MinWidth = rowMinWidth;
            // define Contact Search dialog size
            Height = rowMinHeight;
            Width = rowMinWidth;


        }


        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Must be set before Create, which copies it into the model. It is also turned into the
        /// context id sent with published events.
        /// </summary>
        public object Context { get; set; }

        #endregion

        #region members

        /// <summary>
        /// Sent as TargetId in the focus request published when the view loads.
        /// </summary>
        string subRoom = null;

        /// <summary>
        /// Target view (execute command) identifier
        /// </summary>
        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }

        private SubscriptionToken subscriptionTokenActionEventHandler;
        private SubscriptionToken subscriptionTokenInactivityDetected;
        #endregion


        #region Interface expected
        public void Create()
        {

            // The third argument keeps a strong reference to this window until Destroy
            // unsubscribes. Handlers run on the publisher's thread.
            subscriptionTokenInactivityDetected = eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(InactivityDetectedHandler, ThreadOption.PublisherThread, true);

            var themeManager = container.Resolve<IThemeManager>();
            themeManager.Register(this);

            IContactSearchWindowModel contactSearchViewModel = Model;

            contactSearchViewModel.Context = Context;

            subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

            // The region's views must be instantiated before GetViewInRegion can find the
            // directory view. The cast result is not checked here, so Create throws if that view
            // is absent.
            viewManager.InstantiateViewsInRegion(this, "SearchContactDirectoryRegion");

            IContactDirectoryView contactDirectoryView = viewManager.GetViewInRegion(this, "SearchContactDirectoryRegion", "SearchContactDirectoryView") as IContactDirectoryView;

            ListView gridViewContact = contactDirectoryView.GetGridViewContact();
            ListView listViewContact = contactDirectoryView.GetListViewContact();

            // Destroy detaches these same handlers.
            gridViewContact.MouseDoubleClick += new MouseButtonEventHandler(gridView_MouseDoubleClick);
            listViewContact.MouseDoubleClick += new MouseButtonEventHandler(listView_MouseDoubleClick);
        }

        public void Destroy()
        {
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
            // The generic view subscription is removed by its token, and the inactivity one by its
            // handler delegate.
            eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(InactivityDetectedHandler);

            var otm = container.Resolve<IThemeManager>();
            otm.Unregister(this);

            IContactDirectoryView contactDirectoryView = viewManager.GetViewInRegion(this, "SearchContactDirectoryRegion", "SearchContactDirectoryView") as IContactDirectoryView;
            ListView gridViewContact = contactDirectoryView.GetGridViewContact();
            ListView listViewContact = contactDirectoryView.GetListViewContact();


            // A new delegate to the same method on the same instance compares equal, so these
            // lines detach the handlers added in Create.
            gridViewContact.MouseDoubleClick -= new MouseButtonEventHandler(gridView_MouseDoubleClick);
            listViewContact.MouseDoubleClick -= new MouseButtonEventHandler(listView_MouseDoubleClick);


            // Views are removed only after the handlers on their controls have been detached.
            viewManager.RemoveAllViewsInRegion(this, "SearchContactDirectoryRegion");
        }

        #endregion
        #region private Event




        #region listView and GridView Event : MouseDoubleClick

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // When the model says the To list is not editable, the double-click does nothing. A
            // null Model passes this check and is tested again below.
            if(Model != null && !Model.IsToEditable)
                return;
            System.Windows.Controls.ListView lvparticipant = sender
                                                                                as System.Windows.Controls.ListView;

            if (lvparticipant != null)
            {
                // Exactly one selected item is required; multiple selections go through
                // ButtonAction_Click.
                if (lvparticipant.SelectedItems != null && lvparticipant.SelectedItems.Count == 1)
                {
                    // A non-contact item becomes null and is passed on as it is.
                    IGraphicContact SelectedGraphicContact = lvparticipant.SelectedItems[0] as IGraphicContact;

                    if (Model != null)
                    {
                        IContactDirectoryView contactDirectoryView = viewManager.GetViewInRegion(this, "SearchContactDirectoryRegion", "SearchContactDirectoryView") as IContactDirectoryView;

                        if (contactDirectoryView != null)
                        {
                            // Primary media is fetched before the contact is added to the "To"
                            // list.
                            contactDirectoryView.GetPrimaryMedia(SelectedGraphicContact);
                        }
                        Model.SynchronisedList("To", SelectedGraphicContact);
                    }
                }
            }
        }

        private void gridView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!Model.IsToEditable)
                return;
            System.Windows.Controls.ListView lvparticipant = sender
                                                                               as System.Windows.Controls.ListView;


            if (lvparticipant != null)
            {
                if (lvparticipant.SelectedItems != null && lvparticipant.SelectedItems.Count == 1)
                {
                    // Grid items are data rows. Their first column holds the key that
                    // GetGraphicContactToRow maps back to a contact.
                    System.Data.DataRowView row = lvparticipant.SelectedItems[0] as System.Data.DataRowView;

                    if (row != null && row.Row != null && row.Row.ItemArray != null)
                    {
                        object valueObject = row.Row.ItemArray.GetValue(0);

                        if (valueObject is string && viewManager != null)
                        {
                            IContactDirectoryView contactDirectoryView = viewManager.GetViewInRegion(this, "SearchContactDirectoryRegion", "SearchContactDirectoryView") as IContactDirectoryView;

                            if (contactDirectoryView != null)
                            {
                                IGraphicContact selectedGraphicContact = contactDirectoryView.GetGraphicContactToRow((string)valueObject);

                                // Contacts without a WContact are ignored.
                                if (selectedGraphicContact != null && selectedGraphicContact.WContact != null && Model != null)
                                {
                                    contactDirectoryView.GetPrimaryMedia(selectedGraphicContact);
                                    Model.SynchronisedList("To", selectedGraphicContact);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region eventHandler
        /// <summary>
        /// Receive action 
        /// </summary>
        /// <param name="EventObject"></param>
        public void ActionEventHandler(object EventObject)
        {
            // Without a running application there is no dispatcher to marshal to, so the event is
            // dropped.
            if (System.Windows.Application.Current == null)
                return;
            // From a background thread, the call is re-posted at Send priority and this invocation
            // returns. The re-posted call then runs the rest on the UI thread.
            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            string contId = GestDictionnary.GetContextId(Context);
        }






        #endregion
        #endregion

        #region IView Members

        private IUnityContainer container;
        private IViewManager viewManager;
        private IEventAggregator eventAggregator;
        private ILogger log;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when there are subscribers.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns null whenever DataContext is not an IContactSearchWindowModel.
        /// </summary>
        public IContactSearchWindowModel Model
        {
            get
            {
                return DataContext as IContactSearchWindowModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion

        /// <summary>
        /// The button's Tag names the target list; a non-string Tag passes null. If the grid is
        /// visible with a selection, it takes precedence over the list. When neither has a visible
        /// selection, nothing happens.
        /// </summary>
        private void ButtonAction_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button buttonTo = sender as System.Windows.Controls.Button;
            if (buttonTo == null)
                return;
            IContactDirectoryView contactDirectoryView = viewManager.GetViewInRegion(this, "SearchContactDirectoryRegion", "SearchContactDirectoryView") as IContactDirectoryView;
            if (contactDirectoryView == null)
                return;
            if (contactDirectoryView.GetGridViewContact() != null
                && contactDirectoryView.GetGridViewContact().Visibility == System.Windows.Visibility.Visible
                && contactDirectoryView.GetGridViewContact().SelectedItems.Count != 0)
            {
                // The foreach casts each selected item to DataRowView and throws if an item is of
                // another type.
                foreach (System.Data.DataRowView row in contactDirectoryView.GetGridViewContact().SelectedItems)
                {
                    object valueObject = row.Row.ItemArray.GetValue(0);

                    if (valueObject is string)
                    {
                        IGraphicContact graphicContact = contactDirectoryView.GetGraphicContactToRow((string)valueObject);

                        if (graphicContact != null && graphicContact.WContact != null)
                        {
                            contactDirectoryView.GetPrimaryMedia(graphicContact);

                            Model.SynchronisedList(buttonTo.Tag as string, graphicContact);
                        }
                    }
                }
            }
            else if (contactDirectoryView.GetListViewContact() != null
                && contactDirectoryView.GetListViewContact().Visibility == System.Windows.Visibility.Visible
                && contactDirectoryView.GetListViewContact().SelectedItems.Count != 0)
            {
                // List items are cast directly to IGraphicContact and added with no WContact
                // check.
                foreach (IGraphicContact row in contactDirectoryView.GetListViewContact().SelectedItems)
                {
                    
                        contactDirectoryView.GetPrimaryMedia(row);

                        Model.SynchronisedList(buttonTo.Tag as string, row);
                    
                }
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The outcome is recorded for the caller before the window closes.
            Model.ListTargetOrigine.Add("DialogResult", "OK");
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessCancel();
        }

        /// <summary>
        /// Shared by the Cancel button and the Escape key.
        /// </summary>
        private void ProcessCancel()
        {
            Model.ListTargetOrigine.Add("DialogResult", "Cancel");
            Close();
        }

        /// <summary>
        /// On load, a GenericCommand is published to the ContactDirectory view identified by
        /// subRoom in this context, asking it to put focus on its quick search.
        /// </summary>
        private void MyContactSearchView_Loaded(object sender, RoutedEventArgs e)
        {

            string contId = GestDictionnary.GetContextId(Context);

            Dictionary<string, object> listParameters = new Dictionary<string, object>();

            listParameters[@"PutFocusTo"] = @"FocusToQuickSearch";

            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                SourceId = @"ContactMerge",
                Target = @"ContactDirectory",
                Context = contId,
                TargetId = subRoom,
                Action = new GenericAction[] { new GenericAction() { Action = "GenericCommand", Parameters = new object[] { listParameters } } }
            });

        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click maximises the window; a single press starts dragging it.
            if (e.ClickCount == 2)
                CustomWindowCommands.MaximizeWindow.Execute(null);
            else
                this.DragMove();
        }

        /// <summary>
        /// Close window
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                // Inactivity events arrive on the publisher's thread, so a call from off the UI
                // thread is re-posted and this invocation returns.
                if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new CloseWindowDelegate(CloseWindow));
                    return;
                }

                // Inactivity closes the window as a cancel. Failures while closing are logged,
                // with InvalidOperationException reported separately, rather than rethrown.
                Model.ListTargetOrigine.Add("DialogResult", "Cancel");
                this.Close();

                
            }
            catch (InvalidOperationException ex)
            {
                this.log.Error("InvalidOperationException exception while closing window. Exception is " + ex.ToString());
            }
            catch (Exception ex)
            {
                this.log.Error("Exception while closing window. Exception is " + ex.ToString());
            }
        }

        private void InactivityDetectedHandler(object o)
        {
            this.log.Debug("Inactivity detected. Hide interaction window");
            // CloseWindow handles marshaling to the UI thread itself.
            CloseWindow();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null &&
                tb.Tag != null && 
                Model != null)
            {
                // The TextBox Tag names the target list, and its current text is pushed to the
                // model on every change.
                Model.SynchronisedTextChangedToList(tb.Tag.ToString(), tb.Text);
            }
        }

        /// <summary>
        /// Handle Esc key pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is marked handled and cancels the dialog; every other key is left unhandled
            // so normal processing continues.
            switch (e.Key)
            {
                case Key.Escape:
                    {
                        e.Handled = true;
                        ProcessCancel();
                        break;
                    }
                default:
                    {
                        e.Handled = false;
                        break;
                    }
            }
        }
    }
}
