/*
 * A WPF menu item that opens the interaction search panel: a click publishes one GenericViewEvent
 * through the injected event aggregator. It also exposes a sort index that other code can change
 * and observe through PropertyChanged. Create and Destroy do nothing.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Events;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.InteractionSearch
{
    /// <summary>
    /// Interaction logic for HamburgerMenuItem.xaml
    /// </summary>
    public partial class HamburgerMenuItem : MenuItem, IHamburgerMenuItem, IView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        private readonly IEventAggregator eventAggregator;
     
        public HamburgerMenuItem(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            InitializeComponent();

        }

        public object Context
        {
            get;
            set;
        }

        public void Create()
        {

        }

        public void Destroy()
        {

        }

        #region interface ISortableItem

        /// <summary>
        /// SortIndex reports the default position 500 until SetSortIndex replaces it.
        /// </summary>
        int sortIndex = 500;
        public int SortIndex
        {
            get { return sortIndex;}
        }
        #endregion

        #region interface ISetSortableIndex

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            // SortIndex has no setter of its own, so this is its only change notification.
            OnPropertyChanged("SortIndex");
        }

        #endregion

 
        #region Property Changed Event Handler

        /// <summary>
        /// The <see cref="INotifyPropertyChanged.PropertyChanged"/> event raised when a PropertyChanged
        /// is raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A utility method to raise the <see cref="PropertyChanged"/> event for the specified property.
        /// </summary>
        /// <param name="name">The property name  for which to raise the value change.</param>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

     
  
        private void InteractionSeach_Click(object sender, RoutedEventArgs e)
        {

            // Publishes a single event aimed at ContainerView in context ToolbarWorksheet, with
            // two actions in this order. First, ShowHidePanelRight with Visible and the panel name
            // MyInteractionSearch; then ActivedThisPanel with that panel name plus Owner and
            // Group. InteractionSearchView.ActionEventHandler accepts this context and target.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(
         new Torravan.Desktop.Modules.Windows.Event.GenericEvent()
         {
             Target = "ContainerView",
             Context = "ToolbarWorksheet",
             Action = new GenericAction[] 
             { 
                     new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] {Visibility.Visible, "MyInteractionSearch"} },
                     new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] {"MyInteractionSearch", "Owner", "Group"} },

                  
             }
         }
                    );
        }
    }
}
