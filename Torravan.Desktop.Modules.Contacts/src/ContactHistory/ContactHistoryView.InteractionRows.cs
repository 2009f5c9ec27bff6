/*
 * Keeps the contact history rows in step with interaction events. The create handlers build a row
 * in the backing DataTable tbl and register a graphic entry in HasTab and _ListViewContactGraphic.
 * The update handlers patch that row and the entry's data list, and the delete handler removes all
 * three. A row stores the interaction id in the cell of the MediaTypeId field: selection looks for
 * it in a row's first cell, and deletion looks at that field's position. MustBeSelect picks the
 * selection after an event, and the case data, detail and notepad panels are filled or cleared
 * from an interaction's content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Contacts.ContactNotepad;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using replyDataType = Torravan.Platform.Commons.Collections.KeyValueCollection;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Utils;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Color = System.Windows.Media.Color;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Application = System.Windows.Application;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using System.Windows.Threading;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView
    {
        /// <summary>
        /// Pushes one interaction's content into the three side panels, each found by its interface
        /// full name. A panel that is not found is skipped. A null content leaves every panel and
        /// the cursor untouched, while ClearInfoDetail empties the panels.
        /// </summary>
        private void LoadInteractionDetail(IIWInteractionContent interactionContent)
        {
            if (interactionContent != null)
            {
                // The busy cursor is shown while the panels are filled and put back to the arrow
                // at the end of the non-null branch.
                this.Cursor = Cursors.AppStarting;
                var panel = GetPanel("Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData.IStaticCaseDataView", false) as IStaticCaseDataView;
                if (panel != null)
                {
                    if (interactionContent.InteractionAttributes.AllAttributes != null)
                    {
                        // The attributes are converted into the enterprise key-value collection
                        // type that the case data model takes. Null attributes clear the panel
                        // instead of leaving the previous interaction's data.
                        panel.Model.UserData = Torravan.Enterprise.Commons.Collections.KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(interactionContent.InteractionAttributes.AllAttributes);
                    }
                    else
                    {
                        panel.Model.UserData = null;
                    }
                }
                var detail = GetPanel("Torravan.Desktop.Modules.Contacts.ContactDetail.IContactDetailView", false) as IContactDetailView;
                if (detail != null)
                {
                    detail.CreateDetailDocument(interactionContent);
                }

                var notepad = GetPanel("Torravan.Desktop.Modules.Windows.Interactions.INotepadView", false) as INotepadView;

                // The notepad needs both its model and the attributes, because it takes the
                // comment text and the id.
                if (notepad != null && interactionContent.InteractionAttributes != null && notepad.Model != null)
                {

                    notepad.Model.Text = interactionContent.InteractionAttributes.TheComment;
                    var model = notepad.Model as IContactNotepadViewModel;
                    // The id is set only when the notepad model is the contact notepad type; other
                    // notepad models just get the text.
                    if (model != null) model.InteractionUCSId = interactionContent.InteractionAttributes.Id;
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Resets the history for a contact id, or clears it when the id is null. The filter menu
        /// is reloaded first in both cases.
        /// </summary>
        private void LoadHistoryView(string iWContactId)
        {
            ReAskLoading = false;
            var Model = this.Model;
            LoadSplitButtonMenuFilterInteraction(null, null);
            if (iWContactId != null)
            {
                // The context, default sort, unknown total count and column sorting are set before
                // any search, so the search runs under them.
                Model.SetHistoryContext(HistoryContextType.ContactScope, iWContactId);
                DefaultSort();
                IsTotalCountAvailable = false;
                EnableColumnSorting(true);

                // A search is started only when the view is selected or visible, and never in the
                // InteractionSearch contact mode. Otherwise only the context is prepared.
                if (Model.ViewSelectionActived || IsVisible)
                {
                    ClearInformationView();
                    if (ContactMode != "InteractionSearch")
                    {
                        StartSearch();
                    }
                }
            }
            else
            {
                // A null id is turned into an empty contact scope, so the model always has a
                // context.
                Model.SetHistoryContext(HistoryContextType.ContactScope, "");
                ClearInformationView();
            }
        }

        /// <summary>
        /// Chooses the selection after an interaction event. Created and updated interactions are
        /// selected by id. After a deletion, the first item is selected when exactly one item
        /// remains, and the selection is cleared otherwise.
        /// </summary>
        private void MustBeSelect(String action, string actionToThisInteractionID, List<string> listInteractionIDSelectedBefore = null)
        {
            if (action == "InteractionCreated" || action == "InteractionUpdated")
            {
                SelectInteractionID(actionToThisInteractionID);
            }
            else if (action == "InteractionDeleted")
            {
                // For example, if a deletion leaves one visible row while a selection exists,
                // HowElementIsVisible returns 1 and the remaining row gets selected. With 0 or
                // with several rows, the selection is cleared.
                int howElementIsVisible = HowElementIsVisible();
                if (howElementIsVisible == 1)
                {
                    SelectedFirstElementIfOnceElementExisting();
                }
                else
                {
                    SelectInteractionID(null);
                }
            }
        }

        /// <summary>
        /// Selects the row whose first cell equals the id. The grid is rebound to tbl.DefaultView
        /// first, so its items reflect the current table.
        /// </summary>
        private void SelectInteractionID(string interactionID)
        {
            GridViewContact.DataContext = tbl.DefaultView;

            // When the tree view is shown, the grid selection is not touched and the method
            // returns here.
            if (interactionsTreeView.Visibility == System.Windows.Visibility.Visible)
            {
                if (!string.IsNullOrEmpty(interactionID) && HasTab.ContainsKey(interactionID))
                {
                    IGraphicInteraction simpleInteraction = HasTab[interactionID] as IGraphicInteraction;
                }
                return;
            }
            else if (GridViewContact.Visibility == System.Windows.Visibility.Visible)
            {
                // A null or empty id, or an id with no matching row, ends with the grid selection
                // cleared.
                if (!string.IsNullOrEmpty(interactionID))
                {
                    foreach (DataRowView dataRow in GridViewContact.Items)
                    {
                        // The first cell holds the interaction id, because the create handlers
                        // write the id into the MediaTypeId cell.
                        if (dataRow.Row.ItemArray[0].ToString() == interactionID)
                        {
                            GridViewContact.SelectedItem = dataRow;
                            return;
                        }
                    }
                }
                GridViewContact.SelectedItem = null;
            }
        }

        /// <summary>
        /// Marks a known interaction as done from its content. The status becomes the display text
        /// for code "3", EndDate is taken from the content or set to now, and OwnerId is set when
        /// the current agent is used. Nothing happens unless the id is in HasTab and MediaTypeId is
        /// a display field.
        /// </summary>
        private void ObjectInteractionUpdated(string interactionID, IIWInteractionContent wInteractionContent)
        {
            if (!HasTab.ContainsKey(interactionID)) return;

            foreach (String col in Model.GetDisplayFieldContactsInGrid())
            {
                if (col == "MediaTypeId")
                {
                    // A missing or differently typed entry ends the update without touching the
                    // row.
                    IGraphicInteraction simpleInteraction = HasTab[interactionID] as IGraphicInteraction;
                    if (simpleInteraction == null) return;
                    // The media type recorded at creation is used, with "1" as the fallback when
                    // none was recorded.
                    string mediaTypeID = "1";
                    if (HasTabInteractionIdToType.ContainsKey(simpleInteraction.Id))
                    {
                        mediaTypeID = HasTabInteractionIdToType[simpleInteraction.Id] as string;
                    }
                    string tids = GetStringMediaToStringId(mediaTypeID);
                    string status = TypeStatusToDisplay(tids, "3");
                    log.Debug("[.deleteDoneFromHisto.] ObjectInteractionUpdated... InteractionID = " + interactionID + "... calls UpdateRowSource to update status to 3 = " + status);
                    // The row gets the translated status as its display text and "3" as its raw
                    // value.
                    UpdateRowSource(simpleInteraction, "Status", status, "3");
                    // The end date comes from the content passed with the update.
                    IIWInteractionContent iwInteractionContent = wInteractionContent;
                    string endDateText = "";
                    int processedAgentDbID = -1;
                    // With no end date in the content, the current local time is used. In that
                    // case the interaction is also credited to the logged-in agent's DBID, if
                    // known.
                    if (iwInteractionContent != null && iwInteractionContent.InteractionAttributes != null &&
                        iwInteractionContent.InteractionAttributes.EndDate != null)
                    {
                        // Taken from the checked local value.
                        endDateText = iwInteractionContent.InteractionAttributes.EndDate.Value.ToString();
                    }
                    else
                    {
                        log.Debug("[.deleteDoneFromHisto.] ObjectInteractionUpdated... InteractionID = " + interactionID + "... calls UpdateRowSource to update date to Now");
                        DateTime dt = DateTime.Now;
                        endDateText = dt.ToString();
                        if (agent != null && agent.ConfPerson != null)
                        {
                            processedAgentDbID = agent.ConfPerson.DBID;
                        }
                    }
                    // The same end date string is used as both display text and raw value.
                    UpdateRowSource(simpleInteraction, "EndDate", endDateText, endDateText);

                    bool bExistingName = false;
                    // Every entry named EndDate is overwritten. An entry is appended only if none
                    // exists, so the data list always ends up holding the end date.
                    foreach (IDataInteraction dataInteraction in simpleInteraction.WInteraction.ListDataInteraction)
                    {
                        if (String.Compare(dataInteraction.Name, "EndDate") == 0)
                        {
                            bExistingName = true;
                            dataInteraction.Value = endDateText;
                        }
                    }

                    if (!bExistingName)
                    {
                        IDataInteraction asInput = container.Resolve<IDataInteraction>();
                        asInput.Name = "EndDate";
                        asInput.Value = endDateText;
                        simpleInteraction.WInteraction.ListDataInteraction.Add(asInput);
                    }

                    // A DBID of -1 means no agent was taken, either because the content had an end
                    // date or because no agent was available. In that case the owner is left as it
                    // was.
                    if (processedAgentDbID != -1)
                    {
                        // The raw owner value is the DBID as a decimal string. The display text
                        // prefers the agent's own formatted name and otherwise looks the DBID up.
                        string pdBy = String.Format("{0}", processedAgentDbID);
                        string displayPdBy = "";
                        if (agent != null && agent.FormattedAgent != null)
                        {
                            displayPdBy = agent.FormattedAgent.FormattedString;
                        }
                        else
                        {
                            displayPdBy = AgentDisplayNameManager.GetAgentDisplayNameFromDbid(pdBy);
                        }
                        log.Debug("[.deleteDoneFromHisto.] ObjectInteractionUpdated... InteractionID = " + interactionID + "... calls UpdateRowSource to update processedBy to Agent dbid = " + processedAgentDbID + ", display name = " + displayPdBy);
                        UpdateRowSource(simpleInteraction, "OwnerId", displayPdBy, pdBy);

                        bExistingName = false;
                        foreach (IDataInteraction dataInteraction in simpleInteraction.WInteraction.ListDataInteraction)
                        {
                            if (String.Compare(dataInteraction.Name, "OwnerId") == 0)
                            {
                                bExistingName = true;
                                dataInteraction.Value = pdBy;
                            }
                        }
                        if (!bExistingName)
                        {
                            IDataInteraction asInput = container.Resolve<IDataInteraction>();
                            asInput.Name = "OwnerId";
                            asInput.Value = pdBy;
                            simpleInteraction.WInteraction.ListDataInteraction.Add(asInput);
                        }
                    }
                    // Only the first MediaTypeId field is acted on, and the loop ends after it.
                    break;
                }
            }
        }

        /// <summary>
        /// Updates a known interaction from an attributes object. The status is set to code "3",
        /// then every displayed field other than MediaTypeId and Status is copied from the
        /// attribute with the same property name. Nothing happens unless the id is in HasTab and
        /// MediaTypeId is a display field.
        /// </summary>
        private void ObjectInteractionUpdated(string interactionID, InteractionAttributes interactionAttributes)
        {
            if (!HasTab.ContainsKey(interactionID)) return;

            string[] fieldsDisplayContactInGrid = Model.GetDisplayFieldContactsInGrid();
            for (int i = 0; i < fieldsDisplayContactInGrid.Length; i++)
            {
                string col = fieldsDisplayContactInGrid[i];
                if (col == "MediaTypeId")
                {
                    IGraphicInteraction simpleInteraction = HasTab[interactionID] as IGraphicInteraction;
                    if (simpleInteraction == null) return;
                    string mediaTypeID = "1";
                    if (HasTabInteractionIdToType.ContainsKey(simpleInteraction.Id))
                    {
                        mediaTypeID = HasTabInteractionIdToType[simpleInteraction.Id] as string;
                    }
                    string tids = GetStringMediaToStringId(mediaTypeID);
                    string status = TypeStatusToDisplay(tids, "3");
                    UpdateRowSource(simpleInteraction, "Status", status, "3");
                    // Only properties that can be both read and written are gathered, keyed by
                    // property name, so the display field names have to match those names.
                    Hashtable hashtableIA = new Hashtable();
                    foreach (PropertyInfo p in interactionAttributes.GetType().GetProperties())
                    {
                        if (p.CanRead && p.CanWrite)
                        {
                            hashtableIA.Add(p.Name, p.GetValue(interactionAttributes, null));
                        }
                    }
                    foreach (string key in fieldsDisplayContactInGrid)
                    {
                        // Fields with no matching attribute are skipped, as are attributes whose
                        // value is null, so existing cells keep their values.
                        if (key != "MediaTypeId" && key != "Status" && hashtableIA.ContainsKey(key))
                        {
                            string value = null;
                            if (hashtableIA[key] != null)
                            {
                                if (key == "OwnerId")
                                {
                                    // OwnerId holds a DBID, which is shown as the agent's display
                                    // name, or as the localized unknown-owner text when no name is
                                    // found.
                                    string valueNew = AgentDisplayNameManager.GetAgentDisplayNameFromDbid(hashtableIA[key].ToString());
                                    if (string.IsNullOrEmpty(valueNew))
                                    {
                                        valueNew = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.Owner.Unknown", "Text", new object[0]);
                                    }
                                    value = valueNew;
                                }
                                else
                                {
                                    value = hashtableIA[key].ToString();
                                    if (key == "EndDate")
                                    {
                                        try
                                        {
                                            // The end date is expected to be a NullableDateTime
                                            // and is shown in local time. Any failure, such as
                                            // another type or a missing value, falls back to the
                                            // raw ToString text.
                                            DateTime endDate = (DateTime)(hashtableIA[key] as NullableDateTime).Value;
                                            value = endDate.ToLocalTime().ToString();
                                        }
                                        catch { value = hashtableIA[key].ToString(); }
                                    }
                                }
                            }
                            if (value != null)
                            {
                                bool bExistingName = false;
                                // The same upsert as for EndDate above: matching entries are
                                // overwritten, and a new entry is appended only when none matches.
                                foreach (IDataInteraction dataInteraction in simpleInteraction.WInteraction.ListDataInteraction)
                                {
                                    if (String.Compare(dataInteraction.Name, key) == 0)
                                    {
                                        bExistingName = true;
                                        dataInteraction.Value = value;
                                    }
                                }
                                if (!bExistingName)
                                {
                                    IDataInteraction asInput = container.Resolve<IDataInteraction>();
                                    asInput.Name = key;
                                    asInput.Value = value;
                                    simpleInteraction.WInteraction.ListDataInteraction.Add(asInput);
                                }
                                // The same string is given as display text and raw value.
                                UpdateRowSource(simpleInteraction, key, value, value);
                            }
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Resolved from the container on first use and cached in agentDisplayNameManager for later
        /// calls.
        /// </summary>
        private IAgentDisplayNameManager AgentDisplayNameManager
        {
            get
            {
                if (agentDisplayNameManager == null)
                {
                    agentDisplayNameManager = container.Resolve<IAgentDisplayNameManager>();
                }
                return agentDisplayNameManager;
            }
        }
        /// <summary>
        /// Adds a row and a graphic entry for an interaction delivered with its data list. A first
        /// pass collects name/value pairs, with a later duplicate name overwriting an earlier one.
        /// A second pass builds the cells in display-field order.
        /// </summary>
        private void ObjectInteractionCreated(string InteractionID, IIWInteraction iWInteraction)
        {
            string[] fieldsDisplayContactInGrid = Model.GetDisplayFieldContactsInGrid();

            var iD = iWInteraction.Id;

            ObservableCollection<IDataInteraction> dataInteractions = iWInteraction.ListDataInteraction;

            List<object> rowColumnResult = new List<object>();
            string o = "";
            string mediaTypeID = null;
            Dictionary<string, string> nameValue = new Dictionary<string, string>();
            // Collecting everything first lets Status be translated with the media type even when
            // the status entry comes before MediaTypeId in the data list.
            foreach (IDataInteraction dataInteraction in dataInteractions)
            {
                o = "";
                switch (dataInteraction.Name)
                {
                    case "MediaTypeId":
                        // The MediaTypeId cell holds the interaction id rather than the media
                        // type. The raw media type is kept in HasTabInteractionIdToType for later
                        // status updates.
                        o = iWInteraction.Id;
                        string mediaTypeValue = dataInteraction.Value;
                        mediaTypeID = GetStringMediaToStringId(mediaTypeValue);
                        HasTabInteractionIdToType[o] = mediaTypeValue;
                        nameValue[dataInteraction.Name] = o;
                        break;
                    case "Status":
                        nameValue[dataInteraction.Name] = dataInteraction.Value;
                        break;
                    case "TypeId":
                        string interactionId = iWInteraction.Id;
                        nameValue[dataInteraction.Name] = dataInteraction.Value;
                        // The raw type id is recorded per interaction in
                        // HasTabInteractionIdToTypeId.
                        HasTabInteractionIdToTypeId[interactionId] = dataInteraction.Value;
                        break;
                    case "SubtypeId":
                        nameValue[dataInteraction.Name] = dataInteraction.Value;
                        break;
                    case "OwnerId":
                        {
                            string pdBy = dataInteraction.Value;
                            // Owner DBIDs become display names, with the localized unknown-owner
                            // text when the lookup yields nothing.
                            string displayFullNamelocal = AgentDisplayNameManager.GetAgentDisplayNameFromDbid(pdBy);
                            if (string.IsNullOrEmpty(displayFullNamelocal))
                            {
                                displayFullNamelocal = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.Owner.Unknown", "Text", new object[0]);
                            }
                            o = displayFullNamelocal;
                            nameValue[dataInteraction.Name] = o;
                            break;
                        }
                    default:
                        {
                            nameValue[dataInteraction.Name] = dataInteraction.Value;
                            break;
                        }
                }
            }

            // Row cells are appended in display-field order, except "TypeId" and "SubtypeId",
            // which lead the field list but have no column in tbl, so they never add a cell.
            // DataRowCollection.Add fills the leading columns from the array in order.
            for (int i = 0; i < fieldsDisplayContactInGrid.Length; i++)
            {
                string col = fieldsDisplayContactInGrid[i];
                if (nameValue.ContainsKey(col))
                {
                    switch (col)
                    {
                        case "TypeId":
                        case "SubtypeId":
                            break;
                        case "Status":
                            {
                                // Without a media type the status text cannot be resolved, so an
                                // empty cell is added for this column.
                                if (mediaTypeID == null) { rowColumnResult.Add(""); break; }
                                string statuText = TypeStatusToDisplay(mediaTypeID, nameValue[col]);
                                rowColumnResult.Add(statuText);
                                break;
                            }
                        default:
                            rowColumnResult.Add(nameValue[col]);
                            break;
                    }
                }
                else if ("OwnerId" == col) // compute specific fields
                {
                    if (nameValue.ContainsKey("SubtypeId"))
                    {
                        string subtypeValue = nameValue["SubtypeId"];
                        switch (subtypeValue)
                        {
                            case "OutboundAcknowledgement":
                            case "OutboundRedirect":
                            case "OutboundAutoResponse":
                            case "OutboundNotification":
                            case "InboundCollaborationReply":
                                // The translation key is built from the subtype. For example,
                                // "OutboundRedirect" looks up
                                // Contacts.ContactHistoryView.Subtype.OutboundRedirect, and an
                                // empty translation gives an empty cell.
                                string chain = LanguageDictionary.Current.TranslateFormat(string.Format("Contacts.ContactHistoryView.Subtype.{0}", subtypeValue), "Text", new object[0]);
                                if (!string.IsNullOrEmpty(chain))
                                {
                                    rowColumnResult.Add(chain);
                                }
                                else
                                {
                                    rowColumnResult.Add("");
                                }

                                break;
                            default:
                                rowColumnResult.Add("");
                                break;
                        }
                    }
                    else
                    {
                        rowColumnResult.Add("");
                    }
                }
                else
                {
                    string currentCol = col;
                    switch (currentCol)
                    {
                        case "TypeId":
                        case "SubtypeId":
                            {
                                break;
                            }
                        default:
                            {
                                // Every other missing display field still adds an empty cell, so
                                // later cells keep their positions.
                                rowColumnResult.Add("");
                                break;
                            }
                    }
                }
            }

            object[] av = new object[rowColumnResult.Count];
            for (int i = 0; i < rowColumnResult.Count; i++)
            {
                av[i] = rowColumnResult[i];
            }
            // The row is added before the entry is registered in HasTab and the graphic list.
            tbl.Rows.Add(av);
            // The graphic entry wraps the given interaction under its id, so later updates find it
            // through HasTab.
            IGraphicInteraction simpleInteraction1 = container.Resolve<IGraphicInteraction>();
            simpleInteraction1.Id = iWInteraction.Id;
            simpleInteraction1.WInteraction = iWInteraction;
            HasTab.Add(iWInteraction.Id, simpleInteraction1);
            _ListViewContactGraphic.Add(simpleInteraction1);
        }

        /// <summary>
        /// Adds a row and a graphic entry for an interaction known only by its attributes. Each
        /// display field adds exactly one cell, found by matching the field name to a readable and
        /// writable property name, with an empty string when no property matches.
        /// </summary>
        private void ObjectInteractionCreated(string InteractionID, InteractionAttributes interactionAttributes)
        {
            string[] fieldsDisplayContactInGrid = Model.GetDisplayFieldContactsInGrid();
            Hashtable hashtableIA = new Hashtable();
            foreach (PropertyInfo p in interactionAttributes.GetType().GetProperties())
            {
                if (p.CanRead && p.CanWrite)
                {
                    hashtableIA.Add(p.Name, p.GetValue(interactionAttributes, null));
                }
            }

            // A fresh interaction is resolved and given only the id. Its data list starts as the
            // container provides it and is filled later by the update handlers.
            IIWInteraction iWInteraction = container.Resolve<IIWInteraction>();
            iWInteraction.Id = InteractionID;

            List<object> rowColumnResult = new List<object>();
            string o = "";
            string mediaTypeID = null;
            for (int i = 0; i < fieldsDisplayContactInGrid.Length; i++)
            {
                string col = fieldsDisplayContactInGrid[i];
                o = "";
                if (col == "MediaTypeId")
                {
                    // As in the other create handler, the MediaTypeId cell holds the interaction
                    // id, and the raw media type is recorded per id.
                    o = InteractionID;

                    string mediaTypeValue = null;
                    foreach (DictionaryEntry entry in hashtableIA)
                    {
                        if ("MediaTypeId".ToString() == entry.Key.ToString())
                        {
                            mediaTypeValue = entry.Value as string;
                            mediaTypeID = GetStringMediaToStringId(mediaTypeValue);
                            HasTabInteractionIdToType[o] = mediaTypeValue;
                            break;
                        }
                    }
                }
                else if (col == "Status")
                {
                    foreach (DictionaryEntry entry in hashtableIA)
                    {
                        if (col.ToString() == entry.Key.ToString())
                        {
                            if (null == entry.Value) break;
                            // Status is translated only if MediaTypeId came earlier in the field
                            // list. Otherwise, or when the status is null, the cell stays empty.
                            if (mediaTypeID == null) break;
                            o = TypeStatusToDisplay(mediaTypeID, entry.Value.ToString());
                            break;
                        }
                    }
                }
                else
                {
                    foreach (DictionaryEntry entry in hashtableIA)
                    {
                        if (col.ToString() == entry.Key.ToString())
                        {
                            // The value is taken with "as string", so a property value that is not
                            // a string gives a null cell.
                            o = entry.Value as string;
                            break;
                        }
                    }
                }
                rowColumnResult.Add(o);
            }

            object[] av = new object[rowColumnResult.Count];
            for (int i = 0; i < rowColumnResult.Count; i++)
            {
                av[i] = rowColumnResult[i];
            }
            tbl.Rows.Add(av);
            IGraphicInteraction simpleInteraction = container.Resolve<IGraphicInteraction>();
            simpleInteraction.Id = InteractionID;
            simpleInteraction.WInteraction = iWInteraction;
            HasTab.Add(InteractionID, simpleInteraction);
            _ListViewContactGraphic.Add(simpleInteraction);
        }

        /// <summary>
        /// Removes an interaction's row, graphic entry, HasTab key and cached copy in the model.
        /// The row is looked up by the id stored at the position of the MediaTypeId field.
        /// </summary>
        private void ObjectInteractionDeleted(string interactionID)
        {
            string[] fieldsDisplayContactInGrid = Model.GetDisplayFieldContactsInGrid();

            for (int i = 0; i < fieldsDisplayContactInGrid.Length; i++)
            {
                string col = fieldsDisplayContactInGrid[i];
                if (col == "MediaTypeId")
                {
                    foreach (DataRow tble in tbl.Rows)
                    {
                        // The row's cell at index i is compared, where i is the position of the
                        // MediaTypeId field, which holds the id.
                        if (tble[i].ToString() == interactionID)
                        {
                            tbl.Rows.Remove(tble);
                            // Leaving the loop right after Remove keeps the enumeration of
                            // tbl.Rows from continuing over a changed collection.
                            break;
                        }
                    }
                    // Only the first MediaTypeId field is used.
                    break;
                }
            }
            // The bookkeeping is cleared even when no row matched. An unknown or empty id leaves
            // HasTab and the model cache untouched.
            if (!string.IsNullOrEmpty(interactionID) && HasTab.ContainsKey(interactionID))
            {
                IGraphicInteraction simpleInteraction = HasTab[interactionID] as IGraphicInteraction;
                if (simpleInteraction != null)
                {
                    _ListViewContactGraphic.Remove(simpleInteraction);
                }
                HasTab.Remove(interactionID);

                Model.DeleteInteractionFromContactHandlingCache(interactionID);
            }
        }


        /// <summary>
        /// Returns the item count of the view that is shown and has a selection. The tree needs a
        /// selected item, while the grid only needs a non-null SelectedItems collection. When
        /// neither applies it returns 0, which MustBeSelect treats like any count other than 1.
        /// </summary>
        private int HowElementIsVisible()
        {
            if (interactionsTreeView.Visibility == System.Windows.Visibility.Visible && (interactionsTreeView.SelectedItem != null))
            {
                return interactionsTreeView.Items.Count;
            }
            else if (GridViewContact.Visibility == System.Windows.Visibility.Visible && (GridViewContact.SelectedItems != null))
            {
                return GridViewContact.Items.Count;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Selects the first tab whose control implements an interface with the given full name.
        /// Non-string arguments and names with no match leave the tab selection unchanged.
        /// </summary>
        private void ActivedByProgrammThisPanel(object interfaceNamePanel)
        {
            if (interfaceNamePanel is String)
            {
                foreach (UserControl userControl in tabControlContactHistoryMultiViews.Items)
                {
                    if (TestIfGoodPanel(tabControlContactHistoryMultiViews, userControl, (string)interfaceNamePanel))
                    {
                        tabControlContactHistoryMultiViews.SelectedItem = userControl;
                        return;
                    }
                }
            }
        }
        private bool TestIfGoodPanel(TabControl tabControl, UserControl userControl, string interfaceNamePanel)
        {
            // Only interfaces are compared, by namespace-qualified full name, so a short name such
            // as INotepadView never matches.
            var currentInterfaces = userControl.GetType().GetInterfaces();
            foreach (Type currentInterface in currentInterfaces)
            {
                if (currentInterface.FullName == interfaceNamePanel)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Empties the case data, detail and notepad panels, each found by interface full name, so
        /// no previous interaction stays on display.
        /// </summary>
        private void ClearInfoDetail()
        {
            var panel = GetPanel("Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData.IStaticCaseDataView", false) as IStaticCaseDataView;
            if (panel != null)
            {
                panel.Model.UserData = null;
            }
            var detail = GetPanel("Torravan.Desktop.Modules.Contacts.ContactDetail.IContactDetailView", false) as IContactDetailView;
            if (detail != null)
            {
                // A null content is passed so the detail view builds an empty document.
                detail.CreateDetailDocument(null);
            }
            var notepad = GetPanel("Torravan.Desktop.Modules.Windows.Interactions.INotepadView", false) as INotepadView;
            if (notepad != null)
            {
                notepad.Model.Text = "";
            }
        }
        #region Grid Managing

        /// <summary>
        /// Adds the column only if the collection lacks it. With index -1 it is placed at position
        /// 1, after the first column, and an empty collection then gets no insert. A column still
        /// at zero width is given a width of 100.
        /// </summary>
        public void addInxColumn(GridViewColumnCollection gvcc, GridViewColumn column, int columnIndex)
        {
            if (!gvcc.Contains(column))
            {
                if (columnIndex != -1)
                {
                    gvcc.Insert(columnIndex, column);
                }
                else if (gvcc.Count > 0)
                {
                    gvcc.Insert(1, column);
                }

                // The debug check avoids building the message when debug logging is off.
                if (log.IsDebugEnabled) log.Debug("inx column add width:" + column.ActualWidth.ToString());
                // A zero ActualWidth at this point gets a fixed width of 100, so the column is not
                // left invisible.
                if (column.ActualWidth == 0)
                {
                    column.Width = 100;
                }
            }
        }

        /// <summary>
        /// Removes the column only when the collection contains it, so calling it for an absent
        /// column does nothing apart from the debug log.
        /// </summary>
        public void removeRelevancyColumn(GridViewColumnCollection gvcc, GridViewColumn column, int columnIndex)
        {
            if (log.IsDebugEnabled) log.Debug("relevancy column remove width:" + column.ActualWidth.ToString());
            if (gvcc.Contains(column))
            {
                columnIndex = gvcc.IndexOf(column);
                gvcc.Remove(column);
            }
        }
        #endregion
    }
}
