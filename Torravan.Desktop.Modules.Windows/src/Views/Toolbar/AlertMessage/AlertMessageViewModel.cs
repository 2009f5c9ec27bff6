using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
    /// <summary>
    /// Exposes the most recent alert of the public alert section for the toolbar panel.
    /// </summary>
    class AlertMessageViewModel : IAlertMessageViewModel, INotifyPropertyChanged
    {
        private IAlertManager alertManager;
        private Alert lastAlert;

        public AlertMessageViewModel(IAlertManager alertManager)
        {
            this.alertManager = alertManager;

            ObservableCollection<Alert> publicSections = alertManager.GetOrCreateSection(AlertSection.Public);

            // A null section leaves LastAlert null, and no later alert is tracked.
            if (publicSections != null)
            {
                publicSections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(publicSections_CollectionChanged);

                if (publicSections.Count > 0)
                {
                    // The last item counts as the most recent. An empty section leaves LastAlert
                    // null until an alert is added.
                    this.LastAlert = publicSections[publicSections.Count - 1];
                }
            }
        }

        private void publicSections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only additions change LastAlert; removals and resets keep the previous alert, even
            // if it was removed. For a batch, the last item wins: adding [A, B] shows B.
            if (e.NewItems != null && e.NewItems.Count>0)
            {
                this.LastAlert = e.NewItems[e.NewItems.Count - 1] as Alert;
            }
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion INotifyPropertyChanged

        #region Properties
        private System.Windows.Visibility _PanelVisible = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility PanelVisible
        {
            get
            {
                return _PanelVisible;
            }
            set
            {
                if (_PanelVisible != value)
                {
                    _PanelVisible = value;
                    OnPropertyChanged("PanelVisible");
                }
            }
        }

        public IAlertManager AlertManager
        {
            get
            {
                return this.alertManager;
            }
        }

        public Alert LastAlert 
        { 
            get
            {
                return this.lastAlert;
            }

            private set
            {
                // Notifies only on a change, so setting the same alert again raises nothing.
                if (this.lastAlert != value)
                {
                    this.lastAlert = value;
                    OnPropertyChanged("LastAlert");
                }
            }
        }

        public string TypeMessage 
        {
            get
            {
                // Always the information image, whatever the alert.
                return ImageIWAlertMessage.Info;
            }
        }

        /// <summary>
        /// Give the possibility to set the ViewModel of a view in a particular region. 
        /// Example :
        /// Let's SupposeYou need the SearchViewModel to add later a Directory in your main layout. 
        /// For example in the toolbar you need the SearchViewModel you just need to use the following line of code.
        /// ((IMyContainerRegion)viewManager.GetViewInRegion("MyContainerRegion", "GenericViewSearch")).ModelContainerRegion = Model;
        /// Where the GenericViewSearch corresponds to the view where you add the current view.
        /// With this line you can build a real MVVM here.
        /// When you want to add the SearchView just call GenericView.Model.ModelContainerRegion = (VM.ISearch)viewManager.InstantiateView("DirectorySearchView");
        /// </summary>
        public  object ModelContainerRegion { get; set; }

        #endregion Properties
    }

    public class ImageIWAlertMessage 
    {
        /// <summary>
        /// Pack URI into this assembly's Images folder; Info resolves to
        /// ".../component/Images/Information.png".
        /// </summary>
        protected const string Path = "pack://application:,,,/Torravan.Desktop.Modules.Windows;component/Images/";
        public const string Info = Path + "Information.png";
    }

}
