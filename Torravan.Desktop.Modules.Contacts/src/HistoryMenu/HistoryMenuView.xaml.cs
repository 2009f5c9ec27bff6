/*
 * A menu item that opens the contact history by publishing two GenericViewEvent messages through
 * the event aggregator when it is clicked. The first, in the workplace toolbar context, activates
 * the MyContactHistory panel. The second, in the worksheet toolbar context, makes the
 * MyWorkplaceContainerView right panel visible and then activates it. The menu item never touches
 * those panels directly; the effect depends entirely on the subscribers that handle ContainerView
 * targets. Its sort position, 100 by default, is exposed through ISortableItem, and changes to it
 * are announced through PropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Windows.Event;
using System.ComponentModel;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.HistoryMenu
{
    /// <summary>
    /// Interaction logic for HistoryMenuView.xaml
    /// </summary>
    public partial class HistoryMenuView : MenuItem, IHistoryMenuView, INotifyPropertyChanged,ISortableItem
    {

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null handler to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 

        #region ISortableItem Members
        /// <summary>
        /// Starts at 100 until SetSortIndex replaces it.
        /// </summary>
        private int sortIndex = 100;
        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            // Raises the change under the literal name SortIndex, which must match the property
            // name for bindings to update.
            OnPropertyChanged("SortIndex");
        }

        #endregion


        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;

        public HistoryMenuView(IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            // The injected dependencies are stored before the XAML is loaded.
            InitializeComponent();
        }

        /// <summary>
        /// Publishes two separate events in a fixed order: the history panel is activated in the
        /// workplace context before the right panel is shown and activated in the worksheet
        /// context.
        /// </summary>
        private void MenuHistoryItem_Click(object sender, RoutedEventArgs e)
        {
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                                                     {
                                                                         Target = "ContainerView",
                                                                         Context = "ToolbarWorkplace",
                                                                         Action = new[]
                                                                                      {
                                                                                          new GenericAction()
                                                                                              {
                                                                                                  // The target panel is identified only by this string
                                                                                                  // parameter, so it must match the name the handling
                                                                                                  // subscriber looks for.
                                                                                                  Action = "ActivedThisPanel",
                                                                                                  Parameters = new object[]
                                                                                                                   {
                                                                                                                       "MyContactHistory"
                                                                                                                   }
                                                                                              }
                                                                                      }
                                                                     });

            // A single event carries two actions, which a subscriber walking the Action array
            // meets in order: show first, then activate.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                Target = "ContainerView",
                Context = "ToolbarWorksheet",
                Action = new[]
                                                                                      {
                                                                                          new GenericAction()
                                                                                              {
                                                                                                  // The parameter layout is a Visibility followed by a
                                                                                                  // panel name. InteractionContainerSideButtonView
                                                                                                  // reads its UserControlLoaded parameters in the same
                                                                                                  // shape, with index 0 as the Visibility and index 1
                                                                                                  // as the name.
                                                                                                  Action = "ShowHidePanelRight",
                                                                                                  Parameters = new object[]
                                                                                                                   {
                                                                                                                       Visibility.Visible,"MyWorkplaceContainerView"
                                                                                                                   }
                                                                                              },
                                                                                               new GenericAction()
                                                                                              {
                                                                                                  Action = "ActivedThisPanel",
                                                                                                  Parameters = new object[]
                                                                                                                   {
                                                                                                                       "MyWorkplaceContainerView"
                                                                                                                   }
                                                                                              }
                                                                                      }
            });
        }
    }
}
