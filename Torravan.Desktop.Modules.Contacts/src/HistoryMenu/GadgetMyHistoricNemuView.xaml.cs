/*
 * A menu item that registers a contact-history view with the gadget workspace window controller
 * when it is constructed, and asks that controller to show the view when it is clicked. At
 * registration it passes a start callback that replaces the incoming context with a new
 * dictionary: the old entries plus a contact mode and an owner-scope flag. Its sort position is
 * exposed through ISortableItem, and changes to it are announced through PropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using System.ComponentModel;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Contacts.ContactHistory;

namespace Torravan.Desktop.Modules.Contacts.HistoryMenu
{
    
    /// <summary>
    /// Interaction logic for GadgetMyHistoricNemuView.xaml
    /// </summary>
    public partial class GadgetMyHistoricNemuView : MenuItem, IGadgetMyHistoricNemuView, INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Key shared by AddView in the constructor and ShowView in the click handler; both must
        /// use the same string, or the click will not find the registered view.
        /// </summary>
        private const string viewName = "GadgetMyHistoryWindow";
        private readonly IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;

        #region ISortableItem Members

        /// <summary>
        /// Starts at 300 until SetSortIndex replaces it.
        /// </summary>
        private int sortIndex = 300;
        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            // Notifies listeners so that anything bound to SortIndex can re-sort after the change.
            OnPropertyChanged("SortIndex");
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;


        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 

        public GadgetMyHistoricNemuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            InitializeComponent();
            // AddView runs after InitializeComponent, with ActivateView set to false. StartEvent
            // swaps the ref context for a fresh dictionary built from the existing entries, then
            // adds ContactMode and IsContactOwnerIdScope.
            gadgetMyWorkspaceWindowController.AddView(new ViewActivator() { ViewType = typeof(IMyContactHistoryView),  ActivateView = false, StartEvent = delegate(ref object context) {context = new System.Collections.Generic.Dictionary<string,object>(context as System.Collections.Generic.IDictionary<string,object>){{"ContactMode", "ContactGadgetMyHistory"},{"IsContactOwnerIdScope", true}};}},viewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            gadgetMyWorkspaceWindowController.ShowView(viewName);
        }
    }
}
