/*
 * A menu entry whose DataContext is the application core, so bindings declared in its XAML resolve
 * against that object. SortIndex starts at 1100, and SetSortIndex replaces it and raises
 * PropertyChanged so bound ordering sees the new value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.CheckAndUpdateMenuItem
{
    /// <summary>
    /// Interaction logic for CheckAndUpdateMenuItem.xaml
    /// </summary>
    public partial class CheckAndUpdateMenuItem : MenuItem, ICheckAndUpdateMenuItem
    {
        private readonly IApplicationCore applicationViewModel;
        private readonly IUnityContainer container;

        public CheckAndUpdateMenuItem(
            IApplicationCore oApplicationViewModel,
            IUnityContainer oContainer)
            : base()
        {
            applicationViewModel = oApplicationViewModel;
            // Assigned before InitializeComponent, so the elements created from XAML inherit this
            // context from the start.
            DataContext = applicationViewModel;
            InitializeComponent();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ProcessSwitchToMainMenu();
        }

        private void ProcessSwitchToMainMenu()
        {
        }

        /// <summary>
        /// Default ordering value; PropertyChanged is raised only from SetSortIndex.
        /// </summary>
        private int sortIndex = 1100;
        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Local copy of the delegate so an unsubscribe between the null test and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
