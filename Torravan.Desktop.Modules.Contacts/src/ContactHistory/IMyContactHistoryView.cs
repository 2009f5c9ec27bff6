/*
 * Declares the contract of the contact history view: it binds to a view model, exposes the
 * interaction collection it shows, the search conditions and the paging and sort state, and
 * reports the start and outcome of actions run on the listed items.
 */
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Contacts.ContactInformation;



using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.IWContact;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using System;
using Torravan.Desktop.Infrastructure;
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public interface IMyContactHistoryView : IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        IContactHistoryViewModel Model { get; set; }

        ObservableCollection<IIWInteraction> ObservableCollectionContactDirectory { get; set; }
        TypeContactHistoryView TypeContactDirectory { get; set; }
        object ListConditionToSearch { get; set; }
        object MyDataContext { get; set; }

        int TotalContactFound { get; set; }
        int MaxRows { get; set; }
        int IndexPage { get; set; }
        int NbPage { get; set; }
        string ColumnSorted { get; set; }
        bool SortDirectionAscending { get; set; }
        bool MatchAllCondition { get; set; }
        bool MatchAnyCondition { get; set; }

        void Init();

        void StartSimpleSearchEventHandler(object oSearch);

        IInteractionItemViewModel SelectedItem { get; set; }
        
        void ActionStarted();
        /// <summary>
        /// Reports an action's outcome by its name, the number of contexts it ran on and how many
        /// of them failed; autoRefresh is handed to the implementation.
        /// </summary>
        void ActionCompleted(String actionName, int nbContexts, int nbFailure, bool autoRefresh);
        void HideActionResults();

    }
}
