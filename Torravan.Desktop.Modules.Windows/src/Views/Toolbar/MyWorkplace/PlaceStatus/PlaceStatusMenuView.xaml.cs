/*
 * A toolbar menu item that opens the place-status panel of the workplace area. A click publishes
 * two GenericViewEvents to ContainerView. The first activates MyPlaceStatusView within the
 * ToolbarWorkplace context. The second, in the ToolbarWorksheet context, makes the right panel
 * visible and activates MyWorkplaceContainerView. The item also exposes a sort index that its
 * owner assigns, and it raises PropertyChanged when that index changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Windows.Event;
using Action = Torravan.Desktop.Modules.Windows.Event.GenericAction;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure;


namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// Interaction logic for PlaceStatusMenuView.xaml
    /// </summary>
    public partial class PlaceStatusMenuView : MenuItem, IPlaceStatusMenuView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The index stays 0 until SetSortIndex is called.
        /// </summary>
        private int sortIndex;

        public PlaceStatusMenuView(IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            InitializeComponent();

            // NaN is WPF's Auto size, so the item sizes itself to its content rather than to fixed
            // values.
            Width = Double.NaN;
            Height = Double.NaN;
        }       

        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // First, the place-status panel is selected inside the workplace container. Only then
            // is that container shown in the right-hand panel.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    Target = "ContainerView",
                    Context = "ToolbarWorkplace",
                    Action = new[]
                                 {
                                     new  Action
                                         {
                                             Action = "ActivedThisPanel",
                                             Parameters = new object[] {"MyPlaceStatusView"}
                                         }
                                 }
                });

            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    Target = "ContainerView",
                    Context = "ToolbarWorksheet",
                    Action = new[]
                                 {
                                     new  Action
                                         {
                                             // The two actions in this event are listed in order.
                                             // The right panel is made visible with the workplace
                                             // container first, and then that container is
                                             // activated.
                                             Action = "ShowHidePanelRight",
                                             Parameters = new object[] {Visibility.Visible, "MyWorkplaceContainerView"}
                                         },
                                     new  Action
                                         {
                                             Action = "ActivedThisPanel",
                                             Parameters = new object[] {"MyWorkplaceContainerView"}
                                         }
                                 }
                });
        }

        #region ISortableItem

        public int SortIndex
        {
            get { return sortIndex; }
        }

        /// <summary>
        /// There is no setter on SortIndex. This method is the only way to change it, and it
        /// notifies bindings by name.
        /// </summary>
        public void SetSortIndex(int iSortIndex)
        {
            this.sortIndex = iSortIndex;

            OnPropertyChanged("SortIndex");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local before the null check. A subscriber that detaches
            // between the check and the call then cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
