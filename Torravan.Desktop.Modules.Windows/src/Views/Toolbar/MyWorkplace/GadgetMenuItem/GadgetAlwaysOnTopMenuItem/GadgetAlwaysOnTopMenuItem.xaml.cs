/*
 * A menu entry laid out by its XAML, whose code-behind holds an ordering value. SortIndex starts
 * at 300, and SetSortIndex replaces it and raises PropertyChanged with the property's name so
 * bindings re-read it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.GadgetAlwaysOnTopMenuItem
{
    /// <summary>
    /// Interaction logic for GadgetAlwaysOnTopMenuItem.xaml
    /// </summary>
    public partial class GadgetAlwaysOnTopMenuItem : MenuItem, IGadgetAlwaysOnTopMenuItem
    {
        private readonly IUnityContainer container;

        public GadgetAlwaysOnTopMenuItem(
            IUnityContainer oContainer)
            : base()
        {
            container = oContainer;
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
        /// Default ordering value; it changes only through SetSortIndex.
        /// </summary>
        private int sortIndex = 300;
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
            // Copied to a local before the null test so a handler removed in between cannot cause
            // a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
