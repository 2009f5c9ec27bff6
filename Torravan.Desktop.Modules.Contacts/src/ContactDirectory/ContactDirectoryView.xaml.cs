/*
 * Builds the contact directory grid and connects the view to its model and to application events.
 * Create reads the Context dictionary to choose the sub-room and the alert section, hooks model,
 * aggregator, agent and language events, and then calls InitDataTable2. InitDataTable2 creates one
 * grid column and one DataTable column for each configured display field. The phone and email
 * cells get action buttons whose Tag is built from the row's own field and its DefaultMedia field.
 * Clicking a button finds the row with the matching first-column id, looks up the contact in
 * HasTab by that id, and passes it to the model's call, SMS or email method. Destroy undoes what
 * Create hooked up, including the event token Create obtained, so the two are meant to be called
 * as a pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public partial class ContactDirectoryView : UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        public void InitDataTable2()
        {
            // A new table replaces any earlier one on each call; its columns end up as one string
            // column per display field plus EnabledMakeCall, in the same order as the grid
            // columns.
            tbl = new DataTable("ListContact");
            ColumnInfo[] listcolumninfo = GetDisplayFieldContactsInGrid();
            List<string> columnsToKeep = new List<string>();
            foreach (ColumnInfo columninfo in listcolumninfo)
            {
                columnsToKeep.Add(columninfo.Name);
            }

            // Holds the DefaultMedia column when actions are not allowed; it is removed only after
            // the loop so that positions used by Columns[i] stay aligned while columns are still
            // being added.
            GridViewColumn allowIdColumn = null;
            var gridView = GridViewContact.View as GridView;
            // The index i is used both into listcolumninfo and into gridView.Columns, which lines
            // up only while the GridView starts this loop with no columns, because each column is
            // added just before Columns[i] is read.
            for (int i = 0; i < listcolumninfo.Length; i++)
            {
                GridViewColumn baseCharacteristics = new GridViewColumn();
                GridViewColumnHeader header = new GridViewColumnHeader();
                // The header alignment and content come from the field's type and name, and the
                // DataTable column later gets the same name, so cell bindings by name resolve
                // against each DataRowView.
                header.HorizontalContentAlignment = listcolumninfo[i].Type.GetHorizontalAlignment();
                header.Content = listcolumninfo[i].Name.ToString();
                baseCharacteristics.Header = header;
                DataTemplate cellDateTemplate = null;
                gridView.Columns.Add(baseCharacteristics);

                string columnName = listcolumninfo[i].Name.ToString();
                // With actions allowed, the DefaultMedia column gets a fixed 38-unit width and the
                // DefaultFirstHeader template; FindResource throws if that key cannot be found.
                if (columnName == DefaultMedia)
                {
                    if (Model.AreAllowedActions)
                    {
                        baseCharacteristics.Width = 38;
                        gridView.Columns[i].CellTemplate =
                            (DataTemplate) this.FindResource("DefaultFirstHeader");
                    }
                    else
                    {
                        allowIdColumn = baseCharacteristics;
                    }
                }
                else if (columnName == PhoneNumber)
                {
                    // Both ids point to the same phone column, and the phone and SMS click
                    // handlers only check that they are not -1.
                    PhoneNumberId = i;
                    SmsNumberId = i;
                    // Stays null when actions are not allowed, so CreateTemplateGenericMedia
                    // builds a text-only cell with no buttons.
                    List<DefButtonAction> listPhoneNumberAction = null;
                    if (Model.AreAllowedActions)
                    {
                        listPhoneNumberAction = new List<DefButtonAction>();
                        // The voice button is allowed by the canMakeCall task option, gets its
                        // visibility from the view's CanMakeCallVoice property, and passes
                        // MakeCall to FormatAction for its tooltip text.
                        listPhoneNumberAction.Add(
                            new DefButtonAction()
                            {
                                BindingGenericMediaIsCorrect = null,
                                AllowTask = (WindowsOptions.Default.Task)["InteractionWorkspace.Voice.canMakeCall"],
                                StringType = "PhoneNumber",
                                PathToolTip = null,
                                StrUriIcon = "Contact.Images.Media.Voice",
                                ConverterParameterFormatOption = "MakeCall",
                                CanMakeGenricMedia ="CanMakeCallVoice",
                                ClickHandlerGenericMedia = GridPhoneCall_Click
                            });
                        // The SMS button follows the same pattern with the canCreate SMS task, the
                        // CanMakeCallSms property and the MakeSms format option, and is placed
                        // after the voice button in the cell.
                        listPhoneNumberAction.Add(
                            new DefButtonAction()
                            {
                                BindingGenericMediaIsCorrect = null,
                                AllowTask = (WindowsOptions.Default.Task)["InteractionWorkspace.SMS.canCreate"],
                                StringType = "PhoneNumber",
                                PathToolTip = null,
                                StrUriIcon = "Contact.Images.Media.SMS",
                                ConverterParameterFormatOption = "MakeSms",
                                CanMakeGenricMedia = "CanMakeCallSms",
                                ClickHandlerGenericMedia = GridSmsCall_Click
                            });
                    }
                    cellDateTemplate = CreateTemplateGenericMedia(baseCharacteristics, gridView, "PhoneNumber", listPhoneNumberAction);
                    gridView.Columns[i].CellTemplate = cellDateTemplate;
                }
                else if (columnName == EmailAddress)
                {
                    // Recorded so that GridNewEmail_Click can refuse to act when no email column
                    // was configured, which it detects as -1.
                    EmailAddressId = i;
                    List<DefButtonAction> listEmailAction = null;
                    if (Model.AreAllowedActions)
                    {
                        listEmailAction = new List<DefButtonAction>();
                        // AllowTask is read from CanMakeNewEmail once, while the template is being
                        // built, whereas the button's visibility binding keeps following
                        // CanMakeNewEmail afterwards.
                        listEmailAction.Add(
                            new DefButtonAction()
                            {
                                BindingGenericMediaIsCorrect = null,
                                AllowTask = this.CanMakeNewEmail == Visibility.Visible ,
                                StringType = "EmailAddress",
                                PathToolTip = null,
                                StrUriIcon = "Contact.Images.Media.Email",
                                ConverterParameterFormatOption = "CreateNewOutboundEmail",
                                CanMakeGenricMedia = "CanMakeNewEmail",
                                ClickHandlerGenericMedia = GridNewEmail_Click
                            });
                    }
                    cellDateTemplate = CreateTemplateGenericMedia(baseCharacteristics, gridView, "EmailAddress", listEmailAction);
                    gridView.Columns[i].CellTemplate = cellDateTemplate;
                }
                else
                {
                    // Every other field gets a plain auto-width text cell, aligned according to
                    // its column type.
                    cellDateTemplate = CreateTemplateTextBlock(baseCharacteristics, gridView, listcolumninfo[i].Name.ToString(), listcolumninfo[i].Type.GetTextAlignment(), 100);
                    gridView.Columns[i].CellTemplate = cellDateTemplate;
                }
                tbl.Columns.Add(listcolumninfo[i].Name, typeof(string));
            }

            if (!Model.AreAllowedActions && allowIdColumn != null)
            {
                gridView.Columns.Remove(allowIdColumn);
            }

            // Extra data column that has no grid column of its own, so it is never shown.
            tbl.Columns.Add("EnabledMakeCall", typeof(string));

            GridViewContact.View = gridView;
            // Rows of the table reach the cells as DataRowView items; the click handlers rely on
            // this when they scan GridViewContact.Items.
            GridViewContact.DataContext = tbl;
        }

        /// <summary>
        /// Appends one action button, wrapped in a DockPanel, to the cell panel. The button's Tag,
        /// its visibility, its tooltip and its icon hover state all come from bindings against the
        /// row.
        /// </summary>
        protected void CreateGenericAction(ref FrameworkElementFactory factoryStackPanel, DefButtonAction buttonAction)
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));

            // The tooltip shows the row's field formatted by FormatAction with the action's
            // option; for example, for the voice button the PhoneNumber value is formatted with
            // MakeCall.
            Binding bToolTip = new Binding(buttonAction.StringType);
            bToolTip.Converter = new FormatAction();
            bToolTip.ConverterParameter = buttonAction.ConverterParameterFormatOption;
            panel.SetBinding(ToolTipProperty, bToolTip);

            FrameworkElementFactory buttonFactory = new FrameworkElementFactory(typeof(Button));
            FrameworkElementFactory iconFactory = new FrameworkElementFactory(typeof(MagicImageUidByImageUrl));
            iconFactory.SetValue(HeightProperty, 16.0);
            iconFactory.SetValue(WidthProperty, 16.0);
            iconFactory.SetValue(MagicImageUidByImageUrl.StretchProperty, Stretch.UniformToFill);
            iconFactory.SetValue(MagicImageUidByImageUrl.SourceProperty, buttonAction.StrUriIcon);
            // The icon's magic mode follows IsMouseOver of the nearest Button ancestor through an
            // inverting converter, so the icon changes its look while the pointer is over the
            // button.
            Binding b1 = new Binding("IsMouseOver");
            b1.Converter = new MagicModeInverseConverter();
            b1.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Button), 1);
            iconFactory.SetValue(MagicImageUidByImageUrl.MagicModeProperty, b1);
            if (buttonAction.PathToolTip != null)
            {
                iconFactory.SetBinding(ToolTipProperty, new Binding(buttonAction.PathToolTip));
            }

            // The automation name reuses the tooltip binding, so screen readers announce the same
            // formatted text that the tooltip shows.
            buttonFactory.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, bToolTip);
            buttonFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            buttonFactory.SetValue(MarginProperty, new Thickness(0, 0, 5, 0));

          
            // The Tag combines the row's media value with its DefaultMedia value through
            // InfoBindingConverter; the click handlers expect the Tag to be a TabInfo and read
            // StringType and StringID from it.
            Binding bId = new Binding(buttonAction.StringType);
            Binding bDefaultMedia = new Binding(DefaultMedia);
            MultiBinding multiBind = new MultiBinding();
            multiBind.Converter = new InfoBindingConverter();
            multiBind.Bindings.Add(bId);
            multiBind.Bindings.Add(bDefaultMedia);
            buttonFactory.SetBinding(TagProperty, multiBind);
            
            // Reads the view property named by CanMakeGenricMedia, for example CanMakeCallVoice,
            // from the element named MyContactDirectoryView rather than from the row.
            Binding bBindingEnableMethod = new Binding(buttonAction.CanMakeGenricMedia);
            bBindingEnableMethod.ElementName = "MyContactDirectoryView";
            Binding bBindingMethod = new Binding(buttonAction.StringType);
            bBindingMethod.Converter = new EmptyStringVisibilityConverter();
            // The button is shown only when both inputs allow it: the view's permission and a
            // non-empty row value. A missing or failing row field falls back to Visible, so only
            // the permission then decides.
            bBindingMethod.FallbackValue = Visibility.Visible;
            MultiBinding multiBinding1 = new MultiBinding();
            multiBinding1.Converter = new VisibilityBooleanANDConverter();
            multiBinding1.Bindings.Add(bBindingEnableMethod);
            multiBinding1.Bindings.Add(bBindingMethod);
            // An optional third condition is ANDed in only when the action supplies one; every
            // action built in InitDataTable2 passes null here.
            if (buttonAction.BindingGenericMediaIsCorrect != null)
            {
                multiBinding1.Bindings.Add(buttonAction.BindingGenericMediaIsCorrect);
            }
            buttonFactory.SetBinding(UIElement.VisibilityProperty, multiBinding1);

            // The style is a resource reference, so it is looked up when the button is created and
            // follows later changes to that resource.
            buttonFactory.SetResourceReference(StyleProperty, "vistaSplitButtonStyle");
            // Passing true means the handler also runs when another handler has already marked the
            // click as handled.
            buttonFactory.AddHandler(ButtonBase.ClickEvent, buttonAction.ClickHandlerGenericMedia, true);
            buttonFactory.AppendChild(iconFactory);
            panel.AppendChild(buttonFactory);
            factoryStackPanel.AppendChild(panel);
        }

        protected DataTemplate CreateTemplateGenericMedia(GridViewColumn gc , GridView gridView, string stringType, List<DefButtonAction> listAction)
        {
            // NaN makes the column size itself to its content.
            gc.Width = double.NaN;
            DataTemplate cellEmailTemplate = new DataTemplate();
            FrameworkElementFactory framePanelFactory = new FrameworkElementFactory(typeof(DockPanel));
            framePanelFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // The panel is named after the field type, for example FramePhoneNumber.
            framePanelFactory.SetValue(NameProperty, "Frame" + stringType);

            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding(stringType));
            textBlockFactory.SetBinding(ToolTipProperty, new Binding(stringType));

            // Buttons are appended before the text block. Because a DockPanel stretches its last
            // child by default, the text takes the space left over and is trimmed with an ellipsis
            // when it does not fit.
            if (listAction != null)
            {
                foreach (DefButtonAction bt in listAction)
                {
                    CreateGenericAction(ref framePanelFactory, bt);
                }
            }
            framePanelFactory.AppendChild(textBlockFactory);
            cellEmailTemplate.VisualTree = framePanelFactory;      
            return cellEmailTemplate;
        }

        protected DataTemplate CreateTemplateTextBlock(GridViewColumn gc, GridView gridView, string path, TextAlignment textAlignment, int width)
        {
            // NaN makes the column auto-size; the width argument does not affect the column here.
            gc.Width = double.NaN;
            DataTemplate template = new DataTemplate();
            // The cell is a single focusable text block whose text, tooltip and automation name
            // all bind to the same field. It is hidden through EmptyStringVisibilityConverter, and
            // it stays visible if that binding fails.
            FrameworkElementFactory factoryTextBlock = new FrameworkElementFactory(typeof(AutomatableTextBlock));
            factoryTextBlock.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            factoryTextBlock.SetValue(TextBlock.TextAlignmentProperty, textAlignment);
            factoryTextBlock.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            factoryTextBlock.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            factoryTextBlock.SetBinding(TextBlock.TextProperty, new Binding(path));
            factoryTextBlock.SetValue(MarginProperty, new Thickness(2, 0, 2, 0));

            Binding setBinding = new Binding(path);
            setBinding.Converter = new EmptyStringVisibilityConverter();
            setBinding.FallbackValue = Visibility.Visible;
            factoryTextBlock.SetBinding(UIElement.VisibilityProperty, setBinding);

            factoryTextBlock.SetBinding(ToolTipProperty, new Binding(path));
             factoryTextBlock.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, new Binding(path));
            factoryTextBlock.SetValue(UIElement.FocusableProperty, true);


            template.VisualTree = factoryTextBlock;
            return template;
        }

        private void GridNewEmail_Click(object sender, RoutedEventArgs e)
        {
             string Media = null;
            string idTag = null;
            // Retrieve the parameter passing on the click
            Button mBt = sender as Button;
            // The button's Tag supplies the media type and the contact id; the handler does
            // nothing if the Tag is not a TabInfo.
            if (mBt != null && mBt.Tag is TabInfo)
            {
                TabInfo t = mBt.Tag as TabInfo;
                if (t != null)
                {
                    Media = t.StringType;
                    idTag = t.StringID;
                }
            }
            // The handler stops when the media type is missing, the id is empty, there is no grid,
            // or no email column was configured (-1).
            if (Media == null || GridViewContact == null || EmailAddressId == -1 || string.IsNullOrEmpty(idTag))
            {
                return;
            }
            // Each item is taken as a DataRowView. The handler compares the row's first column
            // with the id, for example "C42", and uses that same value as the key into HasTab. If
            // that row yields no contact with a WContact, the scan goes on to later rows; after
            // the first success it stops.
            foreach (DataRowView rowview in GridViewContact.Items)
            {
                if (rowview.Row != null && rowview.Row.ItemArray[0].ToString() == idTag.ToString())
                {
                    IGraphicContact contact = HasTab[rowview.Row.ItemArray[0] as string] as IGraphicContact;
                    if (contact != null &&  contact.WContact != null)
                    {
                        Model.CreateNewOutboundEmail(contact, Media, mBt);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as GridNewEmail_Click, except that it checks PhoneNumberId and ends by
        /// calling Model.MakeCall with the button as the source element.
        /// </summary>
        private void GridPhoneCall_Click(object sender, RoutedEventArgs e)
        {
            string Media = null;
            string idTag = null;

            // Retrieve the parameter passing on the click
            Button mBt = sender as Button;
            if (mBt != null && mBt.Tag is TabInfo)
            {
                TabInfo t = mBt.Tag as TabInfo;
                if (t != null)
                {
                    Media = t.StringType;
                    idTag = t.StringID;
                }
            }
            if (Media == null || GridViewContact == null || string.IsNullOrEmpty(idTag))
            {
                return;
            }
            // A phone column must have been configured in InitDataTable2; otherwise PhoneNumberId
            // is -1 and the click is ignored.
            if (PhoneNumberId == -1)
            {
                return;
            }
            foreach (DataRowView rowview in GridViewContact.Items)
            {
                if (rowview.Row != null && rowview.Row.ItemArray[0].ToString() == idTag.ToString())
                {
                    IGraphicContact contact = HasTab[rowview.Row.ItemArray[0] as string] as IGraphicContact;
                    if (contact != null &&  contact.WContact != null)
                    {
                        Model.MakeCall(contact, Media, mBt);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the phone handler, but it checks SmsNumberId and ends by calling
        /// Model.MakeSms; because SmsNumberId shares the phone column's index, both handlers pass
        /// or fail this check together.
        /// </summary>
        private void GridSmsCall_Click(object sender, RoutedEventArgs e)
        {
            string Media = null;
            string idTag = null;

            // Retrieve the parameter passing on the click
            Button mBt = sender as Button;
            if (mBt != null && mBt.Tag is TabInfo)
            {
                TabInfo t = mBt.Tag as TabInfo;
                if (t != null)
                {
                    Media = t.StringType;
                    idTag = t.StringID;
                }
            }
            if (Media == null || GridViewContact == null || string.IsNullOrEmpty(idTag))
            {
                return;
            }
            if (SmsNumberId == -1)
            {
                return;
            }
            foreach (DataRowView rowview in GridViewContact.Items)
            {
                if (rowview.Row != null && rowview.Row.ItemArray[0].ToString() == idTag.ToString())
                {
                    IGraphicContact contact = HasTab[rowview.Row.ItemArray[0] as string] as IGraphicContact;
                    if (contact != null &&  contact.WContact != null)
                    {
                        Model.MakeSms(contact, Media, mBt);
                        break;
                    }
                }
            }
        }



        public IRegionManager RegionManager { get; set; }
        /// <summary>
        /// Context is read by Create, IsContactOwnerMerge and IsContactOwnerAssignInteraction, and
        /// Destroy clears it.
        /// </summary>
        public object Context { get; set; }
        /// <summary>
        /// Maps the mode name to an alert section. The two merge views map to their own constants,
        /// null or empty maps to the contact directory section, and any other value is returned
        /// unchanged; for example, a case mode name built by Create passes through unchanged.
        /// </summary>
        private string GetAlertErrorSection(string typeView)
        {
            if (typeView == "MergeContact")
            {
                return ContactAlertSection.MergeContact;
            }
            if (typeView == "MergeInteraction")
            {
                return ContactAlertSection.MergeInteraction;
            }
            if (string.IsNullOrEmpty(typeView))
            {
                return ContactAlertSection.ContactDirectory;
            }
            return typeView;
        }

        public void Create()
        {
            // Keep model reference 
            var model = Model;

            // subscribe to new view model events
            if (Model != null)
            {
                // The handler is attached before Initialize, so any PropertyChanged raised during
                // initialization already reaches Model_PropertyChanged.
                Model.PropertyChanged += Model_PropertyChanged;
                Model.Initialize();
            }
            model.Context = Context;


            // Retrieve parameters
            string modeName = null;

            // Only string values count for SubRoom and View. The Case entry is used only when View
            // is absent, and a case with CaseId 123 gives the mode name "<ContactDirectory
            // section>_123".
            var parameters = Context as IDictionary<string, object>;
            if (parameters != null)
            {
                var subRoom = parameters.TryGetValue("SubRoom") as string;
                if (subRoom != null)
                {
                    SubRoom = subRoom;
                }

                var view = parameters.TryGetValue("View") as string;
                if (view != null)
                {
                    modeName = view;
                }
                else
                {
                    var icase = parameters.TryGetValue("Case") as ICase;
                    if (icase != null)
                    {
                        modeName = string.Format("{0}_{1}", ContactAlertSection.ContactDirectory, icase.CaseId);
                    }
                }
            }

            // The third argument keeps a strong reference to the handler, so the subscription
            // lasts until Destroy unsubscribes this token.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

            // The views in the error region must exist before the ContactDirectoryErrorView is
            // fetched from that region further down.
            viewManager.InstantiateViewsInRegion(this, "ContactDirectoryErrorRegion");

            // Every media capacity change recomputes the roles through InitRole.
            agent.MediaCapacityChangedEvent += agent_MediaCapacityChangedEvent;

            InitRole();

            UpdateMinSizeView();

            ILastAlertErrorView lastAlertErrorView = viewManager.GetViewInRegion(this, "ContactDirectoryErrorRegion", "ContactDirectoryErrorView") as ILastAlertErrorView;
            if (lastAlertErrorView != null)
            {
                Model.LastAlertErrorViewModel = lastAlertErrorView.Model;
                // The alert section is taken from the mode name, so errors raised in a merge or
                // case view are filed under that view's section.
                Model.LastAlertErrorViewModel.AlertSection = GetAlertErrorSection(modeName);
            }
           

            model.InitContactAttibutes();
            if (ContactsOptions.Default.OrientationMainContact == "Vertical")
            {
                this.SetValue(PanelOrientationProperty, Orientation.Vertical);
            }
            else
            {
                this.SetValue(PanelOrientationProperty, Orientation.Horizontal);
            }
            // Merge and assign-interaction contexts always hide the information panel, whatever
            // the VisibilitySecondPanelMainContact option says.
            if (IsContactOwnerMerge())
            {
                IsInformationViewVisible = false;
            }
            else if (ContactsOptions.Default.VisibilitySecondPanelMainContact == "Visible")
            {
                IsInformationViewVisible = true;
            }
            else
            {
                IsInformationViewVisible = false;
            }

            ModeAdvancedSearchActived = false;
            // Init runs before InitDataTable2, and the valid display columns are read only after
            // the grid and table have been built.
            Init();
            InitDataTable2();
            ValidDirectoryDisplayedColumns = Model.GetContactAttributes().GetValidDirectoryDisplayedColumns();

            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            // The connection state is stored before ManageUCSConnectionOn runs, which is called
            // again on every model property change.
            isOpenedProtocol = Model.IsConnectionUcsOK();

            ManageUCSConnectionOn();
        }

        /// <summary>
        /// Runs for every model property change, whatever the property name. When list mode is
        /// unavailable, the grid mode is forced, and the button visibility is refreshed directly
        /// only if the mode was already GridView.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!Model.IsListModeAvailable)
            {
                if (this.ModeListView != ModeListView.GridView)
                {
                    this.ModeListView = ModeListView.GridView;
                }
                else
                {
                    UpdateButtonListVewGridViewVisibility(this.ModeListView);
                }
            }
            else
            {
               UpdateButtonListVewGridViewVisibility(this.ModeListView);
            }
            this.ManageUCSConnectionOn();
        }


        /// <summary>
        /// Gets the Target container.
        /// </summary>
        protected IMainToolbarContainerView GetTargetContainer()
        {
            IMainToolbarContainerView container = null;

            // Inside a toolbar window, the container comes from that window's worksheet region.
            // Otherwise the first gadget workspace shell window supplies its contact container,
            // and the search stops there even if the lookup returns null. The method returns null
            // when no such window exists.
            Window window = WPFCommon.Utils.FindParent<Window>(this);
            if (window != null && window is IToolbarWindow)
            {
                container =  viewManager.GetViewInRegion(window, "ToolbarWorksheetRegion", "MainToolbarContainerView") as IMainToolbarContainerView;
                    
            }
            else
            {
                var agentGroupWindows = viewManager.GetAllShellViews(typeof(IGadgetMyWorkspaceWindow).Name);

                foreach (KeyValuePair<string, IView> pair in agentGroupWindows)
                {
                    IGadgetMyWorkspaceWindow gameStateWindow = pair.Value as IGadgetMyWorkspaceWindow;

                    if (gameStateWindow != null)
                    {
                        container = viewManager.GetViewInRegion(gameStateWindow, "GadgetMyWorkspaceViewRegion", "GadgetContactContainerView") as IMainToolbarContainerView;
                        break;
                    }
                }

            }
            return container;
        }

        public void Destroy()
        {
            // Release cached objects to clear server side cache
            if (ListViewConditionToSearch != null && ListViewConditionToSearch.DataContext != null)
            {
                // Each advanced search condition is released so that its cached search state is
                // freed.
                foreach (IAdvancedSearchContact advancedSearchContact in ListViewConditionToSearch.DataContext as ObservableCollection<IAdvancedSearchContact>)
                {
                    advancedSearchContact.Release();
                }
            }

            // Graphic contacts are destroyed before the model is released.
            DestroyGraphicContacts();
            if (Model != null)
            {
                // The handler is detached first, so property changes raised while the model
                // releases its caches do not reach this view.
                Model.PropertyChanged -= Model_PropertyChanged;

                // Both search result collections have their cached searches released before the
                // model itself is released and set to null.
                Model.SearchReleaseCache(observableCollectionContactDirectory);
                Model.SearchReleaseCache(observableCollectionContactPrimaryDetail);
                Model.Release();
                Model.Context = null;
                Model = null;
            }

            agent.MediaCapacityChangedEvent -= agent_MediaCapacityChangedEvent;

            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;

            // Removes the subscription made with a strong reference in Create; without this, the
            // aggregator would keep the view alive.
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
               
            // Clears the error region that Create filled with InstantiateViewsInRegion.
            viewManager.RemoveAllViewsInRegion(this, "ContactDirectoryErrorRegion");

            if (Context != null)
            {
                Context = null;
            }
        }

        private void DestroyGraphicContacts()
        {
           // Null entries are skipped; each remaining graphic contact is destroyed in list order.
           if (_ListViewContactGraphic != null)
            {
                foreach (IGraphicContact g in _ListViewContactGraphic)
                {
                    if (g != null)
                    {
                        g.Destroy();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for the MergeContact and MergeInteraction views, and for any context that
        /// carries a CaseView entry. It returns false when Context is not a dictionary.
        /// </summary>
        public bool IsContactOwnerMerge()
        {
            if (Context is IDictionary<string, object>)
            {
                string viewToOpen =
                    (Context as IDictionary<string, object>).TryGetValue("View") as string;
                if (viewToOpen != null && viewToOpen == "MergeContact")
                {
                     return true;
                }
                if ( viewToOpen != null && viewToOpen == "MergeInteraction")
                {
                     return true;
                }
                if (IsContactOwnerAssignInteraction() )
                {
                   return true;
                }
            }
           return false;
        }

        /// <summary>
        /// Any non-null CaseView value counts, whatever its type.
        /// </summary>
        public bool IsContactOwnerAssignInteraction()
        {
            if (Context is IDictionary<string, object>)
            {
                object caseSettings =
                    (Context as IDictionary<string, object>).TryGetValue("CaseView");
                if (caseSettings != null )
                {
                    return true;
                }
            }
            return false;
        }

        private void agent_MediaCapacityChangedEvent(object sender, EventArgs e)
        {
            this.InitRole();
        }

        /// <summary>
        /// When the interaction belongs to a bundle, ContactId is attached to every interaction in
        /// that bundle, working on a copied list. Otherwise it is attached only to the interaction
        /// passed in.
        /// </summary>
        private void SetBundleContactId(IInteraction interaction, string contactId)
        {
            // The interaction manager is resolved from the container each time this method is
            // called.
            var interactionManager = container.Resolve<IInteractionManager>();
            IInteractionsBundle interactionsBundle = interactionManager.GetBundleById(interaction.BundleId);
            if (interactionsBundle != null)
            {
                IList<IInteraction> items = interactionsBundle.Interactions.ToList();
                if (items != null)
                {
                    foreach (IInteraction interactionItem in items)
                    {
                        interactionItem.SetAttachedData("ContactId", contactId);
                    }
                }
            }
            else
            {
                interaction.SetAttachedData("ContactId", contactId);
            }
            // Because of the object cast, the comparison checks reference identity, so an equal
            // string held in a different instance is written again; in every branch Contact.Id
            // ends up holding contactId.
            if (interaction.UserData.ContainsKey("Contact.Id"))
            {
                if (interaction.UserData["Contact.Id"] != (object)contactId)
                { interaction.UserData["Contact.Id"] = contactId; }
            }
            else
            {
                interaction.UserData["Contact.Id"] = contactId;
            }
        }
    }

}
