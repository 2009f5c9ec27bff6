/*
 * Drives the contact history view's split buttons, details-panel layout, load and unload handling,
 * page-number entry and criteria menus. Each split button rebuilds its context menu on preview
 * mouse or key down, just before it opens, from the current ModeTreeView and IsViewPanel2Visible
 * state. Mode and layout choices go through ActionToGraphic, which switches the list between tree
 * and grid (restarting the search) or shows and hides the details panel. Row heights captured on
 * hide are turned into proportions by SaveDetailsHeight and stored in WindowsOptions.Default when
 * the view unloads. ProcessLoaded runs once per load to set the history context and start the
 * first search.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView, ISubRoom, IMin
    {
        /// <summary>
        /// Toggles between tree and grid display. The sort fields are set before ActionToGraphic
        /// runs, because that call starts the new search, which must already use them.
        /// </summary>
        private void SplitButtonTreeVewGridView_Click(object sender, RoutedEventArgs e)
        {
            ActionGraphic actionGraphic = null;

            // The model flag is flipped first, while ModeTreeView still holds the old mode;
            // ActionToGraphic updates ModeTreeView afterwards.
            Model.TreeViewMode = !Model.TreeViewMode;

            // Leaving grid mode saves the user's grid sort and forces newest-first by StartDate
            // for the tree. Returning to grid restores the saved column and direction. For
            // example, a grid sorted by Subject ascending gives StartDate descending in the tree,
            // then Subject ascending again on return.
            if (ModeTreeView == ModeListView.GridView)
            {
                // Recall sort acsending for the list contact history
                this.KeepColumnSorted = ColumnSorted;
                this.KeepSortDirectionAscending = SortDirectionAscending;

                ColumnSorted = "StartDate";
                SortDirectionAscending = false;

                actionGraphic = new ActionGraphic("ModeTreeView");
            }
            else
            {

                ColumnSorted = KeepColumnSorted;
                SortDirectionAscending = KeepSortDirectionAscending;

                actionGraphic = new ActionGraphic("ModeGridView");

            }

            // A contact or global history context with an empty value gives the tree nothing to
            // load, so it is marked as loaded before the mode switch.
            if (Model.GetHistoryContext().type == HistoryContextType.ContactScope
                || Model.GetHistoryContext().type == HistoryContextType.GlobalScope)
            {
                if (string.IsNullOrEmpty(Model.GetHistoryContext().value))
                {
                    Model.IsLoadTreeDone = true;
                }
            }

            this.ActionToGraphic(actionGraphic);
        }


        private void SplitButtonTreeVewGridView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Fills the menu before the button opens it, so it always offers the mode that is not
            // currently shown.
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeViewOption);
        }

        private void SplitButtonTreeVewGridView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeViewOption);
        }

        private void ButtonPanelHideOrShowLeftOrShowBottom_Initialized(object sender, EventArgs e)
        {
            // Gives the button its accessible name at creation, using the same visible-to-text
            // mapping that the click handler applies after each toggle.
            if (IsViewPanel2Visible == true)
            {
                ButtonPanelHideOrShowLeftOrShowBottom.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.MenuItemShowDetailsPanel", ConstantTranslate.ATTRIBUTE_HEADER));

            }
            else
            {
                ButtonPanelHideOrShowLeftOrShowBottom.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", ConstantTranslate.ATTRIBUTE_HEADER));
            }
        }

        /// <summary>
        /// Flips the details panel. The accessible name is set to the text for the opposite of the
        /// action just taken, so hiding the panel leaves the show-details label.
        /// </summary>
        private void SplitButtonPanelHideOrShowLeftOrShowBottom_Click(object sender, RoutedEventArgs e)
        {
            string strGraphic = "";
            if (IsViewPanel2Visible == true)
            {
                strGraphic = "HideDetailsPanel";
                ButtonPanelHideOrShowLeftOrShowBottom.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.MenuItemShowDetailsPanel", ConstantTranslate.ATTRIBUTE_HEADER));

            }
            else
            {
                strGraphic = "ShowDetailsPanelBottom";
                ButtonPanelHideOrShowLeftOrShowBottom.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", ConstantTranslate.ATTRIBUTE_HEADER));
            }
            ActionGraphic actionGraphic = new ActionGraphic(strGraphic);
            ActionToGraphic(actionGraphic);
            // Runs after ActionToGraphic, so the minimum size is worked out from the new panel
            // visibility.
            UpdateMinSizeView();
        }

        private void SplitButtonPanelHideOrShowLeftOrShowBottom_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeLayoutOption);
        }

        private void SplitButtonPanelHideOrShowLeftOrShowBottom_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeLayoutOption);
        }

        /// <summary>
        /// Shared by the mode and layout split buttons. It clears the menu and adds only the
        /// options that differ from the current state, so each opening reflects the latest mode and
        /// panel visibility.
        /// </summary>
        private void PreCreateSplitButtonContextMenuOption(object sender, TypeContactSplitButton typeContactSplitButton)
        {
            SplitButton splitButton = sender as SplitButton;


            // Without a split button that has a context menu with an item collection there is
            // nothing to fill, so the handler returns and leaves the menu as it is.
            if (splitButton == null || splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
            {
                return;
            }
            // Anchors both the button and its menu below the button, so the menu opens under it.
            splitButton.Placement = PlacementMode.Bottom;
            splitButton.ContextMenu.PlacementTarget = splitButton;
            splitButton.ContextMenu.Placement = PlacementMode.Bottom;
            splitButton.ContextMenu.Items.Clear();

            // The view option offers one item: the tree mode when the grid is shown, or the grid
            // mode when the tree is shown.
            if (typeContactSplitButton == TypeContactSplitButton.ModeViewOption)
            {
                if (ModeTreeView == ModeListView.GridView)
                {
                    splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemModeTreeView, "Contact.Images.Common.TreeView", new ActionGraphic("ModeTreeView")));
                }

                if (ModeTreeView == ModeListView.TreeView)
                {
                    splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemModeGridView, "Contact.Images.Common.GridView", new ActionGraphic("ModeGridView")));
                }

            }
            else if (typeContactSplitButton == TypeContactSplitButton.ModeLayoutOption)
            {
                // The layout option offers showing the details panel at the bottom when it is not
                // visible, and hiding it when it is.
                if (IsViewPanel2Visible != true)
                {
                    splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemShowDetailsPanelBottom, "Contact.Images.Common.Horizontal", new ActionGraphic("ShowDetailsPanelBottom")));
                }

                if (IsViewPanel2Visible == true)
                {
                    // A separator is added only when an item already comes before it, so the menu
                    // never starts with a separator.
                    if (!splitButton.ContextMenu.Items.IsEmpty)
                    {
                        splitButton.ContextMenu.Items.Add(new Separator());
                    }
                    splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemHideDetailsPanel, "Contact.Images.Common.OnceView", new ActionGraphic("HideDetailsPanel")));


                }
            }
        }

        /// <summary>
        /// Used for split buttons whose data context is itself the graphic interaction. The context
        /// may be null, which the overload accepts.
        /// </summary>
        private void LoadSplitButtonMenu(object media, object sender)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                IGraphicInteraction graphicInteraction = splitButton.DataContext as IGraphicInteraction;
                this.LoadSplitButtonMenu(splitButton, media, graphicInteraction);
            }
        }

        /// <summary>
        /// Used for grid rows. The first column of the row is the key into HasTab, and the menu is
        /// built only when that entry is a graphic interaction with a non-null WInteraction.
        /// </summary>
        private void LoadGridSplitButtonMenu(object media, object sender)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                DataRowView drv = splitButton.DataContext as DataRowView;
                if (drv != null && drv.Row != null && drv.Row.ItemArray != null)
                {
                    object o = drv.Row.ItemArray.GetValue(0);
                    if (o is String && HasTab.ContainsKey((String)o))
                    {
                        IGraphicInteraction graphicInteraction = HasTab[(String)o] as IGraphicInteraction;
                        if (graphicInteraction != null && graphicInteraction.WInteraction != null)
                        {
                            this.LoadSplitButtonMenu(splitButton, media, graphicInteraction);
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Clears the menu, then picks the icon and label from the media. An eMedia value needs a
        /// non-null interaction, and only PhoneCall and Email produce an entry. An
        /// eMenuContactHistoryView value always goes to the phone call builder, even with a null
        /// interaction.
        /// </summary>
        private void LoadSplitButtonMenu(SplitButton splitButton, object media, IGraphicInteraction graphicInteraction)
        {
            if (splitButton == null || splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
            {
                return;
            }
            splitButton.ContextMenu.Items.Clear();
            if (media is eMedia)
            {
                if (graphicInteraction != null && (eMedia)media == eMedia.PhoneCall)
                {

                    this.GenerateContextMenuFor(eMedia.PhoneCall, splitButton.ContextMenu
                                                , graphicInteraction
                                                , LabelMenuItemCall
                                                , "pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/voice.png");
                }
                else if (graphicInteraction != null && (eMedia)media == eMedia.Email)
                {

                    this.GenerateContextMenuFor(eMedia.Email, splitButton.ContextMenu
                                                , graphicInteraction
                                                , LabelMenuItemNewEmail
                                                , "pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/Email.png");
                }
            }
            else if (media is eMenuContactHistoryView)
            {
                this.GenerateContextMenuFor(eMedia.PhoneCall, splitButton.ContextMenu
                                                , graphicInteraction
                                                , LabelMenuItemCall
                                                , "pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/voice.png");
            }
        }

        /// <summary>
        /// Returns at once without adding items, so a menu passed here keeps the empty state its
        /// caller left it in.
        /// </summary>
        private void GenerateContextMenuFor(eMedia mediaType, ContextMenu contextMenu, IGraphicInteraction graphicInteraction, string LabelBase, string filePathIcon)
        {
            return;
        }

        private void ActionToContact(StructActionContact structActionContact)
        {
        }        
        
        /// <summary>
        /// Handles the string actions from the mode and layout buttons and their menu items. A null
        /// action, a non-string action or an unknown string does nothing.
        /// </summary>
        private void ActionToGraphic(ActionGraphic actionGraphic)
        {
            if ((actionGraphic == null))
            {
                return;
            }

            if (actionGraphic.action is string)
            {
                string sAction = actionGraphic.action as string;

                switch (sAction)
                {
                    case "ModeTreeView":
                        // Both mode cases set ModeTreeView before StartSearch, so the search is
                        // run for the newly chosen view.
                        ModeTreeView = ModeListView.TreeView;
                        StartSearch();
                        break;
                    case "ModeGridView":
                        ModeTreeView = ModeListView.GridView;
                        StartSearch();
                        break;
                    case "ShowDetailsPanelBottom":
                        // The saved visibility option is written only on a hidden-to-visible
                        // change, which leaves an already-visible panel's stored state alone.
                        if (IsViewPanel2Visible != true)
                        {
                            IsViewPanel2Visible = true;
                            WindowsOptions.Default.HistoryVisibilityDetailsPanel = "Visible";
                        }

                        IsViewPanel2Visible = true;
                        // The details area is pointed at the current selection. With no selection
                        // it is cleared rather than left showing an earlier interaction.
                        Model.ShowIIWInteractionInformation = selectedInteraction;
                        if (selectedInteraction == null)
                        {
                            this.ClearInfoDetail();
                            break;
                        }
                        if (selectedInteraction == null)
                        {
                            this.ClearInfoDetail();
                            break;
                        }
                        // Content is fetched through the model only when the interaction manager
                        // has no cached copy and the selection has an Id. A cached interaction
                        // needs no request, and a missing Id clears the details.
                        IInteraction interactionIncache = this.interactionManager.GetInteractionById(selectedInteraction.Id);
                        if (interactionIncache == null)
                        {
                            if (selectedInteraction.Id == null)
                            {
                                this.ClearInfoDetail();
                                break;
                            }
                            Model.GetInteractionContent(selectedInteraction.Id);
                        }
                        
                        break;
                    case "HideDetailsPanel":

                        // The row heights are captured before the panel is hidden, so
                        // SaveDetailsHeight can still store the split proportions while the rows
                        // are collapsed. GridLength.Value is the pixel count or star factor,
                        // depending on the row's unit.
                        previousListLength = RowDefinition1.Height;
                        previousDetailLength = RowDefinition2.Height;
                        previousMainLength = previousListLength.Value + previousDetailLength.Value;

                        // We don't Change HistoryListPanelHeight
                        WindowsOptions.Default.HistoryVisibilityDetailsPanel = "Invisible";

                        IsViewPanel2Visible = false;

                        break;
                }
            }

        }

        /// <summary>
        /// Returns rowHeight as a share of thisHeight, rounded to two decimals away from zero;
        /// dividing both values by 100 does not change the ratio. For example, 150 and 400 give
        /// 0.375, which rounds to 0.38. These are doubles, so a zero thisHeight gives Infinity, or
        /// NaN when rowHeight is also zero.
        /// </summary>
        public double CalculateHeight(double rowHeight, double thisHeight)
        {
            System.Double propDetailsPanel = 0.5;
            propDetailsPanel = (rowHeight / 100.00) / (thisHeight / 100.00);
            propDetailsPanel = System.Math.Round(propDetailsPanel, 2, MidpointRounding.AwayFromZero);
            return propDetailsPanel;
        }

        /// <summary>
        /// Stores the list and details row shares of the view height, plus the panel visibility, in
        /// WindowsOptions.Default. Any exception is caught and dropped, so a failure here never
        /// stops the unload that calls it.
        /// </summary>
        public void SaveDetailsHeight()
        {
            try
            {
                // While hidden, the live rows no longer show the split, so the lengths captured by
                // HideDetailsPanel are used. For example, 300 and 100 sum to 400 and store 0.75
                // and 0.25.
                if (IsViewPanel2Visible == false)
                {
                    WindowsOptions.Default.HistoryListPanelHeight = CalculateHeight(previousListLength.Value,
                                                                                    previousMainLength);
                    WindowsOptions.Default.HistoryDetailsPanelHeight = CalculateHeight(previousDetailLength.Value,
                                                                                       previousMainLength);
                    WindowsOptions.Default.HistoryVisibilityDetailsPanel = "Invisible";
                }
                else
                {
                    // While visible, the rendered row heights are measured against the whole
                    // control's ActualHeight, so the two shares need not add up to 1.
                    WindowsOptions.Default.HistoryListPanelHeight = CalculateHeight(RowDefinition1.ActualHeight, this.ActualHeight);
                    WindowsOptions.Default.HistoryDetailsPanelHeight = CalculateHeight(RowDefinition2.ActualHeight, this.ActualHeight);
                    WindowsOptions.Default.HistoryVisibilityDetailsPanel = "Visible";
                }

            }
            catch (Exception)
            {
            }

        }

        private void SplitButtonContact_Click(object sender, RoutedEventArgs e)
        {

        }

        private void SplitButtonContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Builds the general menu from the button's own data context before it opens; the
            // builder routes it to the phone call entry.
            this.LoadSplitButtonMenu(eMenuContactHistoryView.MenuItemListGeneral, sender);
        }

        private void SplitButtonContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.LoadSplitButtonMenu(eMenuContactHistoryView.MenuItemListGeneral, sender);
        }

        private void SplitFirstHeaderButtonContact_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SplitFirstHeaderButtonContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The header button in a grid row resolves its interaction from the row's first column
            // instead of its data context.
            this.LoadGridSplitButtonMenu(eMenuContactHistoryView.MenuItemListGeneral, sender);

        }

        private void SplitFirstHeaderButtonContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.LoadGridSplitButtonMenu(eMenuContactHistoryView.MenuItemListGeneral, sender);
        }

        private void SplitButtonPhoneContact_Click(object sender, RoutedEventArgs e)
        {

        }

        private void SplitButtonPhoneContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.LoadSplitButtonMenu(eMedia.PhoneCall, sender);
        }

        private void SplitButtonPhoneContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.LoadSplitButtonMenu(eMedia.PhoneCall, sender);
        }

        private void SplitButtonEmailContact_Click(object sender, RoutedEventArgs e)
        {

        }

        private void SplitButtonEmailContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.LoadSplitButtonMenu(eMedia.Email, sender);
        }

        private void SplitButtonEmailContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.LoadSplitButtonMenu(eMedia.Email, sender);
        }

        /// <summary>
        /// The details panel follows the selection only while visible and only when exactly one
        /// item was added, so multi-selects and deselects leave it unchanged. The open, mark-done
        /// and print buttons are updated on every change.
        /// </summary>
        private void ListViewContact_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsViewPanel2Visible == true)
            {
                if (e.AddedItems.Count == 1)
                {
                    IGraphicInteraction gra = e.AddedItems[0] as IGraphicInteraction;
                    if (gra != null)
                    {
                        if (gra.WInteraction != null)
                        {
                            Model.ShowIIWInteractionInformation = gra.WInteraction;
                        }

                    }
                }
            }

            EnabledButtonOpenMarkDonePrint();
        }

        /// <summary>
        /// Runs the load steps only when the view is not already marked loaded, so a repeated
        /// Loaded event is ignored.
        /// </summary>
        private void MyContactHistoryView_Loaded(object sender, RoutedEventArgs e)
        {
            log.Debug("MyContactHistoryView_Loaded()  Begin");
            if (!this.IsLoaded)
            {
                // With the size-information option on, the control and both panels get colored
                // 2-pixel borders so their bounds can be seen.
                if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
                {
                    this.BorderThickness = new Thickness(2);
                    this.BorderBrush = Brushes.Red;
                    Panel1.BorderThickness = new Thickness(2);
                    Panel1.BorderBrush = Brushes.Yellow;
                    Panel2.BorderThickness = new Thickness(2);
                    Panel2.BorderBrush = Brushes.Green;

                }
                this.ProcessLoaded();

                SetFocusInSearchBox();

                // Without a UCS connection, an alert is published to this view's alert section so
                // the user sees why contact requests fail.
                if (UCSConnectionOn == false)
                {
                    // Publish Alert message to CurrentSectionError
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(GetAlertSection())
                    {
                        Id = "Contacts.ContactDirectoryView.FailContactRequestDescription",
                        Target = ConstantTranslate.ATTRIBUTE_TEXT,
                        Parameters = new object[] { LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", ConstantTranslate.ATTRIBUTE_STRING) }
                    });
                }
            }
            log.Debug("MyContactHistoryView_Loaded()  Ended");
        }

        /// <summary>
        /// Focus is requested only while the view is visible.
        /// </summary>
        public void SetFocusInSearchBox()
        {
            if (!this.IsVisible)
            {
                return;
            }
            // workaround to keep focus in textbox
            ValueBasicSearch.Focus();
            Keyboard.Focus(ValueBasicSearch);
        }

        /// <summary>
        /// IsLoaded is set first, so a second Loaded event arriving during these steps is skipped
        /// by the guard in the Loaded handler.
        /// </summary>
        private void ProcessLoaded()
        {
            this.IsLoaded = true;

            log.Debug("MyContactHistoryView  ProcessLoaded()");
            this.LoadSplitButtonMenuFilterInteraction(null, null);

           
            // The default sort is applied only when no column has been chosen yet, so a sort kept
            // from an earlier load survives.
            if (string.IsNullOrEmpty(ColumnSorted))
            {
                this.DefaultSort();
                EnableColumnSorting(true);
            }



            if (ContactMode != "InteractionSearch")
            {
                if (DockPanelAdvancedSearchContactDirectory.Visibility != Visibility.Visible)
                {
                    // Outside interaction-search mode, with the advanced search hidden and
                    // owner-id scope on, the history is scoped to the agent's own DBID and a basic
                    // search for page 1 starts at once.
                    if (Model.IsContactOwnerIdScope == true)
                    {
                        Cursor = Cursors.AppStarting;

                        Model.SetHistoryContext(HistoryContextType.OwnerScope, agent.ConfPerson.DBID.ToString());

                        Cursor = Cursors.AppStarting;
                        Model.SearchRelease(ObservableCollectionContactDirectory);
                        // Spaces, tabs and asterisks are trimmed from both ends, then non-empty
                        // input is wrapped in wildcards. For example, " ab* " becomes "ab" and
                        // then "*ab*". Empty input stays empty and is sent as it is.
                        string sInput = ValueBasicSearch.Text.Trim(new[] { ' ', '\t', '*' });

                        if (!string.IsNullOrEmpty(sInput))
                        {
                            sInput = "*" + sInput + "*";
                        }

                        Model.SearchBasic(ModeTreeView, 1, sInput, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory, Model.InteractionItemsConstruction);
                    }
                }
            }
            else if (ContactMode == "InteractionSearch")
            {
                // Interaction-search mode uses the global scope with an empty value, which the
                // mode-switch click treats as having no tree to load.
                Model.SetHistoryContext(HistoryContextType.GlobalScope,"");
            }

            // A remembered search is replayed only when command actions to the contact are
            // allowed, but it is discarded in either case so it runs at most once.
            if (this.memoSearch != null)
            {
                if (AllowCommandActionToContact)
                {
                    ValueBasicSearch.Text = memoSearch.TextToSearch;
                    this.StartSearch();
                }
                this.memoSearch = null;
            }

            ExecuteTabDetailSizeManager();

            // A refresh requested while the view was not loaded is carried out now and the request
            // flag is reset.
            if (ReAskLoading)
            {
                Model.RefreshContactHistoryView();
                ReAskLoading = false;
            }
        }

        /// <summary>
        /// The panel proportions are saved on every unload, before the loaded flag changes.
        /// </summary>
        private void MyContactHistoryView_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveDetailsHeight();
            if (this.IsLoaded)
            {
                this.IsLoaded = false;
                log.Debug("MyContactHistoryView_Unloaded()");
            }
            else
            {
                // An Unloaded event while not marked loaded runs the Loaded handler, whose guard
                // then performs the load steps.
                this.MyContactHistoryView_Loaded(sender, e);
            }
        }

        #region Page

        /// <summary>
        /// Checks page text against 1..NbPage, or 1..NbPage+1 when HasNext is set. On failure it
        /// resets PageNumber to IndexPage and returns false. For example, NbPage 5 without HasNext
        /// rejects "7", and "03" is rejected for its leading zero even though it parses as 3.
        /// </summary>
        private bool TestPageValue(string PageNumberText, bool testAlsoAllowActionToCommand)
        {
            int valueIntern;
            bool result = true;
            // Four flag values are combined into one mask, which is passed to
            // AllowActionToCommand.
            ulong allowActionToCommand = (256 + 512 + 2048 + 4096); //6912


            if (testAlsoAllowActionToCommand)
            {
                // When command flags are checked, all four flags are first passed with false, and
                // afterwards only the flags still kept are passed with true.
                AllowActionToCommand(false, allowActionToCommand);
                // For empty text all four bits are cleared, so the later call passes a zero mask
                // and the method returns false.
                if (PageNumberText == null || PageNumberText.Length == 0)
                {
                    allowActionToCommand = allowActionToCommand & ~(ulong)512;
                    allowActionToCommand = allowActionToCommand & ~(ulong)256;
                    allowActionToCommand = allowActionToCommand & ~(ulong)2048;
                    allowActionToCommand = allowActionToCommand & ~(ulong)4096;
                    AllowActionToCommand(true, allowActionToCommand);
                    return false;
                }
            }

            if (PageNumberText.StartsWith("0") && (PageNumberText != "0"))
            {
                PageNumber.Text = IndexPage.ToString();
                result = false;
            }

            if (!(Int32.TryParse(PageNumberText, out valueIntern)))
            {
                PageNumber.Text = IndexPage.ToString();
                result = false;
            }
            //
            if ((valueIntern < 1) ||
                ((valueIntern > NbPage) && (!HasNext)) ||
                ((valueIntern > (NbPage + 1)) && (HasNext))
               )
            {
                PageNumber.Text = IndexPage.ToString();
                result = false;
            }

            if (testAlsoAllowActionToCommand)
            {
                // This reads PageNumber.Text, which now holds either the accepted page or the
                // IndexPage it was reset to. Page 1 or lower clears 512 and 256, and NbPage or
                // higher clears 2048 and 4096. With a single page, all four are cleared.
                int pageNumber = int.Parse(PageNumber.Text);
                if (pageNumber <= 1)
                {
                    allowActionToCommand = allowActionToCommand & ~(ulong)512;
                    allowActionToCommand = allowActionToCommand & ~(ulong)256;
                }

                if (pageNumber >= NbPage)
                {
                    allowActionToCommand = allowActionToCommand & ~(ulong)2048;
                    allowActionToCommand = allowActionToCommand & ~(ulong)4096;
                }

                AllowActionToCommand(true, allowActionToCommand);
            }


            return result;
        }

        /// <summary>
        /// Invalid text swallows the key. On Return, a valid page is sent to the advanced search
        /// while that panel is visible, and to the basic search otherwise.
        /// </summary>
        private void PageNumber_KeyUp(object sender, KeyEventArgs e)
        {
            if (!TestPageValue(PageNumber.Text, false))
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Return || e.Key == Key.Return)
            {
                int pageSelected = int.Parse(PageNumber.Text);
                if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible)
                {
                    CallGoAdvancedQuickSearch(ListConditionToSearch, pageSelected);

                }
                else
                {
                    CallSearchBasicNext(ValueBasicSearch.Text, pageSelected);
                }
                e.Handled = true;

            }
            else
            {
                e.Handled = false;
            }
        }

        private void PageNumber_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab passes through untouched, so focus can still leave the box.
            Regex rgx = new Regex("[^0-9]");
            string keyString = e.Key.ToString();
            if (keyString.Equals("Tab"))
            {
                return;
            }
            // Keypad keys are named like "NumPad7" and top-row digits like "D7". Those prefixes are
            // removed, and the key is then blocked if any non-digit character remains in its name.
            if (keyString.StartsWith("NumPad"))
            {
                keyString = keyString.Substring(6);
            }
            else if (keyString.Length == 2 && keyString.StartsWith("D"))
            {
                keyString = keyString.Substring(1);
            }

            // A key name left with a non-digit character after the prefix is removed, such as "A",
            // is marked handled and never reaches the text box, while "D7" or "NumPad7" reduced to
            // "7" gets through.
            if (rgx.IsMatch(keyString))
            {
                e.Handled = true;
            }
        }
        #endregion
        #region ContactHistoryView Scroll

        private void ScrollContactHistoryView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
        #endregion

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonMarkDone_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItemMoreCriteriaAction_Click(object sender, RoutedEventArgs e)
        {
            SplitButton splitButton = sender as SplitButton;

            if (splitButton != null)
            {
                object dataContext = splitButton.DataContext;
            }
        }

        private void SplitMoreCriteriaAction_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.LoadSplitButtonMoreCriteriaGroupAction(sender, TypeMenuCondition.SplitButton);
        }

        private void splitMoreCriteriaAction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.LoadSplitButtonMoreCriteriaGroupAction(sender, TypeMenuCondition.SplitButton);
        }

        /// <summary>
        /// Fills the split button's menu with one flat item per valid history search attribute,
        /// each carrying a condition action with the field name and display name. It needs
        /// ListConditionToSearch to be an observable collection of advanced search conditions and a
        /// non-null attribute list; otherwise the menu stays empty.
        /// </summary>
        private void LoadSplitButtonMoreCriteriaAction(object sender, TypeMenuCondition typeMenuCondition)
        {
            
            if (typeMenuCondition == TypeMenuCondition.SplitButton)
            {
                SplitButton splitButton = sender as SplitButton;
                if (splitButton == null || splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
                {
                    return;
                }
                splitButton.ContextMenu.Items.Clear();

             
                if (Model == null || Model.GetInteractionContactAttributes() == null)
                {
                    return;
                }
                
                ObservableCollection<IAdvancedSearchContact> reference = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;

                IContactAttributeField[] attributeFields = Model.GetInteractionContactAttributes().GetValidHistorySearchAttributes();

                if (reference != null && attributeFields != null)
                {
                    foreach (IContactAttributeField contactAttributeField in attributeFields)
                    {
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItemCriteriaAction(
                                                              contactAttributeField.DisplayName,
                                                              null,
                                                              new StructActionMenuCondition(ActionMenuContact.Condition
                                                                      , contactAttributeField.FieldName
                                                                      , contactAttributeField.DisplayName)));
                    }
                }
            }
        }

        /// <summary>
        /// Builds criteria menus grouped by attribute group. With exactly one group, its fields go
        /// straight into the context menu. With several groups, each becomes a submenu of its
        /// fields, so 3 groups give 3 top-level items.
        /// </summary>
        private void LoadSplitButtonMoreCriteriaGroupAction(object sender, TypeMenuCondition typeMenuCondition)
        {

            if (typeMenuCondition == TypeMenuCondition.SplitButton)
            {
                SplitButton splitButton = sender as SplitButton;
                if (splitButton == null || splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
                {
                    return;
                }
                splitButton.ContextMenu.Items.Clear();


                // The attributes object is cast to InteractionContactAttributes to reach its
                // groups, and a null group list leaves the menu empty.
                IContactAttributeField[] attributeGroups = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).AttributeGroups.GetValidGroups();
                if (attributeGroups == null)
                {
                    return;
                }

                var reference = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
                
                if (reference != null && attributeGroups != null)
                {
                    bool flat = attributeGroups.Length == 1;

                    foreach (IContactAttributeField contactAttributeField in attributeGroups)
                    {
                        MenuItem objMenuItem = CreateMenuItemCriteriaGroupAction(
                                                                  contactAttributeField.DisplayName,
                                                                  null,
                                                                  new StructActionMenuCondition(ActionMenuContact.Condition
                                                                          , contactAttributeField.FieldName
                                                                          , contactAttributeField.DisplayName));
                        // The fields are looked up by the group's FieldName, and null entries in
                        // the result are skipped.
                        IContactAttributeField[] attributeFields = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).AttributeGroups.GetGroupAttributeFields(contactAttributeField.FieldName);

                        foreach (IContactAttributeField attributeField in attributeFields)
                        {
                            if (attributeField != null)
                            {
                                MenuItem objMenuItemObjMenuItems = CreateMenuItemCriteriaAction(
                                    attributeField.DisplayName,
                                    null,
                                    new StructActionMenuCondition(ActionMenuContact.Condition
                                            , attributeField.FieldName
                                            , attributeField.DisplayName));

                                if (flat == true)
                                {
                                    splitButton.ContextMenu.Items.Add(objMenuItemObjMenuItems);
                                }
                                else
                                {
                                    objMenuItem.Items.Add(objMenuItemObjMenuItems);
                                }
                            }
                        }

                        // The group item is added only in the nested layout; in the flat layout
                        // the header item is built but not shown.
                        if (flat == false)
                        {
                            splitButton.ContextMenu.Items.Add(objMenuItem);
                        }

                    }
                }
            }
        }
    }
}
