/*
 * Builds a menu item that reads its localized header and registers the contact toolbar container
 * view with the gadget window controller under a fixed name when created. Each click then asks the
 * controller to show that view. Its sort index starts at 200, and SetSortIndex replaces the index
 * and raises a property change.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.Gadget
{
    /// <summary>
    /// Gadget (and system tray) menu entry that opens the contact directory in a gadget window,
    /// as GadgetMyHistoricNemuView does for the agent's history.
    /// </summary>
    public class GadgetContactMenuView : MenuItem, IGadgetContactMenuView, INotifyPropertyChanged, ISortableItem
    {
        private const string viewName = "GadgetContactDirectoryWindow";
        private readonly IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        /// <summary>
        /// Default position among sortable items until SetSortIndex replaces it.
        /// </summary>
        private int sortIndex = 200;

        public GadgetContactMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Contacts.ContactDirectoryView.HeaderContactDirectory", "Text", "Contact Directory", typeof(string)) as string;
            // The view is added once, at construction, so a click only shows the view already
            // added under viewName.
            gadgetMyWorkspaceWindowController.AddView(new ViewActivator() { ViewType = typeof(IMainToolbarContainerView), ActivateView = false }, viewName);
        }

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            // Raised even when the index did not change.
            OnPropertyChanged("SortIndex");
        }

        protected override void OnClick()
        {
            // The base click runs first, so Click handlers fire before the view is shown.
            base.OnClick();
            gadgetMyWorkspaceWindowController.ShowView(viewName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
