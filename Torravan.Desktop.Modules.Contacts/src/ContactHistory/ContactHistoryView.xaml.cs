/*
 * Drives a paged contact-history display: a bitmask of flag constants, passed to
 * AllowActionToCommand, enables or disables the search, paging and view controls, and UpdatePage
 * rebuilds the page count and the range summary label. Search results arrive through
 * contactHistoryViewModel_EventNotifyPropChanged. It moves onto the UI dispatcher, reads the
 * response's page number, page size and next-page flags, and clears bits for the buttons that must
 * stay off. It then fills the tree or grid, restores the selected interaction and enables the
 * remaining flags. Interaction ids map to media type strings in shared hashtables, which
 * ClearListOrGridViewAndCounter empties together with the data table, counters and model
 * collections. InitDataTable2 builds one grid column and one string table column per field
 * supplied by the model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
  public partial class ContactHistoryView : UserControl, IMyContactHistoryView, IView, ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
  {
    /// <summary>
    /// Each constant is a single bit of the mask read by AllowActionToCommand, which tests it with
    /// (mask &amp; flag) == flag; callers join flags with | and drop them with &amp; ~.
    /// </summary>
    private const ulong MsgControlActionToContact = 0x1ul;
    private const ulong MsgControlButtonAdvancedSearchIfEnabled = 0x4ul;
    private const ulong MsgControlListViewConditionEnabled = 0x10ul;
    private const ulong MsgControlTreeViewEnabled = 0x40ul;
    private const ulong MsgControlGridViewEnabled = 0x80ul;
    /// <summary>
    /// The four paging flags Rewind, Prev, Next and End together make 0x1B00, the mask used
    /// whenever paging is switched off as a group.
    /// </summary>
    private const ulong MsgControlButtonRewind = 0x100ul;
    private const ulong MsgControlButtonPrev = 0x200ul;
    private const ulong MsgControlButtonNext = 0x800ul;
    private const ulong MsgControlButtonEnd = 0x1000ul;
    private const ulong MsgControlButtonComboMaxRow = 0x2000ul;
    private const ulong MsgControlButtonAddCondition = 0x4000ul;
    private const ulong MsgControlButtonMoreCriteria = 0x8000ul;
    private const ulong MsgControlButtonAndConditionActivation = 0x10000ul;
    private const ulong MsgControlButtonOrConditionActivation = 0x20000ul;
    private const ulong MsgcontrolSlider = 0x40000ul;
    private const ulong MsgControlButtonListVewGridView = 0x100000ul;
    private const ulong MsgControlButtonOpenMediaInGrid = 0x200000ul;
    /// <summary>
    /// Sets bits 0 through 21, so it contains every flag declared above and selects every control
    /// that AllowActionToCommand handles.
    /// </summary>
    private const ulong MsgControlAll = 0x3FFFFFul;

    /// <summary>
    /// Returns true only when all five tests pass: the interaction exists, it is not in use by the
    /// interaction workspace, the mark-done option is on, the model accepts it, and
    /// IsVoiceInteraction agrees. The &amp;&amp; chain stops at the first failure, so a null
    /// argument never reaches its Id.
    /// </summary>
    protected bool IsMarkDonePossible(IGraphicInteraction graphicInteraction)
    {
      if (graphicInteraction != null && !IsUsedByInteractionWorkspace(graphicInteraction.Id) &&
          ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction"] == true &&
          Model.isMarkDonePossible(graphicInteraction.WInteraction) && IsVoiceInteraction(graphicInteraction.Id)
        )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Same five tests as the overload above, applied to a tree item through its Inx_Id and
    /// TheBaseInteraction instead of Id and WInteraction.
    /// </summary>
    protected bool IsMarkDonePossible(IInteractionItemViewModel interactionVM)
    {
      if (interactionVM != null && !IsUsedByInteractionWorkspace(interactionVM.Inx_Id) &&
          ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction"] == true &&
          Model.isMarkDonePossible(interactionVM.TheBaseInteraction) && IsVoiceInteraction(interactionVM.Inx_Id)
        )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Looks up the interaction's media type string, turns it into a string id and reports true
    /// only when that id equals "3".
    /// </summary>
    protected bool IsVoiceInteraction(string InteractionId)
    {
      // An unknown id keeps this empty string, which is then passed on to
      // GetStringMediaToStringId.
      string typeId = "";
      if (HasTabInteractionIdToType.ContainsKey(InteractionId))
      {
        // The as-cast gives null when the stored value is not a string.
        typeId = HasTabInteractionIdToType[InteractionId] as string;
      }
      string stringId = GetStringMediaToStringId(typeId);
      // string.Compare returns a non-zero value for a null stringId, so a null result falls
      // through to false without an exception.
      if (string.Compare(stringId, "3") == 0)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns null for an unknown id, whereas GetTypeIdForInteractionId returns an empty string,
    /// so callers must handle the two empty results differently.
    /// </summary>
    public string GetTypeForInteractionId(string interactionId)
    {
      if (HasTabInteractionIdToType.ContainsKey(interactionId))
      {
        return HasTabInteractionIdToType[interactionId] as string;
      }
      return null;
    }

    public string GetTypeIdForInteractionId(string interactionId)
    {
      if (HasTabInteractionIdToTypeId.ContainsKey(interactionId))
      {
        return HasTabInteractionIdToTypeId[interactionId] as string;
      }
      return "";
    }
    #region Internal function

    /// <summary>
    /// Scans the whole ListDataInteraction list and keeps the value of the last entry named
    /// "Status". The two methods below return their first match instead. The result is an empty
    /// string when no entry matches.
    /// </summary>
    private string GetStatusOfInteraction(IIWInteraction iiwInteraction)
    {
      string retour = "";
      foreach (IDataInteraction di in iiwInteraction.ListDataInteraction)
      {
        if (string.Compare("Status", di.Name) == 0)
        {
          retour = di.Value;
        }
      }
      return retour;
    }

    /// <summary>
    /// Returns the value of the first entry named "MediaTypeId", or an empty string when there is
    /// none; the name test is case-sensitive.
    /// </summary>
    private string GetMediaTypeIdOfInteraction(IIWInteraction iiwInteraction)
    {
      foreach (IDataInteraction di in iiwInteraction.ListDataInteraction)
      {
        if (string.Compare("MediaTypeId", di.Name) == 0)
        {
          return di.Value;
        }
      }
      return "";
    }

    /// <summary>
    /// Same first-match scan as above, for the entry named "TypeId".
    /// </summary>
    private string GetTypeIdOfInteraction(IIWInteraction iiwInteraction)
    {
      foreach (IDataInteraction di in iiwInteraction.ListDataInteraction)
      {
        if (string.Compare("TypeId", di.Name) == 0)
        {
          return di.Value;
        }
      }
      return "";
    }

    /// <summary>
    /// Builds the mask 0x800 | 0x1000 | 0x100 | 0x200 = 0x1B00 and disables only Next, End, Rewind
    /// and Prev, leaving every other control as it was.
    /// </summary>
    private void InitButtonMovePage()
    {
      ulong control = 0;
      control |= MsgControlButtonNext;
      control |= MsgControlButtonEnd;
      control |= MsgControlButtonRewind;
      control |= MsgControlButtonPrev;
      AllowActionToCommand(false, control);
    }

    /// <summary>
    /// Each label comes from the dictionary of the current culture, with the English text as the
    /// fallback. After the labels are set, NbPageDetail is re-announced and UpdatePage reformats
    /// the summary, so the page text also follows the new culture.
    /// </summary>
    protected void InitLabel()
    {
      LanguageDictionary LanguageDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      LabelMenuItemCall = LanguageDict.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemPhoneCall", "String", "Call", typeof (string)) as string;
      LabelMenuItemSendInstantMessage = LanguageDict.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemSendInstantMessage", "String", "Send an Instant Message", typeof (string)) as string;
      LabelMenuItemStartVideoCall = LanguageDict.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemStartVideoCall", "String", "Start a Video Call", typeof (string)) as string;
      LabelMenuItemNewEmail = LanguageDict.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemNewEmail", "String", "Create a new E-mail", typeof (string)) as string;
      LabelMenuItemMarkDone = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemMarkDone", "String", "Mark Done", typeof (string)) as string;
      LabelMenuItemMerge = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemMerge", "String", "Change Contact...", typeof (string)) as string;
      LabelMenuItemUndoMerge = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemUndoMerge", "String", "Undo Merge", typeof (string)) as string;

      LabelMenuItemModeTreeView = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemModeTreeView", "Header", "Show Tree View", typeof (string)) as string;
      LabelMenuItemModeGridView = LanguageDict.Translate("Contacts.ContactDirectoryView.MenuItemModeGridView", "Header", "Show Grid View", typeof (string)) as string;

      LabelMenuItemShowDetailsPaneRight = LanguageDict.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelRight", "Header", "Show Details Panel on Right", typeof (string)) as string;
      LabelMenuItemShowDetailsPanelBottom = LanguageDict.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelBottom", "Header", "Show Details Panel on Bottom", typeof (string)) as string;
      LabelMenuItemHideDetailsPanel = LanguageDict.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof (string)) as string;

      LabelMenuShowItemAllInteractions = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeAllInteractions", "String", "Show All Interactions", typeof (string)) as string;
      // The {0} and {1} placeholders in these filter labels are left in the text and filled in
      // later, where the menu items are built.
      LabelMenuShowDisplayNameMedia = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeDisplayNameMedia", "String", "Show {0}", typeof (string)) as string;
      LabelMenuShowOtherMedia = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeOtherMedia", "String", "Show Other Media", typeof (string)) as string;
      LabelMenuShowItemAllCustomFilter = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeAllCustom", "String", "Show All {0}", typeof (string)) as string;
      LabelMenuShowDisplayNameCustomFilter = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeDisplayNameCustomFilter", "String", "Show interaction with {0}={1}", typeof (string)) as string;
      LabelMenuShowOtherCustomFilter = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeOtherCustom", "String", "Show Interactions with other value of {0}", typeof (string)) as string;

      LabelMenuShowPhoneCalls = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeVoice", "String", "Show Phone calls", typeof (string)) as string;
      LabelMenuShowEmails     = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeEmail", "String", "Show Emails", typeof (string)) as string;
      LabelMenuShowChats      = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeChat", "String", "Show Chats", typeof (string)) as string;
      LabelMenuShowSms        = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeSms", "String", "Show SMS", typeof (string)) as string;
      LabelMenuShowOpenMedia  = LanguageDict.Translate("Contacts.ContactHistoryView.MenuItemFilterIncludeOpenMedia", "String", "Show OpenMedia", typeof (string)) as string;

      ValueBasicSearch.LabelText = LanguageDict.Translate("Contacts.ContactHistoryView.WaterMarkQuickSearch", "String", "Quick search", typeof (string)) as string;

      OnPropertyChanged("NbPageDetail");
      UpdatePage();
    }

    /// <summary>
    /// Handles model notifications. Errors stop the search and restore the cursor. A finished
    /// response rebuilds paging state, counters and items. An allowActionToCommand value toggles
    /// every control flag.
    /// </summary>
    private void contactHistoryViewModel_EventNotifyPropChanged(object sender, EventArgs e)
    {
      // When called off the UI thread, the handler re-posts itself at Send priority and returns,
      // so the rest always touches WPF controls on the dispatcher thread. With no dispatcher it
      // runs on the calling thread.
      if (Application.Current.Dispatcher != null)
      {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          Application.Current.Dispatcher.BeginInvoke(
              DispatcherPriority.Send, new InfoEventHandler(contactHistoryViewModel_EventNotifyPropChanged), sender, e);
          return;
        }
      }
      // Event arguments of any other type are ignored.
      InfoPropEventArgs args = e as InfoPropEventArgs;
      if (args != null)
      {
        {
          // Errors only stop the in-progress state and reset the cursor; paging controls and lists
          // are left untouched.
          if (args.PropertyName == "isError" || args.PropertyName == "ErrorMessage")
          {
            IsSearchInProgress = false;
            this.Cursor = Cursors.Arrow;
            return;
          }
          if (args.PropertyName == "isFinished")
          {
            // Starts from every flag and clears the bits of buttons that must stay off.
            // AllowActionToCommand changes only the controls whose bits are set, so a cleared bit
            // keeps that control in its earlier state rather than disabling it.
            ulong control = MsgControlAll;
            {
              // PropertyValue holds one of two response types; each as-cast yields null for the
              // other type, which picks the branch below.
              IInteractionRequestResponse ctTemp = args.PropertyValue as IInteractionRequestResponse;
              IInteractionContentHandlingResponse ctContentHandlingResponse = args.PropertyValue as IInteractionContentHandlingResponse;
              if (ctTemp != null)
              {
                TraceLogEvent(ctTemp, "isFinished");
                if (ctTemp.isError == true)
                {
                  // Empties the view and counters, which also disables the four paging buttons,
                  // then re-enables everything except paging.
                  ClearListOrGridViewAndCounter();
                  
                  control &= ~MsgControlButtonNext;
                  control &= ~MsgControlButtonRewind;
                  control &= ~MsgControlButtonPrev;
                  control &= ~MsgControlButtonEnd;

                  UpdatePage();
                  AllowActionToCommand(true, control);
                  this.Cursor = Cursors.Arrow;
                  // Setting the text with an extra space and then back to the saved value raises
                  // two text changes while leaving the content as it was.
                  string filterTemp = ((TextBox)ValueBasicSearch).Text;
                  ((TextBox)ValueBasicSearch).Text = ((TextBox)ValueBasicSearch).Text + " ";
                  ((TextBox)ValueBasicSearch).Text = filterTemp;
                  Model.IsLoadTreeDone = true;
                  return;
                }

                // A page size of zero resets the page index to 0 and the last seen page to 1;
                // otherwise both take the page number reported by the response.
                if (ctTemp.isError == true || ctTemp.pageSize == 0)
                {
                  LasSeenIndexPage = 1;
                  IndexPage = 0;
                }
                else
                {
                  IndexPage = ctTemp.pageNumber;
                  LasSeenIndexPage = IndexPage;
                }

                // MaxRows holds the number of rows on this page, not the configured maximum.
                MaxRows = ctTemp.pageSize;
                // Only finished responses rebuild the display; unfinished ones fall through to the
                // reset after this block.
                if (ctTemp.isFinished == true)
                {
                  IsSearchInProgress = false;
                  if (DisplayedContacts != null)
                  {
                    DisplayedContacts.Clear();
                  }
                  // The old table is cleared first and then replaced with a new empty one for this
                  // result.
                  DisplayedContacts = new Hashtable();

                  // Enable next page
                  HasNext = ctTemp.hasNext && ctTemp.pageSize == ctTemp.pageMaxSize;
                  // HasNext needs both the server flag and a full page: pageSize 25 with
                  // pageMaxSize 50 gives false even when hasNext is true.
                  if (!HasNext)
                  {
                    control = control & ~MsgControlButtonNext;
                  }

                  if (IsTotalCountAvailable)
                  {
                    // Display Total
                    TotalContactFound = ctTemp.quickSearchTotalCount;
                  }
                  else
                  {
                    // Display approximation of total
                    int minobj = 0;
                    // Without a real total, the count is estimated from the rows before this page
                    // plus the rows on it. For example, page 3 with pageMaxSize 50 and 20 rows
                    // gives 100 + 20 = 120; pages 0 and 1 give just MaxRows.
                    if (IndexPage > 1)
                    {
                      minobj = ((IndexPage - 1) * ctTemp.pageMaxSize);
                    }
                    TotalContactFound = minobj + MaxRows;
                  }

                  // Enable last page
                  if (!HasNext || !IsTotalCountAvailable || !OptionLastPageAvailable)
                  {
                    // End stays disabled unless a next page exists, the total count is known and
                    // the last-page option is on.
                    control = control & ~MsgControlButtonEnd;
                  }

                  // Enable Prev Page
                  if (IndexPage <= 1)
                  {
                    // On page 0 or 1 there is nothing before, so Prev and Rewind stay off.
                    control = control & ~MsgControlButtonPrev;
                    control = control & ~MsgControlButtonRewind;
                  }
                  UpdatePage();
                  {
                    // In tree mode, the construction collection is rebuilt from the response.
                    // AddTreeViewInformation runs for each top-level item and each of its direct
                    // children, not for deeper descendants.
                    if (ModeTreeView == ModeListView.TreeView)
                    {
                      if (Model.InteractionItemsConstruction == null)
                      {
                        Model.InteractionItemsConstruction = new SortableObservableCollection<IInteractionItemViewModel>();
                      }
                      else
                      {
                        Model.InteractionItemsConstruction.Clear();
                      }
                      foreach(IInteractionItemViewModel interactionTreeItem in ctTemp.InteractionTree)
                      {
                        AddTreeViewInformation(interactionTreeItem);
                        if (interactionTreeItem.Children != null)
                        {
                          foreach(IInteractionItemViewModel interactionChildItem in interactionTreeItem.Children)
                          {
                            AddTreeViewInformation(interactionChildItem);
                          }
                        }
                        Model.InteractionItemsConstruction.Add(interactionTreeItem);
                      }
                    }
                    // With no displayed contact in the model and entries in DisplayedContacts,
                    // contact names are requested and this branch leaves IsLoadTreeDone unset.
                    // Otherwise the construction tree is copied into InteractionItems and the
                    // previous selection is restored.
                    if (Model.DisplayedContactOfInteraction == null && DisplayedContacts.Count > 0)
                    {
                      Model.getContactsNames(DisplayedContacts);
                    }
                    else
                    {
                      Model.InteractionItems = Model.copyInteractionItemTree(Model.InteractionItemsConstruction, null);
                      foreach(IInteractionItemViewModel interactionTreeItem in Model.InteractionItems)
                      {
                        // Compares Inx_Id with Model.SelectedInteractionId, checking each
                        // top-level item before its children.
                        if (interactionTreeItem.Inx_Id.Equals(Model.SelectedInteractionId))
                        {
                          SelectedItem = interactionTreeItem;
                          break;
                        }
                        if (interactionTreeItem.Children != null)
                        {
                          foreach(IInteractionItemViewModel interactionChildItem in interactionTreeItem.Children)
                          {
                            if (interactionChildItem.Inx_Id.Equals(Model.SelectedInteractionId))
                            {
                              SelectedItem = interactionChildItem;
                              break;
                            }
                          }
                        }
                      }
                      Model.IsLoadTreeDone = true;
                    }

                    // A history scoped to a contact is always marked loaded, whichever branch ran
                    // above.
                    if (Model.GetHistoryContext().type == HistoryContextType.ContactScope)
                    {
                      Model.IsLoadTreeDone = true;
                    }

                    // The Items.Count check protects the Items[0] fallback. The row whose first
                    // column equals the selected id is selected and scrolled into view; with no
                    // match, the first row is shown.
                    if (GridViewContact != null && GridViewContact.Visibility == Visibility.Visible && GridViewContact.Items.Count != 0)
                    {
                      bool AnElementHasBeenScroll = false;
                      // The foreach casts every grid item to DataRowView, so the grid must be
                      // bound to a table view.
                      foreach (DataRowView drv in GridViewContact.Items)
                      {
                        if (drv.Row.ItemArray[0].ToString() == Model.SelectedInteractionId)
                        {
                          GridViewContact.SelectedItem = drv;
                          GridViewContact.ScrollIntoView(drv);
                          AnElementHasBeenScroll = true;
                          break;
                        }
                      }
                      if (!AnElementHasBeenScroll)
                      {
                        GridViewContact.ScrollIntoView(GridViewContact.Items[0]);
                      }
                    }
                    // Enables only the flags still set in control; the paging bits cleared above
                    // keep their earlier state.
                    AllowActionToCommand(true, control);
                    SelectedFirstElementIfOnceElementExisting();

                    this.Cursor = Cursors.Arrow;
                    return;
                  }
                }
                // An unfinished response marks the tree as not loaded and empties
                // DisplayedContacts without touching any controls.
                Model.IsLoadTreeDone = false;
                if (DisplayedContacts != null)
                {
                  DisplayedContacts.Clear();
                }
              }
              else if (ctContentHandlingResponse != null)
              {
                // Content-handling responses are only logged here.
                TraceLogEvent(ctContentHandlingResponse, "isFinished");
              }
            }
          }
          else if (args.PropertyName == "allowActionToCommand" && args.PropertyValue is bool)
          {
            // A bool payload switches every flag-selected control on or off at once.
            AllowActionToCommand((bool) args.PropertyValue, MsgControlAll);
          }
        }
      }
    }

    // Handle Interaction information to display
    private string TypeStatusToDisplay(string type, string status)
    {
      // Builds a translation key from the two values. Type "A" with status "B" gives
      // "Contacts.ContactHistoryView.InteractionTypeAStatusB"; an empty translation falls back to
      // "A,B".
      string setting = string.Format("Contacts.ContactHistoryView.InteractionType{0}Status{1}", type.ToString(), status.ToString());
      LanguageDictionary LanguageDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      string display = string.Format(LanguageDict.Translate(setting, "String", "", typeof(string)) as string);
      if (String.IsNullOrEmpty(display))
      {
        display = type.ToString() + "," + status.ToString();
      }

      return display;
    }

    // Tracelog
    private void TraceLogEvent(IInteractionRequestResponse interactionRequestResponse, string nameEvent)
    {
      // A null response is logged as a single line; otherwise each field is written on its own
      // line, with null scrollId and ErrorMessage shown as "null".
      if (interactionRequestResponse == null)
      {
        log.DebugFormat("ContactHistory : event " + nameEvent + "object type IInteractionRequestResponse = null");
        return;
      }
      StringBuilder traceLog=new StringBuilder();
      traceLog.Append("hasNext: " + interactionRequestResponse.hasNext.ToString() + "\n");
      traceLog.Append("isError: " + interactionRequestResponse.isError.ToString() + "\n");
      traceLog.Append("isFinished: " + interactionRequestResponse.isFinished.ToString() + "\n");
      traceLog.Append("pageMaxSize: " + interactionRequestResponse.pageMaxSize.ToString() + "\n");
      traceLog.Append("pageNumber: " + interactionRequestResponse.pageNumber.ToString() + "\n");
      traceLog.Append("pageSize: " + interactionRequestResponse.pageSize.ToString() + "\n");
      if (interactionRequestResponse.scrollId != null)
      {
        traceLog.Append("scrollId: " + interactionRequestResponse.scrollId.ToString() + "\n");
      }
      else
      {
        traceLog.Append("scrollId: null\n");
      }
      if (interactionRequestResponse.ErrorMessage != null)
      {
        traceLog.Append("ErrorMessage: " + interactionRequestResponse.ErrorMessage.ToString() + "\n");
      }
      else
      {
        traceLog.Append("ErrorMessage: null\n");
      }
      log.DebugFormat("ContactDirectory : event " + nameEvent + "\n" + traceLog.ToString());
    }

    // Tracelog
    private void TraceLogEvent(IInteractionContentHandlingResponse interactionContentHandlingResponse, string nameEvent)
    {
      // Same null handling as the overload above; this one logs error state, completion and
      // content.
      if (interactionContentHandlingResponse == null)
      {
        log.DebugFormat("ContactHistory : event " + nameEvent + "object type IInteractionContentHandlingResponse = null");
        return;
      }
      StringBuilder traceLog=new StringBuilder();
      traceLog.Append("ErrorMessage: \n");
      traceLog.Append("isError: " + interactionContentHandlingResponse.isError.ToString() + "\n");
      traceLog.Append("isFinished: " + interactionContentHandlingResponse.isFinished.ToString() + "\n");
      traceLog.Append("interactionContent: " + interactionContentHandlingResponse.interactionContent.ToString() + "\n");
      if (interactionContentHandlingResponse.ErrorMessage != null)
      {
        traceLog.Append("ErrorMessage: " + interactionContentHandlingResponse.ErrorMessage.ToString() + "\n");
      }
      else
      {
        traceLog.Append("ErrorMessage: null\n");
      }
      log.DebugFormat("ContactHistory : event " + nameEvent + "\n" + traceLog.ToString());
    }

    /// <summary>
    /// Returns the view to an empty result. Counters go to 0 and the summary reads "0 - 0 of 0".
    /// The table rows, the three hashtables, the graphic list, the selection and the model's
    /// current contact are cleared. Finally the four paging buttons are disabled with mask 0x1B00.
    /// </summary>
    private void ClearListOrGridViewAndCounter()
    {
      LanguageDictionary LanguageDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      string SummaryFoundFormat = LanguageDict.Translate("Contacts.ContactHistoryView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;
      IndexPage = 0;
      MaxRows = 0;
      IsTotalCountAvailable = false;
      HasNext = false;
      NbPage = 0;
      SummaryFound = string.Format(SummaryFoundFormat, "0", "0", "0");
      TotalContactFound = 0;
      tbl.Rows.Clear();
      HasTab.Clear();
      HasTabInteractionIdToType.Clear();
      HasTabInteractionIdToTypeId.Clear();
      _ListViewContactGraphic.Clear();

      selectedInteraction = null;

      Model.ClearIWContactCurrent();

      if (ModeTreeView == ModeListView.GridView)
      {
        // Rebinds the grid to the emptied table so the visible rows disappear at once.
        GridViewContact.DataContext = tbl.DefaultView;
      }

      if (ModeTreeView == ModeListView.TreeView)
      {
        // Both tree collections are cleared only in tree mode and only when they exist.
        if (Model.InteractionItems != null)
        {
          Model.InteractionItems.Clear();
        }
        if (Model.InteractionItemsConstruction != null)
        {
          Model.InteractionItemsConstruction.Clear();
        }
      }
      // Runs after selectedInteraction is set to null, so the button state is computed against the
      // cleared selection.
      EnabledButtonOpenMarkDonePrint();

      ulong control = MsgControlButtonEnd | MsgControlButtonNext | MsgControlButtonPrev | MsgControlButtonRewind;
      AllowActionToCommand(false, control);
    }

    /// <summary>
    /// Every flag is tested independently, and only the controls whose bits are set get IsEnabled =
    /// enabled. For example, false with 0x1B00 turns off Rewind, Prev, Next and End only. The
    /// advanced search button ignores enabled, follows Model.IsAdvancedSearchEnabled and is skipped
    /// when Model is null.
    /// </summary>
    public void AllowActionToCommand(bool enabled, ulong selectControl)
    {
      // Logs the mask in hexadecimal; MsgControlAll appears as 0x3FFFFF.
      string hexaValue = "0x"+selectControl.ToString("X");
      log.InfoFormat("AllowActionToCommand={0} [{1}]in ContactDirectory", enabled.ToString(), hexaValue);
      // Changing specific value
      if ((selectControl & MsgControlActionToContact) ==
          MsgControlActionToContact)
      {
        AllowCommandActionToContact = enabled;
      }

      if ((selectControl & MsgControlButtonAdvancedSearchIfEnabled) ==
          MsgControlButtonAdvancedSearchIfEnabled && Model != null)
      {
        if (Model.IsAdvancedSearchEnabled == true)
        {
          buttonShowAdvancedSearch.IsEnabled = true;
        }
        else
        {
          buttonShowAdvancedSearch.IsEnabled = false;
        }
      }

      #region Putting value in screen
      if ((selectControl & MsgControlButtonAndConditionActivation) ==
          MsgControlButtonAndConditionActivation)
      {
        ButtonMatchAllCondition.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlButtonOrConditionActivation) ==
          MsgControlButtonOrConditionActivation)
      {
        ButtonMatchAnyCondition.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlButtonAddCondition) ==
          MsgControlButtonAddCondition)
      {
       SearchButton.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlButtonMoreCriteria) ==
          MsgControlButtonMoreCriteria)
      {
        SplitButtonMoreCriteriaAction.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlListViewConditionEnabled) ==
          MsgControlListViewConditionEnabled)
      {
        ListViewConditionToSearch.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlButtonListVewGridView) ==
          MsgControlButtonListVewGridView)
      {
        ButtonListVewGridView.IsEnabled = enabled;
        // Under the visual-impairment profile, a focused button is switched back on right after
        // being disabled.
        KeepControlEnabled(ButtonListVewGridView);
      }

      if ((selectControl & MsgControlTreeViewEnabled) ==
          MsgControlTreeViewEnabled)
      {
        interactionsTreeView.IsEnabled = enabled;
      }
      if ((selectControl & MsgControlGridViewEnabled) ==
          MsgControlGridViewEnabled)
      {
        GridViewContact.IsEnabled = enabled;
      }

      if ((selectControl & MsgControlButtonRewind) ==
          MsgControlButtonRewind)
      {
        ButtonRewind.IsEnabled = enabled;
        KeepControlEnabled(ButtonRewind);
      }

      if ((selectControl & MsgControlButtonPrev) ==
          MsgControlButtonPrev)
      {
        ButtonPrev.IsEnabled = enabled;
        KeepControlEnabled(ButtonPrev);
      }

      if ((selectControl & MsgControlButtonNext) ==
          MsgControlButtonNext)
      {
        ButtonNext.IsEnabled = enabled;
        KeepControlEnabled(ButtonNext);
      }

      if ((selectControl & MsgControlButtonEnd) ==
          MsgControlButtonEnd)
      {
        ButtonEnd.IsEnabled = enabled;
        KeepControlEnabled(ButtonEnd);
      }

      if ((selectControl & MsgControlButtonComboMaxRow) ==
          MsgControlButtonComboMaxRow)
      {
        ComboNbRows.IsEnabled = enabled;
        KeepControlEnabled(ComboNbRows);
      }
      if ((selectControl & MsgcontrolSlider) ==
          MsgcontrolSlider)
      {
        SliderPeriod.IsEnabled = enabled;
        KeepControlEnabled(SliderPeriod);
      }
      if ((selectControl & MsgControlButtonOpenMediaInGrid) ==
          MsgControlButtonOpenMediaInGrid)
      {
        SplitButtonFilterShowTypeInteractions.IsEnabled = enabled;
        KeepControlEnabled(SplitButtonFilterShowTypeInteractions);
      }
      // In the visual-impairment profile, Prev and Rewind are kept in step: when they differ on a
      // single page or page 1, both are disabled, focus moves to PageDetail and the method returns
      // before the Next check.
      if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
      {
        if (ButtonPrev.IsEnabled != ButtonRewind.IsEnabled)
        {
          if (NbPage == 1 || IndexPage == 1)
          {
            ButtonPrev.IsEnabled = false;
            ButtonRewind.IsEnabled = false;
            Keyboard.Focus(PageDetail);
            return;
          }
        }
        // Next is disabled when a page count exists but there is no next page, and focus moves to
        // the page detail field.
        if (ButtonNext.IsEnabled == true && 0 != NbPage && !(HasNext))
        {
          ButtonNext.IsEnabled = false;
          Keyboard.Focus(PageDetail);
        }
      }

      #endregion
    }

    /// <summary>
    /// Only under the visual-impairment profile, a control that holds keyboard focus is set back to
    /// enabled. A disabled WPF control cannot keep keyboard focus, so this stops focus from being
    /// lost.
    /// </summary>
    private void KeepControlEnabled(Control control)
    {
      if (control != null)
      {
        if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
        {
          if (control.IsKeyboardFocused == true)
          {
            control.IsEnabled = true;
          }
        }
      }
    }

    /// <summary>
    /// Recomputes NbPage and the range summary in one of three cases: results without a total,
    /// results with a total, or no results.
    /// </summary>
    public void UpdatePage()
    {
      LanguageDictionary LanguageDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      string SummaryFoundFormat = LanguageDict.Translate("Contacts.ContactHistoryView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;

      // Without a total, NbPage equals the current page and the end of the range comes from the
      // rows actually shown.
      if (TotalContactFound > 0 && IsTotalCountAvailable == false)
      {
        // Search ok
        // No total contact
        if (string.IsNullOrEmpty(ComboBoxMaxRows.Selection) == false)
        {
          // NB page
          NbPage = IndexPage;
        }

        if (!string.IsNullOrEmpty(SummaryFoundFormat) && !string.IsNullOrEmpty(ComboBoxMaxRows.Selection))
        {
          // int.Parse throws if the selected page size is empty or not numeric. This branch checks
          // the format and that a selection exists.
          int mcnt = int.Parse(ComboBoxMaxRows.Selection);
          // Page 2 with a page size of "50", 50 rows and a next page gives "51 - 100 of 100+"; the
          // "+" is dropped when there is no next page.
          int minobj = 0;
          if (IndexPage > 0)
          {
            minobj = ((IndexPage - 1)*mcnt);
          }

          int minobjDisp = minobj + 1;
          int maxobjDisp = minobjDisp + MaxRows - 1;

          // Display Total
          if (HasNext)
          {
            SummaryFound = string.Format(SummaryFoundFormat, minobjDisp.ToString(), maxobjDisp.ToString(), maxobjDisp.ToString() + "+");
          }
          else
          {
            SummaryFound = string.Format(SummaryFoundFormat, minobjDisp.ToString(), maxobjDisp.ToString(), maxobjDisp.ToString());
          }
        }
        else
        {
          // With no page-size selection or no format, the summary falls back to zeros.
          NbPage = 0;
          SummaryFound = string.Format(SummaryFoundFormat, "0", "0", "0");
        }
        return;
      }

      // With a known total, the page count is rounded up: 120 results at 50 per page gives 3
      // pages.
      if (TotalContactFound > 0 && IsTotalCountAvailable == true)
      {
        // Search ok
        // total available
        if (string.IsNullOrEmpty(ComboBoxMaxRows.Selection) == false)
        {
          // NB Page
          int mcnt = int.Parse(ComboBoxMaxRows.Selection);
          // A page size of 0 skips the division and leaves NbPage unchanged.
          if (mcnt > 0)
          {
            NbPage = (int) Math.Ceiling(((double) TotalContactFound)/((double) mcnt));
          }
        }

        if (!string.IsNullOrEmpty(SummaryFoundFormat) && !string.IsNullOrEmpty(ComboBoxMaxRows.Selection))
        {
          int mcnt = int.Parse(ComboBoxMaxRows.Selection);
          int minobj = 0;
          if (IndexPage > 0)
          {
            minobj = ((IndexPage - 1) * mcnt);
          }

          int minobjDisp = minobj + 1;
          // The range end is clipped to the total: page 3 of 120 at 50 per page shows "101 - 120
          // of 120".
          int maxobjDisp = minobj + mcnt;
          if (maxobjDisp > TotalContactFound)
          {
            maxobjDisp = TotalContactFound;
          }

          // Display Total
          SummaryFound = string.Format(SummaryFoundFormat, minobjDisp.ToString(), maxobjDisp.ToString(), TotalContactFound.ToString());

        }
      }
      else
      {
        // Search with no result
        NbPage = 0;
        // Reached when TotalContactFound is 0 or less, whatever the total-count flag says.
        SummaryFound = string.Format(SummaryFoundFormat, "0", "0", "0");
      }
    }

    /// <summary>
    /// Creates a new "ListContact" table and adds one grid column per model field. The header shows
    /// FieldName, while DisplayName is passed only to the text template. Sortable field names are
    /// recorded, and each column's template is chosen from its key. The grid is then pointed at the
    /// view and at the table.
    /// </summary>
    public void InitDataTable2()
    {
      tbl = new DataTable("ListContact");

      IContactAttributeField[] ContactFields = Model.GetDisplayAttributFieldContactsInGrid();
      GridView gview = GridViewContact.View as GridView;
      for (int i = 0; i < ContactFields.Length; i++)
      {
        string columnHeaderDisplayName = ContactFields[i].DisplayName;
        GridViewColumn gviewcol = new GridViewColumn();

        GridViewColumnHeader grdheader = new GridViewColumnHeader();
        if (ContactFields[i].IsSortable)
        {
          // listHeaderSortable is appended to, not reset, so it keeps names from any earlier call.
          listHeaderSortable.Add(ContactFields[i].FieldName);
        }

        grdheader.HorizontalContentAlignment = MyAlignement.GetHorizontalAlignment(ContactFields[i].DisplayType);
        grdheader.Content = ContactFields[i].FieldName.ToString();
        gviewcol.Header = grdheader;
        DataTemplate ct = null;
        // Columns[i] below must be the column just added, which holds only when the view had no
        // columns before this loop.
        gview.Columns.Add(gviewcol);

        string strColumnKey = ContactFields[i].FieldName.ToString();

        if (strColumnKey == "MediaTypeId")
        {
          ct = CreateTemplateIconTypeMedia(gviewcol, gview, strColumnKey);
          // The media icon template is assigned only when one could be created; otherwise the
          // column keeps no cell template.
          if (ct != null)
          {
            gview.Columns[i].CellTemplate = ct;
          }
        }
        else if (strColumnKey == PhoneNumber)
        {
          ct = CreateTemplatePhoneNumber(gviewcol, gview);
          gview.Columns[i].CellTemplate = ct;
        }
        else if(strColumnKey == EmailAddress)
        {
          ct = CreateTemplateEmailAddress(gviewcol, gview);
          gview.Columns[i].CellTemplate = ct;
        }
        else
        {
          // All other templates
          ct = CreateTemplateTextBlock(gviewcol, gview, strColumnKey, MyAlignement.GetTextAlignment(ContactFields[i].DisplayType), 100, columnHeaderDisplayName);
          gview.Columns[i].CellTemplate = ct;
        }
        // A repeated field name adds another grid column but only one table column, all cells
        // holding strings.
        if (!(tbl.Columns.Contains(ContactFields[i].FieldName)))
        {
          tbl.Columns.Add(ContactFields[i].FieldName, typeof(string));
        }
      }
      GridViewContact.View = gview;
      GridViewContact.DataContext = tbl;
    }

    #endregion
  }
}
