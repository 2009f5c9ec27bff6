/*
 * A menu entry whose click resolves the application core from the injected container and executes
 * its close-application command. SortIndex starts at 1600, and SetSortIndex replaces it and raises
 * PropertyChanged so bound ordering sees the new value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.LogOutMenuItem
{
    /// <summary>
    /// Interaction logic for LogOutMenuItem.xaml
    /// </summary>
    public partial class LogOutMenuItem : MenuItem, ILogOutMenuItem
    {
        private readonly IUnityContainer container;

        public LogOutMenuItem(
            IUnityContainer oContainer)
            : base()
        {
            container = oContainer;
            InitializeComponent();
        }

        /// <summary>
        /// Each click goes straight to the close command, with no confirmation in this class.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ProcessSwitchToMainMenu();
        }

        /// <summary>
        /// Logs the agent out through the application's close chain: the check, the interactions,
        /// the channels' log off, then the shutdown.
        /// </summary>
        private void ProcessSwitchToMainMenu()
        {
            // The core is resolved on every click rather than held in a field, and the command is
            // executed without a parameter.
            container.Resolve<IApplicationCore>().CloseApplicationCommand.Execute();
        }

        /// <summary>
        /// Default ordering value; it changes only through SetSortIndex.
        /// </summary>
        private int sortIndex = 1600;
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
