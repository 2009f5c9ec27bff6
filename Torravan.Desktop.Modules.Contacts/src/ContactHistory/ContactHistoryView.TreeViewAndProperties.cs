/*
 * Fills interaction view models with display values taken from their attribute dictionaries, keeps
 * the tree and grid views in step with the interaction collections, and exposes the control's
 * dependency properties for layout, paging, sorting, search and the second panel. The collection
 * change handlers first move to the UI dispatcher. They then pass each added interaction to
 * ObjectInteractionCreated, and a Reset clears the grid table and the tab lookups. Most property
 * wrappers write their dependency property and then raise PropertyChanged. Several also push the
 * value into Model, a child control or a derived property such as NbPageDetail. The IndexPage and
 * VisibilityPanel2 setters use named controls without null checks, so they need those controls to
 * exist.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using log4net;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.WPFCommon.Controls;
using Exception = System.Exception;
using ListView = System.Windows.Controls.ListView;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using Torravan.Enterprise.Protocols;
using GridView = System.Windows.Controls.GridView;
using Style = System.Windows.Style;
using Tomers.WPF.Localization;
using Microsoft.Practices.Unity;
using Binding = System.Windows.Data.Binding;
using Brushes = System.Windows.Media.Brushes;


namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView, IView, ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
    {
        #region Tree / View

        /// <summary>
        /// Sets the display information of the interaction item.
        /// </summary>
        /// <param name="iInteractionItem">The i interaction item.</param>
        private void AddTreeViewInformation(IInteractionItemViewModel iInteractionItem)
        {
            // Inx_Id is copied from the underlying interaction first, because every
            // missing-attribute log line below reports it.
            iInteractionItem.Inx_Id = iInteractionItem.TheBaseInteraction.Id;

            // These two locals stay empty when the ContactId or SubtypeId attribute is absent. The
            // Inbound branch and the subtype override test them with IsNullOrEmpty, so an absent
            // key and an empty value behave the same.
            string _Contact_Id = "";
            string intSubType = "";
            // Each attribute is checked with ContainsKey before indexing. A missing key then only
            // writes a debug log and leaves the item's existing value untouched, instead of
            // throwing or overwriting it.
            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("ThreadId"))
            {
                iInteractionItem.ThreadId = iInteractionItem.BaseInteractionAttributes["ThreadId"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "ThreadId", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("Subject"))
            {
                iInteractionItem.Subject = iInteractionItem.BaseInteractionAttributes["Subject"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "Subject", iInteractionItem.Inx_Id);
            }
            // Subject is forced to an empty string when neither the attribute nor an earlier value
            // supplied one, so later readers of Subject never see null.
            if (iInteractionItem.Subject == null)
                iInteractionItem.Subject = "";

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("StartDate"))
            {
                iInteractionItem.Inx_date = iInteractionItem.BaseInteractionAttributes["StartDate"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "StartDate", iInteractionItem.Inx_Id);
            }

            //note: sort to date
            DateTime sortDate;
            // SortDate is set only when StartDate parses with DateTime.TryParse under the current
            // culture. An absent or unparsable date leaves SortDate at whatever value it already
            // had, while Inx_date keeps the raw text.
            if (!string.IsNullOrEmpty(iInteractionItem.Inx_date) && DateTime.TryParse(iInteractionItem.Inx_date, out sortDate))
            {
                iInteractionItem.SortDate = sortDate;
            }


            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("Status"))
            {
                iInteractionItem.Inx_status = iInteractionItem.BaseInteractionAttributes["Status"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "Status", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("MediaTypeId"))
            {
                iInteractionItem.MediaType = iInteractionItem.BaseInteractionAttributes["MediaTypeId"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "MediaTypeId", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("TypeId"))
            {
                iInteractionItem.BoundType = iInteractionItem.BaseInteractionAttributes["TypeId"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "TypeId", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("OwnerId"))
            {
                // OwnerId receives the agent display name resolved from the attribute value, not
                // the raw value. The non-inbound branch and the subtype test below both read this
                // resolved name.
                iInteractionItem.OwnerId = AgentDisplayNameManager.GetAgentDisplayNameFromDbid(iInteractionItem.BaseInteractionAttributes["OwnerId"]);
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "OwnerId", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("ContactId"))
            {
                _Contact_Id = iInteractionItem.BaseInteractionAttributes["ContactId"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "ContactId", iInteractionItem.Inx_Id);
            }

            if (iInteractionItem.BaseInteractionAttributes.ContainsKey("SubtypeId"))
            {
                intSubType = iInteractionItem.BaseInteractionAttributes["SubtypeId"];
            }
            else
            {
                log.DebugFormat("No interactionAttribute {0} for interaction {1}", "SubtypeId", iInteractionItem.Inx_Id);
            }

            // Contact_Id is assigned even when no ContactId attribute exists, in which case the
            // item ends with an empty string.
            iInteractionItem.Contact_Id = _Contact_Id;

            // The raw Status is replaced by the result of TypeStatusToDisplay, which receives the
            // numeric media code from GetStringMediaToStringId. For example, MediaType chat passes
            // code 2 together with the raw status. With no MediaType the raw status is kept.
            if (iInteractionItem.MediaType != null)
            {
                iInteractionItem.Inx_status = TypeStatusToDisplay(GetStringMediaToStringId(iInteractionItem.MediaType), iInteractionItem.Inx_status);
            }

            // BoundType is matched to Inbound without regard to case. Any other value, including
            // null when TypeId is absent, takes the agent branch and shows the owner's display
            // name.
            if (string.Compare(iInteractionItem.BoundType, "Inbound", true) == 0)
            {
                var _InxFirstName = "";
                var _InxLastName = "";
                var _InxFrom = "";
                var _InxEmail = "";
                var _InxPhone = "";
                
                // Contact fields come only from Model.DisplayedContactOfInteraction. Field names
                // are matched case-insensitively, and when a name occurs more than once the last
                // PrimaryValue wins.
                if (Model.DisplayedContactOfInteraction != null)
                {
                    foreach (IDataContact dataContactLoop in Model.DisplayedContactOfInteraction.ListDataContact)
                    {
                        if (string.Compare(dataContactLoop.Name, "LastName", true) == 0)
                        {
                            _InxLastName = dataContactLoop.PrimaryValue;
                        }
                        if (string.Compare(dataContactLoop.Name, "FirstName", true) == 0)
                        {
                            _InxFirstName = dataContactLoop.PrimaryValue;
                        }
                        if (string.Compare(dataContactLoop.Name, "EmailAddress", true) == 0)
                        {
                            _InxEmail = dataContactLoop.PrimaryValue;
                        }
                        if (string.Compare(dataContactLoop.Name, "PhoneNumber", true) == 0)
                        {
                            _InxPhone = dataContactLoop.PrimaryValue;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(_Contact_Id) && !DisplayedContacts.ContainsKey(_Contact_Id))
                {
                    // When no contact is displayed, the interaction's contact id is recorded once
                    // in DisplayedContacts with an empty value; the ContainsKey test keeps Add
                    // from throwing on a duplicate key. The name fields then stay empty, so the
                    // fallbacks below decide the From text.
                    DisplayedContacts.Add(_Contact_Id, "");
                }

                // The name is built first: FirstName Ann and LastName Lee give Ann Lee, FirstName
                // alone gives Ann, and LastName alone gives Lee.
                if (string.IsNullOrEmpty(_InxFrom))
                {
                    if (!string.IsNullOrEmpty(_InxFirstName))
                    {
                        _InxFrom = _InxFirstName;
                        if (!string.IsNullOrEmpty(_InxLastName))
                        {
                            _InxFrom = _InxFrom + " " + _InxLastName;
                        }
                    }
                    else if (!string.IsNullOrEmpty(_InxLastName))
                    {
                        _InxFrom = _InxLastName;
                    }
                }
                // Without a name, the phone is used for voice, sms and mms, and the email address
                // for email. MediaType is compared case-sensitively here, so Voice or Email skip
                // these fallbacks and end at the translated Unknown text.
                if (string.IsNullOrEmpty(_InxFrom))
                {
                    if (iInteractionItem.MediaType == "voice" || iInteractionItem.MediaType == "sms" || iInteractionItem.MediaType == "mms")
                    {
                        if (!string.IsNullOrEmpty(_InxPhone))
                        {
                            _InxFrom = _InxPhone;
                        }
                    }
                    if (iInteractionItem.MediaType == "email" && !string.IsNullOrEmpty(_InxEmail))
                    {
                        _InxFrom = _InxEmail;
                    }
                    if (string.IsNullOrEmpty(_InxFrom))
                    {
                        _InxFrom = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.From.Unknown", "Text");
                    }
                }
                // InxFromType records which source produced Inx_from: Contact here, Agent for the
                // owner branch, and Other when the subtype override below replaces it.
                iInteractionItem.Inx_from = _InxFrom;
                iInteractionItem.InxFromType = InxFromType.Contact;
            }
            else
            {
                // For non-inbound items the sender is the agent display name resolved earlier from
                // OwnerId, with the translated Unknown text when that name is empty.
                string _InxOwner = iInteractionItem.OwnerId;
                if (string.IsNullOrEmpty(_InxOwner))
                {
                    _InxOwner = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.From.Unknown", "Text");
                }

                iInteractionItem.Inx_from = _InxOwner;
                iInteractionItem.InxFromType = InxFromType.Agent;
            }

            // The subtype override runs after both branches, and only when no owner display name
            // was found and a SubtypeId exists. It can replace an inbound contact name as well as
            // the Unknown text.
            if (string.IsNullOrEmpty(iInteractionItem.OwnerId) && !string.IsNullOrEmpty(intSubType))
            {
                
                // Only the five listed subtypes are looked up, with keys such as
                // Contacts.ContactHistoryView.Subtype.OutboundAutoResponse. Other subtypes leave
                // Inx_from unchanged, and an empty translation also keeps the earlier value and
                // type.
                switch (intSubType)
                {
                    case "OutboundAcknowledgement":
                    case "OutboundRedirect":
                    case "OutboundAutoResponse":
                    case "OutboundNotification":
                    case "InboundCollaborationReply":
                        var from = LanguageDictionary.Current.TranslateFormat(string.Format("Contacts.ContactHistoryView.Subtype.{0}", intSubType), "Text");
                        if (!string.IsNullOrEmpty(from))
                        {

                            iInteractionItem.Inx_from = from;
                            iInteractionItem.InxFromType = InxFromType.Other;
                        }
                        break;
                }

            }
        }
        /// <summary>
        /// Forces a GridView column to recompute its auto width. An auto column is first pinned to
        /// its current ActualWidth, so the following reset to NaN is a real change and WPF measures
        /// the column again. A column with an explicit width skips the pin and simply becomes
        /// auto-sized.
        /// </summary>
        private void ResizeGridViewColumn(GridViewColumn column)
        {
            // If the column has NaN width,
            // convert the width setting from auto to explicit
            if (Double.IsNaN(column.Width))
            {
                column.Width = column.ActualWidth;
            }

            // Then set the width to NaN (auto) again
            column.Width = Double.NaN;
        }
        /// <summary>
        /// Handles changes of the tree view's interaction collection. Items here must be
        /// IInteractionItemViewModel, since the foreach casts each one to that type.
        /// </summary>
        private void ObservableCollectionContactDirectoryTree_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Calls from another thread are re-posted to the application dispatcher at Send
            // priority with the same sender and arguments, so the body below runs on the UI
            // thread. The posted call returns at once and the work happens later.
            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {

                // need to dispatch over window to the UI thread 
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                                            new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectoryTree_CollectionChanged),
                                                            sender, new object[] { e });
            }
            else
            {
                // Only Add actions are handled, and only while tree mode is active, so removes,
                // resets and adds made in grid mode are ignored here. Null items are skipped, and
                // each other item goes to ObjectInteractionCreated with its Inx_Id and underlying
                // interaction.
                if (e.Action == NotifyCollectionChangedAction.Add && ModeTreeView == ModeListView.TreeView)
                {
                    var itemsLoaded = e.NewItems;
                    if (itemsLoaded != null && itemsLoaded.Count > 0)
                    {
                        foreach (IInteractionItemViewModel newMMail in itemsLoaded)
                        {
                            if (newMMail != null)
                            {
                                ObjectInteractionCreated(newMMail.Inx_Id, newMMail.TheBaseInteraction);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles changes of the IIWInteraction collection that feeds the grid table tbl. Items
        /// here are raw interactions, cast to IIWInteraction by the foreach.
        /// </summary>
        private void ObservableCollectionContactDirectory_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {

                // need to dispatch over window to the UI thread 
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                                            new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectory_CollectionChanged),
                                                            sender, new object[] { e });
            }
            else
            {
                // A Reset, as raised by ObservableCollection.Clear, empties the grid rows, the
                // HasTab and HasTabInteractionIdToType lookups and _ListViewContactGraphic
                // together, so none of them keeps entries for interactions that are gone.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    Trace.WriteLine(string.Format("Clear List/Grid View"));
                    // clear all
                    tbl.Rows.Clear();
                    HasTab.Clear();
                    HasTabInteractionIdToType.Clear();
                    _ListViewContactGraphic.Clear();
                }

                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    var itemsLoaded = e.NewItems;

                    foreach (IIWInteraction newMMail in itemsLoaded)
                    {
                        if (newMMail != null)
                        {
                            ObjectInteractionCreated(newMMail.Id, newMMail);
                        }
                    }
                    // After the batch of additions, the grid's DataContext is set again to the
                    // table's DefaultView.
                    GridViewContact.DataContext = tbl.DefaultView;

                    Trace.WriteLine(string.Format("Found {0} element(s) in GridView in ContactHistory", _ListViewContactGraphic.Count.ToString()));
                    if (ModeTreeView == ModeListView.TreeView)
                    {
                        if (itemsLoaded != null && itemsLoaded.Count > 0)
                        {
                            foreach (IIWInteraction newMMail in itemsLoaded)
                            {
                                if (newMMail != null)
                                {
                                    ObjectInteractionCreated(newMMail.Id, newMMail);
                                }
                            }
                        }
                        Trace.WriteLine(string.Format("Found {0} element(s) in ListView in ContactHistory", _ListViewContactGraphic.Count.ToString()));
                    }
                }
            }
        }
        /// <summary>
        /// Maps a media type name to the numeric string code passed to TypeStatusToDisplay. Null or
        /// empty gives 0, the same as email. The match is case-sensitive, and any unlisted name,
        /// such as sms or Email, falls to 7 like interaction.
        /// </summary>
        private string GetStringMediaToStringId(string media)
        {
            if (string.IsNullOrEmpty(media) == true) return "0";
            string _enumReturn = "";
            switch (media)
            {
                case "email": _enumReturn = "0"; break;
                case "emailOut": _enumReturn = "1"; break;
                case "chat": _enumReturn = "2"; break;
                case "voice": _enumReturn = "3"; break;
                case "callback": _enumReturn = "5"; break;
                case "coBrowse": _enumReturn = "6"; break;
                case "interaction": _enumReturn = "7"; break;
                default: _enumReturn = "7"; break;
            }
            return _enumReturn;
        }

        /// <summary>
        /// Sets the visibility of role-dependent actions from ContactsOptions task flags. The
        /// mark-done action follows canMarkDoneVoiceInteraction, and the More Action split button
        /// shows when either mark-done or merge-to-contact is allowed.
        /// </summary>
        private void InitRole()
        {
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction"] == true)
            {
                CanMarkDoneVoiceInteraction = Visibility.Visible;
            }
            else
            {
                CanMarkDoneVoiceInteraction = Visibility.Collapsed;
            }

            //Method: Enable/Visible Action Button or Menu
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction"] == true
                || ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeInteractionToContact"] == true)
            {
                CanShowSplitButtonMoreAction = Visibility.Visible;
            }
            else
            {
                CanShowSplitButtonMoreAction = Visibility.Collapsed;
            }

            //Method: Enable/Visible show/hide Panel 2
            if (tabControlContactHistoryMultiViews.Items.Count != 0)
            {
                // The show/hide panel 2 button is shown only when the multi-view tab control
                // already has items. If InitRole runs before any tab exists, the button stays
                // collapsed until InitRole runs again.
                CanShowSplitButtonShowHidePanel2 = Visibility.Visible;
            }
            else
            {
                CanShowSplitButtonShowHidePanel2 = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Switches the search condition area between a fixed and an auto width. Take a threshold
        /// of ConvertSizes(MinWrapPanelWidth) of 400: a new width of 350 shows the horizontal
        /// scrollbar, pins the wrap panel at 400 and shows Space. A width of 500 disables the
        /// scrollbar and returns the panel to auto (NaN) width.
        /// </summary>
        private void ListViewConditionToSearch_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var newSize = e.NewSize;
            if (newSize.Width <= ConvertSizes(MinWrapPanelWidth))
            {
                VisibilityWidthScroll = ScrollBarVisibility.Visible;
                WrapPanelWidth = ConvertSizes(MinWrapPanelWidth);
                Space = Visibility.Visible;
            }
            else if (e.NewSize.Width >= ConvertSizes(MinWrapPanelWidth))
            {
                VisibilityWidthScroll = ScrollBarVisibility.Disabled;
                WrapPanelWidth = Double.NaN;
                Space = Visibility.Collapsed;
            }
            else
            {
                VisibilityWidthScroll = ScrollBarVisibility.Disabled;
                WrapPanelWidth = Double.NaN;
                Space = Visibility.Collapsed;
            }
            // Both max heights are recomputed on every size change, after the wrap panel width and
            // spacer visibility have been set.
            AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
            ListMaxHeight = calculatedListMaxHeight();
        }

        #endregion

        #region Dependency

        /// <summary>
        /// Each wrapper below writes its dependency property and then raises PropertyChanged. WPF
        /// bindings and styles set dependency properties without calling these CLR setters. Any
        /// extra work a setter does therefore runs only when the property is assigned from code.
        /// </summary>
        public double WrapPanelWidth
        {
            get { return (Double)GetValue(WrapPanelWidthProperty); }
            set
            {
                SetValue(WrapPanelWidthProperty, value);
                OnPropertyChanged("WrapPanelWidth");
            }
        }

        /// <summary>
        /// AdvancedSearchMaxHeight
        /// </summary>
        public double AdvancedSearchMaxHeight
        {
            get { return (Double)GetValue(AdvancedSearchMaxHeightProperty); }
            set
            {
                SetValue(AdvancedSearchMaxHeightProperty, value);
                OnPropertyChanged("AdvancedSearchMaxHeight");
            }
        }

        /// <summary>
        /// ListMaxHeight
        /// </summary>
        public double ListMaxHeight
        {
            get { return (Double)GetValue(ListMaxHeightProperty); }
            set
            {
                SetValue(ListMaxHeightProperty, value);
                OnPropertyChanged("ListMaxHeight");
            }
        }

        public string helpScope
        {
            get { return (string)GetValue(helpScopeProperty); }
            set
            {
                SetValue(helpScopeProperty, value);
                OnPropertyChanged("helpScope");
            }
        }

        /// <summary>
        /// WidthScroll
        /// </summary>
        public ScrollBarVisibility VisibilityWidthScroll
        {
            get { return (ScrollBarVisibility)GetValue(VisibilityWidthScrollProperty); }
            set
            {
                SetValue(VisibilityWidthScrollProperty, value);
                OnPropertyChanged("VisibilityWidthScroll");
            }
        }

        /// <summary>
        /// Space
        /// </summary>
        public Visibility Space
        {
            get { return (Visibility)GetValue(SpaceProperty); }
            set
            {
                SetValue(SpaceProperty, value);
                OnPropertyChanged("Space");
            }
        }

        public double MinTopPanel
        {
            get { return (double)GetValue(MinTopPanelProperty); }
            set
            {
                SetValue(MinTopPanelProperty, value);
                OnPropertyChanged("MinTopPanel");
            }
        }

        public double MinBottomPanel
        {
            get { return (double)GetValue(MinBottomPanelProperty); }
            set
            {
                SetValue(MinBottomPanelProperty, value);
                OnPropertyChanged("MinBottomPanel");
            }
        }

        /// <summary>
        /// UCSConnectionOn
        /// </summary>
        public bool UCSConnectionOn
        {
            get { return (bool)GetValue(UCSConnectionOnProperty); }
            set
            {
                SetValue(UCSConnectionOnProperty, value);
                // Any assignment, true or false, sets UCSInitialized; only the connection flag
                // itself carries the value.
                UCSInitialized = true;
                OnPropertyChanged("UCSConnectionOn");
            }
        }

        public Visibility CanShowSplitButtonMoreAction
        {
            get { return (Visibility)GetValue(CanShowSplitButtonMoreActionProperty); }
            set
            {
                SetValue(CanShowSplitButtonMoreActionProperty, value);
                OnPropertyChanged("CanShowSplitButtonMoreAction");
            }
        }

        /// <summary>
        /// CanMarkDoneVoiceInteraction
        /// </summary>
        public Visibility CanMarkDoneVoiceInteraction
        {
            get { return (Visibility)GetValue(CanMarkDoneVoiceInteractionProperty); }
            set
            {
                SetValue(CanMarkDoneVoiceInteractionProperty, value);
                OnPropertyChanged("CanMarkDoneVoiceInteraction");
            }
        }

        /// <summary>
        /// CanShowSplitButtonShowHidePanel2
        /// </summary>
        public Visibility CanShowSplitButtonShowHidePanel2
        {
            get { return (Visibility)GetValue(CanShowSplitButtonShowHidePanel2Property); }
            set
            {
                SetValue(CanShowSplitButtonShowHidePanel2Property, value);
                OnPropertyChanged("CanShowSplitButtonShowHidePanel2");
            }
        }

        /// <summary>
        /// ModeAdvancedSearchActived
        /// </summary>
        public bool ModeAdvancedSearchActived
        {
            get { return (bool)GetValue(ModeAdvancedSearchActivedProperty); }
            set
            {
                SetValue(ModeAdvancedSearchActivedProperty, value);
                OnPropertyChanged("ModeAdvancedSearchActived");
            }
        }

        /// <summary>
        /// InteractionIdToType
        /// </summary>
        public Hashtable InteractionIdToType
        {
            get { return (Hashtable)GetValue(InteractionIdToTypeProperty); }
            set
            {
                // The Hashtable is stored as the property value. Changing its contents in place
                // raises no PropertyChanged; only replacing the table does.
                SetValue(InteractionIdToTypeProperty, value);
                OnPropertyChanged("InteractionIdToType");
            }
        }

        public string LabelEmtpyForId
        {
            get { return (string)GetValue(LabelEmtpyForIdProperty); }
            set
            {
                SetValue(LabelEmtpyForIdProperty, value);
                OnPropertyChanged("LabelEmtpyForId");
            }
        }

        public eTimePeriod PeriodTimeSearch
        {
            get { return (eTimePeriod)GetValue(PeriodTimeSearchProperty); }
            set
            {
                SetValue(PeriodTimeSearchProperty, value);
                // Model.PeriodTimeSearch is kept equal to the control's value.
                // PropertyNamePeriodTimeSearch is re-announced as well, so bound captions read it
                // again.
                Model.PeriodTimeSearch = value;
                OnPropertyChanged("PeriodTimeSearch");
                OnPropertyChanged("PropertyNamePeriodTimeSearch");
            }
        }

        public string PropertyNamePeriodTimeSearch
        {
            get
            {
                // Builds the slider caption: the translated Name entry for
                // SliderPeriodTextTimeChoice is the format string, with an empty-string fallback.
                // The converter's output for the same key fills {0}, and an empty translation
                // gives an empty caption.
                return string.Format(
                        (string)LanguageDictionary.Current.Translate(
                            "Contacts.ContactHistoryView.SliderPeriodTextTimeChoice",
                            "Name",
                            string.Empty, typeof(string)),
                            new LanguageDictionaryConverter().Convert("Contacts.ContactHistoryView.SliderPeriodTextTimeChoice", null, null, null)
                        );
            }
        }

        public IContactAttributeField[] ValidHistoryDisplayedColumns
        {
            get { return (IContactAttributeField[])this.GetValue(ValidHistoryDisplayedColumnsProperty); }
            set
            {
                this.SetValue(ValidHistoryDisplayedColumnsProperty, value);
                this.OnPropertyChanged("ValidHistoryDisplayedColumns");
            }
        }

        public object ListViewDataContext
        {
            get { return this.GetValue(ListViewDataContextProperty); }
            set
            {
                this.SetValue(ListViewDataContextProperty, value);
                // The value is also pushed straight into interactionsTreeView.DataContext; this
                // setter raises no PropertyChanged.
                interactionsTreeView.DataContext = value;
            }
        }

        public TypeContactHistoryView TypeContactDirectory
        {
            get { return (TypeContactHistoryView)this.GetValue(TypeContactDirectoryProperty); }
            set
            {
                this.SetValue(TypeContactDirectoryProperty, value);
                this.OnPropertyChanged("TypeContactDirectory");
            }
        }

        public ModeListView ModeTreeView
        {
            get { return (ModeListView)GetValue(ModeTreeViewProperty); }
            set
            {
                this.SetValue(ModeTreeViewProperty, value);
                // Visibility is swapped only when both the tree and the grid controls exist;
                // before that, setting the mode just stores the value. After either switch
                // SelectedFirstElementIfOnceElementExisting is called, and the collection handlers
                // read this mode to decide what to process.
                if (interactionsTreeView != null && GridViewContact != null)
                {
                    if (value == ModeListView.TreeView)
                    {
                        GridViewContact.Visibility = Visibility.Collapsed;
                        interactionsTreeView.Visibility = Visibility.Visible;
                        SelectedFirstElementIfOnceElementExisting();
                    }
                    else
                    {
                        GridViewContact.Visibility = Visibility.Visible;
                        interactionsTreeView.Visibility = Visibility.Collapsed;
                        SelectedFirstElementIfOnceElementExisting();
                    }
                }

                OnPropertyChanged("ModeTreeView");
            }
        }
        public ObservableCollection<IIWInteraction> ObservableCollectionContactDirectory
        {
            // Backed by a plain field, not a dependency property. MyDataContext writes the same
            // field without raising this property's change notification.
            get { return observableCollectionContactDirectory; }
            set
            {
                observableCollectionContactDirectory = value;
                OnPropertyChanged("ObservableCollectionContactDirectory");
            }
        }

        /// <summary>
        /// ListConditionGroupToSearch
        /// </summary>
        public ObservableCollection<IAdvancedSearchContactGroup> ListConditionGroupToSearch
        {
            get { return (ObservableCollection<IAdvancedSearchContactGroup>)GetValue(ListConditionGroupToSearchProperty); }
            set
            {
                SetValue(ListConditionGroupToSearchProperty, value);
                OnPropertyChanged("ListConditionGroupToSearch");
            }
        }

        /// <summary>
        /// ListConditionToSearch
        /// </summary>
        public object ListConditionToSearch
        {
            get { return this.GetValue(ListConditionToSearchProperty); }
            set
            {
                this.SetValue(ListConditionToSearchProperty, value);
                ListViewConditionToSearch.DataContext = value;
                OnPropertyChanged("ListConditionToSearch");
            }
        }

        /// <summary>
        /// The my data context.
        /// </summary>
        public object MyDataContext
        {
            get { return GetValue(DataContextProperty); }
            set
            {
                this.SetValue(DataContextProperty, value);

                // The DataContext value is also kept as the interaction collection when it is an
                // ObservableCollection<IIWInteraction>. Any other value, or null, leaves the field
                // null.
                observableCollectionContactDirectory = value as ObservableCollection<IIWInteraction>;
            }
        }

        /// <summary>
        /// ComboBoxMaxRows
        /// </summary>
        public SelectorListStr ComboBoxMaxRows
        {
            get { return (SelectorListStr)GetValue(ComboBoxMaxRowsProperty); }
            set
            {
                SetValue(ComboBoxMaxRowsProperty, value);
                OnPropertyChanged("ComboBoxMaxRows");
            }
        }

        /// <summary>
        /// contains the number of contacts found by last search. 
        /// </summary>
        public int TotalContactFound
        {
            get { return (int)GetValue(TotalContactFoundProperty); }
            set
            {
                SetValue(TotalContactFoundProperty, value);
                OnPropertyChanged("TotalContactFoun ");
            }
        }

        /// <summary>
        /// MaxRows
        /// </summary>
        public int MaxRows
        {
            get { return (int)GetValue(MaxRowsProperty); }
            set
            {
                SetValue(MaxRowsProperty, value);
                OnPropertyChanged("MaxRows");
            }
        }

        /// <summary>
        /// Indexpage
        /// </summary>
        public int IndexPage
        {
            get { return (int)GetValue(IndexPageProperty); }
            set
            {
                SetValue(IndexPageProperty, value);
                // PageNumber.Text is written before UpdatePage and the notification. NbPageDetail
                // reads that text when it builds the page automation name.
                PageNumber.Text = value.ToString();
                UpdatePage();
                OnPropertyChanged("IndexPage");
            }
        }

        /// <summary>
        /// IF and only IF, we are able to retrieve the total count for the contact history, we will show the total number of pages
        /// else we need to show "x+" (x+1) 
        /// </summary>
        public bool IsTotalCountAvailable
        {
            get { return (bool)GetValue(IsTotalCountAvailableProperty); }
            set
            {
                SetValue(IsTotalCountAvailableProperty, value);
                OnPropertyChanged("IsTotalCountAvailable");
            }
        }

        public Visibility LastPageAvailable 
        {
            get { return (Visibility)GetValue(LastPageAvailableProperty); }
            set
            {
                SetValue(LastPageAvailableProperty, value);
                OnPropertyChanged("LastPageAvailable");
            }
        }

        /// <summary>
        /// HasNext
        /// </summary>
        public bool HasNext
        {
            get { return (bool)GetValue(HasNextProperty); }
            set
            {
                SetValue(HasNextProperty, value);
                OnPropertyChanged("HasNext");
            }
        }

        /// <summary>
        /// NbPage
        /// </summary>
        public int NbPage
        {
            get { return (int)GetValue(NbPageProperty); }
            set
            {
                SetValue(NbPageProperty, value);
                OnPropertyChanged("NbPage");
                // NbPageDetail is derived from NbPage, so it is re-announced here for bindings to
                // read it again.
                OnPropertyChanged("NbPageDetail");
            }
        }

        public string NbPageDetail
        {
            get
            {
                Tomers.WPF.Localization.LanguageDictionary dict = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
                // The count reads as final, e.g. of 5, when the total is known or there is no next
                // page. Otherwise it reads of 5+, since more pages may follow. The English strings
                // are fallbacks for when the current culture's dictionary lacks the key.
                var nbPageDetail = (IsTotalCountAvailable || !HasNext) ?
                                   string.Format(dict.Translate("Contacts.ContactHistoryView.NbPageOf", "String", "of {0}", typeof(string)) as string, NbPage.ToString())
                                 : string.Format(dict.Translate("Contacts.ContactHistoryView.NbPageOfSignPlus", "String", "of {0}+", typeof(string)) as string, NbPage.ToString());

                var pageString = dict.Translate("Contacts.ContactHistoryView.LabelPage", "String", "Page", typeof(string)) as string;
                var pageNumber = PageNumber != null ? PageNumber.Text : string.Empty;
                // The getter also sets PageDetail's automation name, for example Page 2 of 5+.
                // PageNumber and PageDetail are null-checked, so the getter still returns the text
                // before those controls exist.
                if(PageDetail != null)
                {
                    PageDetail.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, string.Format("{0} {1} {2}", pageString, pageNumber, nbPageDetail));
                }
                return nbPageDetail;
            }
            
        }

        public string ColumnSorted
        {
            get { return (string)GetValue(ColumnSortedProperty); }
            set
            {
                SetValue(ColumnSortedProperty, value);
                OnPropertyChanged("ColumnSorted");
            }
        }

        public bool SortDirectionAscending
        {
            get { return (bool)GetValue(SortDirectionAscendingProperty); }
            set
            {
                SetValue(SortDirectionAscendingProperty, value);
                OnPropertyChanged("SortDirectionAscending");
            }
        }

        /// <summary>
        /// gets or sets if the all or any condition are selected 
        /// </summary>
        public bool MatchAllCondition
        {
            get
            {
                // MatchAllCondition and MatchAnyCondition are separate dependency properties;
                // neither setter clears the other.
                return (bool)GetValue(MatchAllConditionProperty);
            }
            set
            {
                SetValue(MatchAllConditionProperty, value);
                OnPropertyChanged("MatchAllCondition");
            }
        }

        /// <summary>
        /// gets or sets if the all or any condition are selected 
        /// </summary>
        public bool MatchAnyCondition
        {
            get
            {
                return (bool)GetValue(MatchAnyConditionProperty);
            }
            set
            {
                SetValue(MatchAnyConditionProperty, value);
                OnPropertyChanged("MatchAnyCondition");
            }
        }

        /// <summary>
        /// Summary litelal about the research, count of contacts found, operator all or any... 
        /// </summary>
        public string SummaryFound
        {
            get { return (string)GetValue(SummaryFoundProperty); }
            set
            {
                SetValue(SummaryFoundProperty, value);
                OnPropertyChanged("SummaryFound");
                // DetailsSummaryFound is derived from SummaryFound, so both names are raised
                // together.
                OnPropertyChanged("DetailsSummaryFound");
            }
        }

        /// <summary>
        /// Summary used in the automation Block for "Found X contacts"
        /// </summary>
        public string DetailsSummaryFound
        {
            // Prefixes a fixed English text to SummaryFound. The setter ignores its value, so this
            // text changes only through SummaryFound.
            get { return "Showing contacts " + (string)GetValue(SummaryFoundProperty); }
            set
            {
            }
        }

        public bool IsViewPanel2Visible
        {
            get { return (bool)GetValue(IsViewPanel2VisibleProperty); }
            set
            {
                SetValue(IsViewPanel2VisibleProperty, value);
                // Model gets the matching Visibility, and ShowItemSelected is called only when the
                // panel is being shown.
                if (value)
                {
                    Model.IsViewPanel2Visible = Visibility.Visible;
                    ShowItemSelected(); 
                }
                else
                {
                    Model.IsViewPanel2Visible = Visibility.Collapsed;
                }
                OnPropertyChanged("IsViewPanel2Visible");
            }
        }
        
        public Orientation PanelOrientation
        {
          // The orientation is always vertical; VisibilityPanel2 passes it to ContactInformation.
          get { return Orientation.Vertical;}
        }

        public Visibility VisibilityPanel2
        {
            get
            {
                // The getter reads Panel2 directly, so it reports what the setter last applied,
                // including a forced collapse.
                return Panel2.Visibility;
            }
            set
            {
                var vis = value;
                // With no tabs the panel is collapsed whatever value was requested, so Visible on
                // an empty tab control still hides Panel2.
                if (tabControlContactHistoryMultiViews.Items.Count == 0)
                {
                    vis = Visibility.Collapsed;
                }
                
                Panel2.Visibility = vis;
                // The splitter is disabled and removed from the tab order whenever the panel is
                // not Visible, Hidden included, so keyboard focus does not stop on a splitter with
                // nothing to resize.
                if (Panel2.Visibility != Visibility.Visible)
                {
                    GridSplitter.IsTabStop = false;
                    GridSplitter.IsEnabled = false;
                }
                else
                {
                    GridSplitter.IsTabStop = true;
                    GridSplitter.IsEnabled = true;
                }
                TabContactHistoryMultiViews.Visibility = vis;

                this.ContactInformation(PanelOrientation, vis);

                // After the layout changes above, an ActivatedViewEvent is published with the
                // selected tab item as Target, no Source, and Active set from the new visibility.
                // With no selected tab, nothing is published.
                if(vis == Visibility.Visible &&  tabControlContactHistoryMultiViews.SelectedItem != null)
                {
                    aggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent()
                        {
                            Source = null,
                            Target = tabControlContactHistoryMultiViews.SelectedItem,
                            Active = true
                        });
                }else if(vis != Visibility.Visible && tabControlContactHistoryMultiViews.SelectedItem != null )
                {
                    aggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent()
                    {
                        Source = null,
                        Target = tabControlContactHistoryMultiViews.SelectedItem,
                        Active = false 
                    });
                }
             }
        }
        #endregion
    }
}
