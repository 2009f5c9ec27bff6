using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer.ContactMenus
{
    /// <summary>
    /// The hamburger menu entry that opens the contact directory.
    /// </summary>
    public interface IContactMenu : IView, ISortableItem, ISetSortableIndex
    {
    }

    /// <summary>
    /// Shows the MainToolbarContainerView panel of the toolbar worksheet and activates it, as the
    /// interaction search entry does for its panel.
    /// </summary>
    public class ContactMenu : MenuItem, IContactMenu, INotifyPropertyChanged
    {
        private readonly IEventAggregator eventAggregator;
        private int sortIndex = 500;

        public ContactMenu(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Contacts.ContactDirectoryView.HeaderContactDirectory", "Text", "Contact Directory", typeof(string)) as string;
        }

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        protected override void OnClick()
        {
            base.OnClick();
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                Target = "ContainerView",
                Context = "ToolbarWorksheet",
                Action = new GenericAction[]
                {
                    new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { Visibility.Visible, "MainToolbarContainerView" } },
                    new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { "MainToolbarContainerView" } }
                }
            });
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
