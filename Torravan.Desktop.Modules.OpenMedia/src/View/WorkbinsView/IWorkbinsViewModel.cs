/*
 * Declares the model behind the workbins view, plus the field-name constants used with workbin
 * items. The model holds search options, paging values, the current workbin or interaction filter,
 * the listed interactions, a per-button enable map and bulk action state. INotifyPropertyChanged
 * lets the view bind to these, and Initialize and Release bound the model's lifetime.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Wpf.Commands;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Agent;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Enterprise.Commons.Collections;
using System.ComponentModel;
using System.Collections;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    public interface IWorkbinsViewModel : INotifyPropertyChanged
    {
        // Search
        bool MatchAnyCondition { get; set; }

        eTimePeriod PeriodTimeSearch { get; set; }

        /// <summary>
        /// This property is getter-only, so callers cannot replace the dictionary through this
        /// interface, though IDictionary still permits adding and removing entries unless the
        /// instance is read-only.
        /// </summary>
        IDictionary<string, string> CustomDataHeader { get; }


        string Header { get; set; }

        string HeaderId { get; set; }

        void Initialize();
        void Release();

        /// <summary>
        /// IndexPage, MaxRows, PageMaxSize and NbMaxPages are independent settable ints. Nothing
        /// here ties them together or bounds them, so any consistency between page index and page
        /// count rests on the implementation.
        /// </summary>
        int IndexPage { get; set; }

        int MaxRows { get; set; }

        int PageMaxSize { get; set; }

        // Max number of results page
        int NbMaxPages { get; set; }

        string SummaryFound { get; set; }
        string SnapshotInformation { get; set; }
        string ErrorMessage { get; set; }

        SelectorListStr ComboBoxMaxRows { get; set; }

        IInteractionsFilterExplorerObject CurrentInteractionsFilter { get; set; }

        string CurrentWorkbin { get; set; }
        string CurrentWorkbinParameter { get; set; }
        string CurrentWorkbinParameterDisplay { get; set; }

        IWorkbinObject CurrentWorkbinObject { get; set; }

        /// <summary>
        /// A plain Dictionary gives bindings no notice when its entries change. Its indexer throws
        /// KeyNotFoundException for a button name never added, while TryGetValue returns false
        /// instead.
        /// </summary>
        Dictionary<string, bool> IsPossibleListButton { get; set; }

        void RefreshIsPossibleListButton();

        /// <summary>
        /// There are two entry points for the custom columns: one takes a workbin object, the other
        /// takes no argument, so the caller picks the one matching the active source.
        /// </summary>
        void UpdateListCustomColumn(IWorkbinObject wo);

        void UpdateListCustomColumnForInteractionsFilter();

        ObservableCollection<IItemWorkbins> ListInteraction { get; set; }

        /// <summary>
        /// This is a separate property from ListInteraction. ObservableCollection raises
        /// CollectionChanged on add, remove and clear, but assigning a new instance through the
        /// setter raises nothing by itself.
        /// </summary>
        ObservableCollection<IItemWorkbins> InteractionsListForActionResults { get; set; }

        bool ActionResultsListShown { get; set; }

        bool NoActionInProgress { get; set; }

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
    }

    /// <summary>
    /// Holds compile-time string constants naming workbin item fields, so callers share one
    /// spelling instead of repeating literals. Being internal, they are visible only within this
    /// assembly.
    /// </summary>
    internal static class WorkbinsFieldProperty
    {
        public const String Parent = "Parent";
        public const String Warning = "Warning";
        public const String MessageType = "MessageType";
        public const String From = "From";
        public const String To = "To";
        public const String Subject = "Subject";
        public const String Received = "Received";
        public const String ContactId = "ContactId";
        public const String Delivered = "Delivered";
        public const String Queued = "Queued";
        public const String Submitted = "Submitted";

        public const String AbandonedAt = "AbandonedAt";
        public const String DeliveredAt = "DeliveredAt";

        public const String MovedToQueueAt = "MovedToQueueAt";
        public const String PlacedInQueueAt = "PlacedInQueueAt";
        public const String ReceivedAt = "ReceivedAt";
        public const String ScheduledAt = "ScheduledAt";
        public const String SubmittedAt = "SubmittedAt";
        public const String HeldAt = "HeldAt";
        public const String CompletedAt = "CompletedAt";
        public const String AssignedAt = "AssignedAt";

        public const String ExternalId = "ExternalId";
        public const String InteractionId = "InteractionId";
        public const String ParentId = "ParentId";
        public const String WorkbinAgentGroupId = "WorkbinAgentGroupId";
        public const String WorkbinAgentId = "WorkbinAgentId";
        public const String WorkbinPlaceGroupId = "WorkbinPlaceGroupId";
        public const String WorkbinPlaceId = "WorkbinPlaceId";
        public const String TenantId = "TenantId";
        public const String InteractionState = "InteractionState";
        /// <summary>
        /// The value is spelled InteractionSubtype with a lowercase t, unlike the identifier, so
        /// case-sensitive lookups must use the constant rather than retyping its name.
        /// </summary>
        public const String InteractionSubType = "InteractionSubtype";
        public const String InteractionType = "InteractionType";
        public const String MediaType = "MediaType";
        public const String Queue = "Queue";
        public const String SubmittedBy = "SubmittedBy";
        public const String SubmitSeq = "SubmitSeq";
        public const String Workbin = "Workbin";
        public const String AssignedTo = "AssignedTo";
        public const String PlaceInQueueSeq = "PlaceInQueueSeq";
        public const String Priority = "Priority";
        public const String ServiceObjective = "ServiceObjective";
        public const String IsLocked = "IsLocked";
        public const String IsOnline = "IsOnline";
    }


}
