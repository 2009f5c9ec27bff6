/*
 * Hosts the contact directory screen: it builds the list and grid views of contacts, pages through
 * search results and turns its buttons on and off as a request moves along. The view model raises
 * EventNotifyPropChanged, and that handler runs on the UI thread. When a request reports
 * isFinished, the handler reads the paging data from the response (page number, page size, whether
 * a next page or a total count exists) into the view's counters. It then works out a bit mask of
 * the controls to enable and passes it to AllowActionToCommand. UpdatePage turns the same counters
 * into the page count and the localized "first - last of total" summary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using System.Collections;
using System.Data;

using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Contacts.Requests;
using System.Threading;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using System.Windows.Markup;
using Torravan.Desktop.Modules.Contacts.Attributes;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Enterprise.Model;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.GraphicContact;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public partial class ContactDirectoryView : System.Windows.Controls.UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Name given to the first column of every grid built by GetDisplayFieldContactsInGrid,
        /// ahead of the configured attribute columns.
        /// </summary>
        protected const string DefaultMedia = "Id";

        private IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;
        private readonly ILogger log;
        private readonly IAgent agent;
        private readonly ICommandManager commandManager;

        /// <summary>
        /// Starts as null in the constructor.
        /// </summary>
        public IMemoSearch memoSearch;
        /// <summary>
        /// Created empty in the constructor, before InitializeComponent.
        /// </summary>
        private ObservableCollection<IAdvancedSearchContact> _ConditionToSearchValueList;

        /// <summary>
        /// Both sources are read from the control's Resources after InitializeComponent has loaded
        /// the XAML.
        /// </summary>
        protected System.Windows.Data.CollectionViewSource listConditionToSearch;
        protected System.Windows.Data.CollectionViewSource listingDataView;
        protected System.Windows.Data.CollectionViewSource listingContactDirectoryView;
        protected DataTable tbl;

        /// <summary>
        /// These menu labels are filled in by InitLabel from the current culture's dictionary, and
        /// InitLabel fills them again whenever the language changes.
        /// </summary>
        private string LabelMenuItemCall;
        private string LabelMenuItemSendInstantMessage;
        private string LabelMenuItemStartVideoCall;
        private string LabelMenuItemNewEmail;
        private string LabelMenuItemNewSms;
        private string LabelMenuItemMerge;
        private string LabelMenuItemUndoMerge;
        private string LabelMenuItemModeListView;
        private string LabelMenuItemModeGridView;
        private string LabelMenuItemShowDetailsPaneRight;
        private string LabelMenuItemShowDetailsPanelBottom;
        private string LabelMenuItemHideDetailsPanel;

        /// <summary>
        /// Set by flag 1 of AllowActionToCommand. It is true only when the command is enabled and
        /// UCSConnectionOn is also true.
        /// </summary>
        private bool AllowCommandActionToContact;
        /// <summary>
        /// Copied from ContactsOptions at construction. When it is false, the End button stays
        /// disabled and LastPageAvailable is collapsed.
        /// </summary>
        private bool OptionLastPageAvailable;

        private SubscriptionToken subscriptionTokenActionEventHandler;
        private SubscriptionToken subscriptionActivatedView;
        private System.Threading.Timer showContactInformationTimer;
        private IIWContact selectedContact;
        private IIWContact WContactForMerging;
        private InteractionToMerge InteractionIdToMerge;
        private string PutFocusToControl;
        private ContextMenuSelected contextMenuSelected;
        protected bool UCSInitialized;
        protected UIElement memoControlStartSearch;
        private System.Windows.Controls.GridViewColumn lastColumnSorted;
        private bool isOpenedProtocol;

        public ContactDirectoryView(IUnityContainer container
            , IViewManager viewManager
            , ILogger log
            , IContactDirectoryViewModel viewModel
            , IEventAggregator aggregator
            , IAgent agent
            , ICommandManager commandManager
        )
        {

            // The view model gets a reference back to this view before the XAML is loaded, so it
            // can reach the view during InitializeComponent.
            Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            this.aggregator = aggregator;
            this.agent = agent;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("ContactDirectoryView");
            this.log.Debug("ContactDirectoryView()");

            Model.View = this;
            memoSearch = null;
            _ConditionToSearchValueList = new ObservableCollection<IAdvancedSearchContact>();
            InitializeComponent();
            // The enabled modes are taken from the options only when nothing has set them yet.
            if (enabledListViewModes == null)
            {
                enabledListViewModes = ContactsOptions.Default.DirectoryEnabledModes;
            }

            ModeContactDirectoryView = ModeContactDirectory.ModeContactDirectoryViewDefault;
            if (ContactsOptions.Default != null)
            {
                this.ModeListView = ContactsOptions.Default.DirectoryDefaultMode;
            }
            else
            {
                this.ModeListView = ModeListView.ListView;
            }


            // These resource lookups must follow InitializeComponent, because the Resources
            // dictionary is filled from the XAML at that point.
            listConditionToSearch = (System.Windows.Data.CollectionViewSource)(this.Resources["listConditionToSearch"]);
            listingDataView = (System.Windows.Data.CollectionViewSource)(this.Resources["listingDataView"]);

            //Minsize (Height,width) in the windowXml
            MinSizeBase = new Size(this.Width, this.Height);
            // Width and Height still hold the sizes set in the XAML here, so they are saved as the
            // minimum size before being cleared.
            MinSize = new MSize()
            {
                Width = this.Width,
                Height = this.Height
            };

            // Setting NaN turns the fixed XAML size into automatic sizing, so the control then
            // fills its host.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            InitLabel();
            // The subscription is made only when the model is the concrete
            // ContactDirectoryViewModel, because the event is declared on that class.
            ContactDirectoryViewModel contactDirectoryViewModel = Model as ContactDirectoryViewModel;
            if (contactDirectoryViewModel != null)
            {
                contactDirectoryViewModel.EventNotifyPropChanged += contactDirectoryViewModel_EventNotifyPropChanged;
            }
            // Paging starts with no next page and no total count; later results are read from each
            // finished response.
            AllowCommandActionToContact = true;
            HasNext = false;
            IsTotalCountAvailable = false;
            if (ContactsOptions.Default != null)
            {
                OptionLastPageAvailable = ContactsOptions.Default.ContactDirectoryLastPageAvailable;
            }
            if (!OptionLastPageAvailable)
            {
                LastPageAvailable = Visibility.Collapsed;
            }

            // A new contact can be created right away, while delete and the extra actions stay
            // disabled.
            this.buttonDeleteContact.IsEnabled = false;
            this.buttonNewContact.IsEnabled = true;
            this.SplitButtonMoreAction.IsEnabled = false;

            // Next, End, Prev and Rewind are disabled because no page has been loaded yet.
            InitButtonMovePage();
         }

        /// <summary>
        /// Passes the size through the shared converter r with no parameter or culture. Unboxing
        /// the result as Double throws if the converter returns null or a value of another type.
        /// </summary>
        private Double ConvertSizes(Double originalSize)
        {
            Double returned = originalSize;
            var newSize = r.Convert(originalSize, null, null, null);

            returned = (Double)newSize;

            return returned;
        }

        #region MinSize (Height,Width)

        private MSize _MinSize;
        /// <summary>
        /// Each assignment raises PropertyChanged, even when the value has not changed, so bindings
        /// to MinSize always re-read it.
        /// </summary>
        public MSize MinSize {
            get
            {
                return _MinSize;
            }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        #endregion

        public String SubRoom
        {
            get { return subRoom; }
            // The value is stored locally and also passed on to the model when a model exists.
            set
            {
                subRoom = value;
                if (Model != null && this.Model != null)
                {
                    Model.SubRoom = value;
                }
            }
        }
         private String subRoom;

        /// <summary>
        /// Reloads the translated labels when the culture or the dictionary changes. Other property
        /// changes are ignored.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" ||
                e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
            }
        }

        private void InitButtonMovePage()
        {
            // The four paging flags add up to 6912. Only those controls are disabled, and every
            // other control keeps its current state.
            UInt64 allowActionValue = 0;
            allowActionValue |= 2048UL; // "ButtonNext"
            allowActionValue |= 4096UL; // "ButtonEnd"
            allowActionValue |= 512UL; // "ButtonPrev"
            allowActionValue |= 256UL; // "ButtonRewind"
            AllowActionToCommand(false, allowActionValue);
        }

        protected void InitLabel()
        {
            // Each Translate call gets a key, the target property name and an English fallback.
            // The "as string" cast leaves a label null if the dictionary returns something other
            // than a string.
            Tomers.WPF.Localization.LanguageDictionary dictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);

            LabelMenuItemCall = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemPhoneCall", "String",  "Call", typeof(string)) as string;
            LabelMenuItemSendInstantMessage = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemSendInstantMessage", "String", "Send an Instant Message", typeof(string)) as string;
            LabelMenuItemStartVideoCall = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemStartVideoCall", "String",  "Start a Video Call", typeof(string)) as string;
            LabelMenuItemNewSms = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemNewSms", "String", "Create a new SMS", typeof(string)) as string;
            LabelMenuItemNewEmail = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemNewEmail", "String",  "Create a new E-mail", typeof(string)) as string;
            LabelMenuItemMerge = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemMerge",  "String", "Merge...", typeof(string)) as string;
            LabelMenuItemUndoMerge = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemUndoMerge", "String", "Undo Merge", typeof(string)) as string;
            LabelMenuItemModeListView = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemModeListView", "Header", "Show List View", typeof(string)) as string;
            LabelMenuItemModeGridView = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemModeGridView", "Header", "Show Grid View", typeof(string)) as string;
            LabelMenuItemShowDetailsPaneRight = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelRight", "Header", "Show Details Panel on Right", typeof(string)) as string;
            LabelMenuItemShowDetailsPanelBottom = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelBottom", "Header", "Show Details Panel on Bottom", typeof(string)) as string;
            LabelMenuItemHideDetailsPanel = dictionary.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string;


            // After the labels, the page detail binding and the range summary are refreshed, so
            // they are re-formatted in the new language too.
            OnPropertyChanged("NbPageDetail");

            UpdatePage();
        }

        public System.Windows.Controls.ListView GetListViewContact()
        {
            return this.ListViewContact;
        }

        public System.Windows.Controls.ListView GetGridViewContact()
        {
            return this.GridViewContact;
        }

        /// <summary>
        /// The handler may be called from a non-UI thread. In that case it queues itself on the
        /// dispatcher at Send priority and returns, and the second call runs the body.
        /// </summary>
        void contactDirectoryViewModel_EventNotifyPropChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new InfoEventHandler(contactDirectoryViewModel_EventNotifyPropChanged), sender, e);

                return;
            }

            InfoPropEventArgs infoPropEventArgs = e as InfoPropEventArgs;

            if (infoPropEventArgs != null)
            {
                // An error notice only resets the busy cursor. The paging controls are left alone
                // until isFinished arrives.
                if (infoPropEventArgs.PropertyName == "isError" || infoPropEventArgs.PropertyName == "ErrorMessage")
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;

                    return;
                }

                if (infoPropEventArgs.PropertyName == "isFinished")
                {

                    // Step 2 : Display Data
                    UInt64 allowActionValue = 4194303UL;
                    // 4194303 is the same mask used for "allowActionToCommand". It sets every bit
                    // that AllowActionToCommand tests, and the branches below clear the bits of
                    // controls that must stay disabled.
                    IContactRequestResponse contactRequestResponse = infoPropEventArgs.PropertyValue as IContactRequestResponse;
                    if (contactRequestResponse != null)
                    {
                        this.TraceLogEvent(contactRequestResponse, "isFinished");
                        if (contactRequestResponse.isError)
                        {
                            // On error the lists and counters are emptied, the four paging buttons
                            // are cleared from the mask, and every other control in the mask is
                            // enabled again.
                            this.ClearListOrGridViewAndCounter();
                            allowActionValue &= ~2048UL;
                            allowActionValue &= ~4096UL;
                            allowActionValue &= ~512UL;
                            allowActionValue &= ~256UL;
                            UpdatePage();

                            AllowActionToCommand(true, allowActionValue);
                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            // Force refresh error to manage correctly the left et top
                            // Not a workaround.
                            String savedText = this.ValueBasicSearch.Text;
                            // Adding a space and then restoring the saved text raises two text
                            // changes but leaves the value as it was.
                            this.ValueBasicSearch.Text += " ";
                            this.ValueBasicSearch.Text = savedText;

                            return;
                        }

                        // An empty page sets IndexPage to 0, and UpdatePage shows 0 for that.
                        if (contactRequestResponse.isError || (contactRequestResponse.pageSize == 0))
                        {
                            this.IndexPage = 0;
                        }
                        else
                        {
                            this.IndexPage = contactRequestResponse.pageNumber;
                        }
                       
                        this.MaxRows = contactRequestResponse.pageSize;
                        this.IsTotalCountAvailable = contactRequestResponse.isTotalCountAvailable;
                        this.HasNext = contactRequestResponse.hasNext;
                        if (!this.HasNext)
                        {
                            // With no next page, the Next button is left out of the enabled set.
                            allowActionValue &= ~2048UL;
                        }

                        if (this.IsTotalCountAvailable)
                        {
                            this.TotalContactFound = (Int32)contactRequestResponse.totalCount;
                        }
                        else
                        {
                            // Without a server total, the count is estimated from earlier full
                            // pages plus the rows on this page. For page 3 with pageMaxSize 20 and
                            // 15 rows: FirstRec = 40, so 55.
                            int FirstRec = 0;
                            if (IndexPage > 1)
                            {
                                FirstRec = (IndexPage - 1) * contactRequestResponse.pageMaxSize;
                            }
                            this.TotalContactFound = FirstRec + this.MaxRows;
                        }

                        // End needs a next page, a known total and the option turned on. If any of
                        // the three is missing, End is left disabled.
                        if ((!HasNext) || (!IsTotalCountAvailable) || (!OptionLastPageAvailable))
                        {
                            allowActionValue &= ~4096UL;
                        }
                        // On the first page, or when no page is shown, Prev and Rewind stay
                        // disabled.
                        if (IndexPage <= 1)
                        {
                            allowActionValue &= ~512UL;
                            allowActionValue &= ~256UL;
                        }
                        UpdatePage();

                        AllowActionToCommand(true, allowActionValue);
                    }
                    // Only the visible view is scrolled back to its first row, so each new page
                    // starts at the top.
                    if (this.GridViewContact != null && this.GridViewContact.Visibility == System.Windows.Visibility.Visible && this.GridViewContact.Items.Count != 0)
                    {
                        var firstItem = this.GridViewContact.Items.GetItemAt(0);
                        if (firstItem != null)
                        {
                            this.GridViewContact.ScrollIntoView(firstItem);
                        }
                    }
                    if (this.ListViewContact != null && this.ListViewContact.Visibility == System.Windows.Visibility.Visible && this.ListViewContact.Items.Count != 0)
                    {
                        var firstItem = this.ListViewContact.Items.GetItemAt(0);
                        if (firstItem != null)
                        {
                            this.ListViewContact.ScrollIntoView(firstItem);
                        }

                    }
                    SelectedFirstElementIfOnceElementExisting();

                    // The busy cursor is cleared only once the response says the request is
                    // finished.
                    if (contactRequestResponse != null && contactRequestResponse.isFinished)
                    {

                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
                else if (infoPropEventArgs.PropertyName == "allowActionToCommand" && infoPropEventArgs.PropertyValue is bool)
                {
                    // A plain boolean toggles every control bit at once.
                    AllowActionToCommand((bool)infoPropEventArgs.PropertyValue, 4194303UL);
                }
            }
        }

        private void TraceLogEvent(IContactRequestResponse contactRequestResponse, String nameEvent)
        {
            // A null response is still logged, so the event is recorded in the trace.
            if (contactRequestResponse == null)
            {
                this.log.DebugFormat("ContactDirectory : event " + nameEvent + "object type IContactRequestResponse = null");
                return;
            }

            // Every response field goes on its own line, and null scrollId or ErrorMessage values
            // are written as "null".
            String traceLogEvent = "hasNext: " + contactRequestResponse.hasNext.ToString() + "\n"; ;
            traceLogEvent += "isError: " + contactRequestResponse.isError.ToString() + "\n";
            traceLogEvent += "isFinished: " + contactRequestResponse.isFinished.ToString() + "\n";
            traceLogEvent += "isTotalCountAvailable: " + contactRequestResponse.isTotalCountAvailable.ToString() + "\n";
            traceLogEvent += "pageMaxSize: " + contactRequestResponse.pageMaxSize.ToString() + "\n";
            traceLogEvent += "pageNumber: " + contactRequestResponse.pageNumber.ToString() + "\n";
            traceLogEvent += "pageSize: " + contactRequestResponse.pageSize.ToString() + "\n";
            traceLogEvent += "totalCount: " + contactRequestResponse.totalCount.ToString() + "\n";
            if( contactRequestResponse.scrollId != null)
            {
                traceLogEvent += "scrollId: " + contactRequestResponse.scrollId.ToString() + "\n";
            }
            else
            {
                traceLogEvent += "scrollId: null\n";
        }

            if (contactRequestResponse.ErrorMessage!= null)
            {
                traceLogEvent += "ErrorMessage: " + contactRequestResponse.ErrorMessage.ToString()  + "\n"; 
            }
            else
            {
                traceLogEvent += "ErrorMessage: null\n";
            }

            this.log.Debug("ContactDirectory : event " + nameEvent + "\n" + traceLogEvent);
        }

        /// <summary>
        /// Resets every paging counter to zero and empties the table, the hashtable and the graphic
        /// contacts. The table must already exist, because tbl is used here without a null check.
        /// The visible mode's data context is then set again to the emptied source.
        /// </summary>
        private void ClearListOrGridViewAndCounter()
        {
            this.IndexPage = 0; 
            this.MaxRows = 0;
            this.IsTotalCountAvailable = false;
            this.HasNext = false; 
            this.NbPage = 0;
            this.TotalContactFound = 0;
            this.tbl.Rows.Clear();
            this.HasTab.Clear();
            DestroyGraphicContacts();
            this._ListViewContactGraphic.Clear(); 
                if (this.ModeListView == ModeListView.GridView)
                {
                this.GridViewContact.DataContext = tbl.DefaultView;
                }
            if (this.ModeListView == ModeListView.ListView)
            {
                ListViewDataContext = this._ListViewContactGraphic;
            }
        }

        /// <summary>
        /// Each bit of selectControl stands for one control, and controls whose bits are clear keep
        /// their state. For example, 2048 | 4096 with enabled false disables only Next and End.
        /// </summary>
        public void AllowActionToCommand(bool  enabled, UInt64 selectControl)
        {
            //Trace
            String traceEnabled = "0x" + selectControl.ToString("X");
            this.log.InfoFormat("AllowActionToCommand={0} [{1}]in ContactDirectory", enabled.ToString(), traceEnabled);

            // Button BasicSearch
            if ((selectControl & 1UL) == 1UL)
            {
                this.AllowCommandActionToContact = enabled & this.UCSConnectionOn;
            }
            // Button AdvancedSearch (In/Out)
            if ((selectControl & 4UL) == 4UL)
            {
                this.buttonShowAdvancedSearch.IsEnabled = enabled;
            }

            // Button AllCondition in AdvancedSearch
            if ((selectControl & 65536UL) == 65536UL)
            {
                this.ButtonMatchAllCondition.IsEnabled = enabled;
            }

            // Button AnyCondition in AdvancedSearch
            if ((selectControl & 131072UL) == 131072UL)
            {
                this.ButtonMatchAnyCondition.IsEnabled = enabled;
            }

            // Button LeftRightBottom (change/show Panel)
            if ((selectControl & 8UL) == 8UL)
            {
                this.ButtonPanelHideOrShowLeftOrShowBottom.IsEnabled = enabled;
            }
            // Button SearchButton in Advanced mode
            if ((selectControl & 16384UL) == 16384UL)
            {
                this.SearchButton.IsEnabled = enabled;
            }
            // Button "Add" SplitButton in AdvancedSearch 
            if ((selectControl & 32768UL) == 32768UL)
            {
                this.SplitButtonAddConditionAdvanced.IsEnabled = enabled;
            }
            // ListViewConditionToSearch in Advanced mode
            if ((selectControl & 16UL) == 16UL)
            {
                this.ListViewConditionToSearch.IsEnabled = enabled;
            }
            // Button ListView/GridView
            if ((selectControl & 32UL) == 32UL)
            {
                this.ButtonListVewGridView.IsEnabled = enabled;
                // Under the accessibility profile, KeepControlEnabled can turn a focused control
                // back on right after it was disabled here.
                this.KeepControlEnabled(this.ButtonListVewGridView);
            }
            // ListViewContact
            if ((selectControl & 64UL) == 64UL)
            {
                this.ListViewContact.IsEnabled = enabled;
                this.KeepControlEnabled(this.ListViewContact);
            }
            // GridViewContact
            if ((selectControl & 128UL) == 128UL)
            {
                this.GridViewContact.IsEnabled = enabled;
                this.KeepControlEnabled(this.GridViewContact);
            }
            // ButtonRewind
            if ((selectControl & 256UL) == 256UL)
            {
                this.ButtonRewind.IsEnabled = enabled;
                this.KeepControlEnabled(this.ButtonRewind);
            }
            // ButtonPrev
            if ((selectControl & 512UL) == 512UL)
            {
                this.ButtonPrev.IsEnabled = enabled;
                this.KeepControlEnabled(this.ButtonPrev);
            }
            // Textbox PageNumber
            if ((selectControl & 1024UL) == 1024UL)
            {
                this.PageNumber.IsEnabled = enabled;
            }
            // ButtonNext
            if ((selectControl & 2048UL) == 2048UL)
            {
                this.ButtonNext.IsEnabled = enabled;
                this.KeepControlEnabled(this.ButtonNext);
            }
            // ButtonEnd
            if ((selectControl & 4096UL) == 4096UL)
            {
                this.ButtonEnd.IsEnabled = enabled;
                this.KeepControlEnabled(this.ButtonEnd);
            }
            // Combo Nb Rows
            if ((selectControl & 8192UL) == 8192UL)
            {
                this.ComboNbRows.IsEnabled = enabled;
                this.KeepControlEnabled(this.ComboNbRows);
            }


            // The accessibility profile runs after the flags are applied. If Prev and Rewind
            // disagree while on page 1 or with a single page, both are disabled, focus moves to
            // PageDetail, and the method returns before the Next check.
            if (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityVisualImpairmentProfile == true)
            {
                if (this.ButtonPrev.IsEnabled != this.ButtonRewind.IsEnabled)
                {
                    if ((this.NbPage == 1) ||
                        (this.IndexPage == 1))
                    {
                        this.ButtonPrev.IsEnabled = false;
                        this.ButtonRewind.IsEnabled = false;
                        Keyboard.Focus(this.PageDetail);
                        return;
                    }
                }

                // Next is turned off when pages exist but no next page does, and focus moves to
                // the page detail so it is not stranded on a disabled button.
                if ((this.ButtonNext.IsEnabled) &&
                    (this.NbPage != 0) &&
                    (this.HasNext == false))
                {
                    this.ButtonNext.IsEnabled = false;
                    Keyboard.Focus(this.PageDetail);
                }
            }
        }

        /// <summary>
        /// Under the visual-impairment profile, a control that holds keyboard focus is kept enabled
        /// so that focus is not lost. Otherwise the control is left as it is.
        /// </summary>
        private void KeepControlEnabled(System.Windows.Controls.Control control)
        {

            if ((control != null) &&
                (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityVisualImpairmentProfile == true) &&
                (control.IsKeyboardFocused == true))
            {
                control.IsEnabled = true;
                return;
            }
        }

        /// <summary>
        /// Sets NbPage and SummaryFound, with three cases: contacts without a server total,
        /// contacts with a total, and no contacts.
        /// </summary>
        public void UpdatePage()
        {
            Tomers.WPF.Localization.LanguageDictionary dico = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            // The format takes first row, last row and total; the English fallback is "{0} - {1}
            // of {2}".
            string result = dico.Translate("Contacts.ContactDirectoryView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;

            if (this.TotalContactFound > 0 && !this.IsTotalCountAvailable)
            {
                if (!string.IsNullOrEmpty(this.ComboBoxMaxRows.Selection))
                {
                    // Without a total, the page count is taken to be the current page.
                    this.NbPage = this.IndexPage;
                }

                if (!String.IsNullOrEmpty(result) && !string.IsNullOrEmpty(this.ComboBoxMaxRows.Selection))
                {
                    // int.Parse throws when the combo selection is not a number. This branch
                    // checks the translated format string and that the selection is not empty.
                    int nbRowsInPage = int.Parse(this.ComboBoxMaxRows.Selection);
                    int firstRec = 0;
                    if (IndexPage > 0)
                    {
                        firstRec = (IndexPage - 1) * nbRowsInPage;
                    }
                    // With "20" selected, IndexPage 3 and 15 rows, first = 41 and last = 55. When
                    // more pages exist, the total reads "55+".
                    int first = firstRec + 1;
                    int last = first + this.MaxRows - 1;
                    if (this.HasNext)
                    {
                        this.SummaryFound = string.Format(result, first.ToString(), last.ToString(), last.ToString() + "+");
                    }
                    else
                    { 
                        this.SummaryFound = string.Format(result, first.ToString(), last.ToString(), last.ToString());
                    }
                }
                else
                {
                    // This runs when the translated format or the combo selection is empty, and
                    // the summary is reset.
                    this.NbPage = 0;
                    // Both placeholders and counters are reset to zero here.
                    this.SummaryFound = string.Format(result, "0", "0", "0");
                }
            }
            else
                if (this.TotalContactFound > 0 && this.IsTotalCountAvailable)
                {
                    // If the combo is missing, NbPage and SummaryFound keep their previous values.
                    if (ComboBoxMaxRows != null)
                    {
                        if (!string.IsNullOrEmpty(this.ComboBoxMaxRows.Selection))
                        {
                            int nbRowsInPage = int.Parse(this.ComboBoxMaxRows.Selection);
                            if (nbRowsInPage > 0)
                            {
                                // The page count is rounded up. For example, 137 contacts at 20
                                // rows give Ceiling(6.85) = 7 pages, and a page size of 0 or less
                                // leaves NbPage as it was.
                                int NbPageTemp = (int) Math.Ceiling((double)this.TotalContactFound / (double)nbRowsInPage);
                                this.NbPage = NbPageTemp;
                            }
                        }

                        if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(this.ComboBoxMaxRows.Selection))
                        {
                            int nbRowsInPage = int.Parse(this.ComboBoxMaxRows.Selection);
                            int firstRec = 0;
                            if (IndexPage > 0)
                            {
                                firstRec = (IndexPage - 1) * nbRowsInPage;
                            }
                            int first = firstRec + 1;
                            int last = first + this.MaxRows - 1;
                            // The total here is the exact count reported by the server.
                            this.SummaryFound = string.Format(result, first.ToString()
                                                                    , last.ToString()
                                                                    , this.TotalContactFound.ToString());
                        }
                    }

                }
                else
                {
                    // No contacts found, so the count and summary are both zero.
                    this.NbPage = 0;
                    this.SummaryFound = string.Format(result, "0", "0", "0");
                }
        }

        public ColumnInfo[] GetDisplayFieldContactsInGrid()
        {
            // Builds the grid's column list: the "Id" column first, then each valid directory
            // column in the order given. Three fields give four columns; a null field list gives
            // an empty array.
            IContactAttributeField[] contactAttributeFields = this.Model.GetContactAttributes().GetValidDirectoryDisplayedColumns();
            int columnSize = 0;
            if (contactAttributeFields != null)
            {
                // The extra slot is for the leading DefaultMedia column.
                columnSize = contactAttributeFields.Length + 1;
            }

            ColumnInfo[] columns = new ColumnInfo[columnSize];
            if (columnSize > 0)
            {
                int incrementColumn = 0;
                columns[incrementColumn++] = new ColumnInfo()
                    {
                        Name = ContactDirectoryView.DefaultMedia,
                        Type = AttributeDisplayType.String
                    };

                foreach (IContactAttributeField contactAttributeField in contactAttributeFields)
                {
                    columns[incrementColumn++] = new ColumnInfo()
                        {
                            Name = contactAttributeField.FieldName,
                            Type = contactAttributeField.DisplayType
                        };
                }
            }
            return columns;
        }

        /// <summary>
        /// Graphic contact items that back the list mode; ClearListOrGridViewAndCounter empties
        /// them and binds the list to them again.
        /// </summary>
        private ObservableCollection<IGraphicContact> _ListViewContactGraphic = new ObservableCollection<IGraphicContact>();

        /// <summary>
        /// Cleared together with the table rows whenever the view is reset.
        /// </summary>
        protected Hashtable HasTab = new Hashtable();


        protected string PhoneNumber = "PhoneNumber";
        protected string SmsNumber = "SmsNumber";
        protected string EmailAddress = "EmailAddress";

        private string VOICEMEDIA = "voice";
        private string EMAILMEDIA = "email";
        private string SMSMEDIA = "sms";
        private string MMSMEDIA = "mms";

        private double MinWrapPanelWidth = 440.0;

        int PhoneNumberId = -1;
        int SmsNumberId = -1;
        int EmailAddressId = -1;

        /// <summary>
        /// The converter used by ConvertSizes to scale a size value.
        /// </summary>
        RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();

        public ObservableCollection<IIWContact> observableCollectionContactDirectory = new ObservableCollection<IIWContact>();

        public ObservableCollection<IIWContact> observableCollectionContactPrimaryDetail = new ObservableCollection<IIWContact>();
    }
}
