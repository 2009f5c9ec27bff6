/*
 * Shows a gadget menu entry that summarises voicemail and hosts one sub-item per mailbox. Each
 * change notification from the voicemail monitor is moved onto the UI thread. It then refreshes
 * the new-message badge and hides the entry when no messages exist at all. Finally it rebuilds the
 * GadgetVoiceMailMenuItemsRegion in three steps: remove its views, have the "Gadget" item manager
 * regenerate its activators, then instantiate views again. Create primes this state once by
 * calling the handler directly, and Destroy clears the region and detaches from the monitor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.VoiceMail.Views.Gadget
{
    using System;
    using System.ComponentModel;
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.VoiceMail.Model;
    using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem;
    using Torravan.Desktop.WPFCommon.Controls;
    using Torravan.Platform.Commons.Logging;
    using Microsoft.Practices.Unity;

    public partial class GadgetVoiceMailMenuView : MenuItem, IGadgetVoiceMailMenuView, INotifyPropertyChanged, ISortableItem
    {
        private readonly IViewManager viewManager;
        private readonly ILogger log;
        private readonly Torravan.Desktop.Modules.VoiceMail.Model.IVoiceMailMonitor monitor;
        private readonly IUnityContainer container;
        private Torravan.Desktop.Modules.VoiceMail.Views.Hamburger.IVoiceMailMenuItemManager itemManager;
        /// <summary>
        /// Default position among sortable items until SetSortIndex replaces it.
        /// </summary>
        private int sortIndex = 620;

        public GadgetVoiceMailMenuView(IUnityContainer container, IViewManager viewManager, ILogger log, Torravan.Desktop.Modules.VoiceMail.Model.IVoiceMailMonitor monitor)
        {
            this.viewManager = viewManager;
            this.log = log;
            this.monitor = monitor;
            this.container = container;
            // The subscription lasts until Destroy removes it, so each instance must be destroyed
            // to stop receiving monitor updates.
            monitor.PropertyChanged += monitor_PropertyChanged;
            this.InitializeComponent();

            // Resolved by the registration name "Gadget", this is the manager whose activators
            // fill this menu's region; both the change handler and the Loaded handler ask it to
            // update.
            itemManager = container.Resolve<Torravan.Desktop.Modules.VoiceMail.Views.Hamburger.IVoiceMailMenuItemManager>("Gadget");
        }

        private void monitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without a WPF application there is no dispatcher or UI to update, so the
            // notification is dropped.
            if (System.Windows.Application.Current == null)
            {
                return;
            }

            // Off the UI thread the handler re-queues itself at Send priority with the same sender
            // and arguments and exits, so the work below runs only on the dispatcher thread.
            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(monitor_PropertyChanged), sender, new object[] { e });
                return;
            }

            // Badge text is capped at two digits: 7 new messages shows "7", 150 shows "99+".
            MsgsNumber.Content = monitor.TotalNewMessages < 100 ? "" + monitor.TotalNewMessages : "99+";
            // The entry is hidden only when new and old counts are both zero; with 0 new and 3 old
            // it stays visible, but the indicator below is collapsed.
            if (monitor.TotalNewMessages + monitor.TotalOldMessages <= 0)
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.Visibility = System.Windows.Visibility.Visible;
            }
            if (monitor.TotalNewMessages <= 0)
            {
                this.TotalMWI.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.TotalMWI.Visibility = System.Windows.Visibility.Visible;
            }
            // Remove, update, instantiate must stay in this order so that the region's views are
            // rebuilt from the activators the manager has just regenerated.
            viewManager.RemoveAllViewsInRegion(this, "GadgetVoiceMailMenuItemsRegion");
            itemManager.UpdateView();
            viewManager.InstantiateViewsInRegion(this, "GadgetVoiceMailMenuItemsRegion");
        }

        private void MyVoiceMailMenuItem_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                item.UpdateLayout();
            }
        }

        #region IView implementation

        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // if the region is already registered, make the menu visible
            if (viewManager.ViewsByRegionName.ContainsKey("GadgetVoiceMailMenuItemsRegion"))
            {
                this.MyVoiceMailMenuItem.Visibility = System.Windows.Visibility.Visible;                
            }

            // Show the view only if it has been activated by view manager
            if (this.MyVoiceMailMenuItem.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                viewManager.InstantiateViewsInRegion(this, "GadgetVoiceMailMenuItemsRegion");
            }
            // Runs the change handler once with no event arguments, which it never reads, so
            // badge, visibility and region match the monitor's current counts before any
            // notification arrives.
            monitor_PropertyChanged(this, null);
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Region views are removed only when the menu was populated and is visible;
            // ItemsSource is cleared whenever it was set.
            if (this.MyVoiceMailMenuItem.ItemsSource != null)
            {
                // remove only if it is activated by view manager
                if (this.MyVoiceMailMenuItem.Visibility.Equals(System.Windows.Visibility.Visible))
                {
                    viewManager.RemoveAllViewsInRegion(this, "GadgetVoiceMailMenuItemsRegion");
                }
                this.MyVoiceMailMenuItem.ItemsSource = null;
            }
            // Detaching here stops further rebuilds of a view that is being torn down.
            monitor.PropertyChanged -= monitor_PropertyChanged;
        }

        #endregion

        // ISortableItem member
        public void SetSortIndex(Int32 iSortIndex)
        {
            this.sortIndex = iSortIndex;
            // Raises SortIndex so listeners re-read the new position.
            OnPropertyChanged("SortIndex");
        }

        public Int32 SortIndex
        {
            get { return sortIndex; }
        }


        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        private void MyVoiceMailMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            MenuItem myMenu = sender as MenuItem;
            // Each time the menu item loads, the manager regenerates its activators before the
            // layout pass.
            itemManager.UpdateView();
            if (myMenu == null)
            {
                return;
            }
            myMenu.UpdateLayout();
        }

    }
}
