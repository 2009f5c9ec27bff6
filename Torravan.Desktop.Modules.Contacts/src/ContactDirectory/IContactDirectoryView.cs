/*
 * Contract for the contact directory view, which is also an ISubRoom and IMin and raises
 * PropertyChanged. It holds its view model and the bound result collection. It keeps paging state
 * (total found, rows per page, current page, page count), sort column and direction, and the
 * match-all or match-any choice. It also offers accessors for the WPF list controls and a
 * search-box focus helper.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public interface IContactDirectoryView : IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        IContactDirectoryViewModel Model { get; set; }
        ObservableCollection<IIWContact> ObservableCollectionContactDirectory { get; set; }
        TypeContactView TypeContactDirectory { get; set; }
        object ListConditionToSearch { get; set; }
        object MyDataContext { get; set; }
        int TotalContactFound { get; set; }
        int MaxRows { get; set; }
        int IndexPage { get; set; }
        int NbPage { get; set; }
        string ColumnSorted { get; set; }
        bool SortDirectionAscending { get; set; }
        /// <summary>
        /// MatchAllCondition and MatchAnyCondition are two independent bools, and nothing in this
        /// contract ties one to the other.
        /// </summary>
        bool MatchAllCondition { get; set; }
        bool MatchAnyCondition { get; set; }

        // init Component.
        void Init();

        // Management Mode Contact directory (Basic List, Basic List and basic Search,  advanced ).
        ListView GetListViewContact();
        /// <summary>
        /// Returns a ListView, like GetListViewContact, since WPF shows a grid as a GridView hosted
        /// in a ListView.
        /// </summary>
        ListView GetGridViewContact();
        IGraphicContact GetGraphicContactToRow(string Id);
        ModeListView ModeListView { get; set; }

        // Set focus .
        void SetFocusInSearchBox();

        // Gestion contact directory page by page.
        void ShowItemSelected();
        bool IsContinueAction();

        //Force Primary Media
        void GetPrimaryMedia(IGraphicContact graphicContact);

    }
}
