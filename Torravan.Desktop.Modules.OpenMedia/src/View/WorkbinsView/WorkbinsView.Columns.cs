/*
 * Rebuilds the grid columns of the workbin or interaction list from stored column settings, and
 * handles the list updates that follow a command run on several interactions at once. LoadColumns
 * asks InteractionManagementOptions (when an interactions filter is active) or WorkbinsOptions
 * (for a workbin) which columns to show. For each column it picks a header, a cell template from
 * one of the CreateTemplate* helpers and a default width, then records a sort property under the
 * header tag through AddSortInformation; for workbins it finally reapplies the stored sort. After
 * a multi-interaction command, UpdateActionResultsBackgroundInInteractionsActionResultsList trims
 * the result list, and TimerReSelectInteractionsInCurrentInteractionsList stores the affected ids
 * in a field and arms a one-shot timer whose callback re-selects those rows on the UI thread.
 * State shared across these members includes sortInformation, loadingColumns,
 * interactionsIdsToReSelect and reSelectInteractionsTimer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseButton = System.Windows.Input.MouseButton;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBoxButtons = System.Windows.MessageBoxButton;
using MessageBoxIcon = System.Windows.MessageBoxImage;
using DialogResult = System.Windows.MessageBoxResult;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using LanguageDictionary = Tomers.WPF.Localization.LanguageDictionary;
using TextBox = System.Windows.Controls.TextBox;
using Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// Interaction logic for WorkbinsView.xaml
    /// </summary>
    public partial class WorkbinsView : UserControl, IWorkbinsView, IMin
    {
        #region Private Methods

        /// <summary>
        /// Builds one GridViewColumn per displayed column name, in the order the options return
        /// them, and registers how each one sorts.
        /// </summary>
        private void LoadColumns(ListView listView)
        {
            // With no model, or with neither a workbin nor an interactions filter selected, the
            // method leaves the grid untouched and does not raise loadingColumns.
            if (Model == null || (Model.CurrentWorkbinObject == null && Model.CurrentInteractionsFilter == null))
                return;
            // The flag stays raised for the whole rebuild, including the sort reapplied near the
            // end, and is lowered only as the last step.
            loadingColumns = true;
            var gView = listView.View as GridView;
            if (gView != null)
            {
                List<columnInfo> displayedColumns;
                // An active interactions filter takes precedence over the current workbin when
                // choosing which stored column list to use.
                if (Model.CurrentInteractionsFilter != null)
                    displayedColumns = InteractionManagementOptions.Default.GetCurrentlyDisplayedColumns(Model.CurrentInteractionsFilter);
                else
                {
                    IWorkbinObject workbinObject = Model.CurrentWorkbinObject;
                    // The workbin's column set is looked up by its media list and its
                    // configuration name.
                    displayedColumns = WorkbinsOptions.Default.GetDisplayedColumns(
                        workbinObject.cfg.getMedias(), 
                        workbinObject.cfg.getCfgName()
                        );
                }
                printArray("LoadColumns GetDisplayedColumns()", displayedColumns);
                // The existing columns are cleared first, so the loop below builds the full set
                // again rather than adding to it.
                ClearColumns(gView);
                int index = 0;
                foreach (columnInfo columnInfo in displayedColumns)
                {
                    double size = 0;
                    // The stored width is parsed with the invariant culture, so "180.5" gives
                    // 180.5 on any locale. An empty or unparseable value becomes -1, and any value
                    // that is not greater than zero makes the column fall back to its hard-coded
                    // default width.
                    if (!Double.TryParse(columnInfo.HeaderSize, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                        size = -1;
                    // Each column is built inside its own try block, so a failure on one column
                    // (for example FindResource throwing because a header resource is not found)
                    // is logged and the remaining columns are still built.
                    try
                    {
                        GridViewColumn col;
                        GridViewColumnHeader header;
                        switch (columnInfo.HeaderName)
                        {
                            case "MessageType":
                                col = new GridViewColumn();
                                // The icon column ignores the stored width: its width is always 44
                                // passed through the font-size ratio converter, so it scales with
                                // the font instead of the user's saved size.
                                col.Width = (double)(new RelativeSizeUsingFontSizeRatioOptionConverter().Convert(44d, null, null, null));
                                header = new GridViewColumnHeader();
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                // Zero padding leaves the narrow icon header with no inner margin.
                                header.Padding = new Thickness(0);
                                col.Header = header;
                                col.CellTemplate = (DataTemplate)FindResource("IconColumnType");
                                gView.Columns.Add(col);
                                AddSortInformation(header.Tag as string, "MessageType");
                                break;
                            case "From":
                                col = new GridViewColumn();
                                // Built-in text columns take their header object from a named
                                // resource, and the header Tag is then set to the column name so
                                // later lookups in sortInformation use that name.
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderFrom");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlock("From");
                                gView.Columns.Add(col);
                                // The width is applied after the column is added; for example a
                                // stored "0" or a missing size gives "From" 100 units.
                                col.Width = size > 0 ? size : 100;
                                AddSortInformation(header.Tag as string, "From");
                                break;
                            case "To":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderTo");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                // "To" uses the custom template, which gives its cells the
                                // click-to-expand behaviour that CreateTemplateTextBlockCustom
                                // attaches to address paths.
                                col.CellTemplate = CreateTemplateTextBlockCustom("To");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 100;
                                AddSortInformation(header.Tag as string, "To");
                                break;
                            case "Subject":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderSubject");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlock("Subject");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 150;
                                AddSortInformation(header.Tag as string, "Subject");
                                break;
                            case "ContactId":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderContactId");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlock("ContactId");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 120;
                                AddSortInformation(header.Tag as string, "ContactId");
                                break;
                            case "Received":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderReceived");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                // Date columns use a template whose text goes through
                                // ConvertDateTimeToString, with a default width of 135.
                                col.CellTemplate = CreateTemplateTextBlockTime("Received");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 135;
                                AddSortInformation(header.Tag as string, "Received");
                                break;
                            case "Delivered":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderDelivered");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlockTime("Delivered");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 135;
                                AddSortInformation(header.Tag as string, "Delivered");
                                break;
                            case "Queued":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderQueued");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlockTime("Queued");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 135;
                                AddSortInformation(header.Tag as string, "Queued");
                                break;
                            case "Submitted":
                                col = new GridViewColumn();
                                header = (GridViewColumnHeader)FindResource("ColumnHeaderSubmitted");
                                col.Header = header;
                                header.Tag = columnInfo.HeaderName;
                                header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                col.CellTemplate = CreateTemplateTextBlockTime("Submitted");
                                gView.Columns.Add(col);
                                col.Width = size > 0 ? size : 135;
                                AddSortInformation(header.Tag as string, "Submitted");
                                break;
                            default:
                                // Any other column name is treated as a custom column. With an
                                // interactions filter active every such name is accepted;
                                // otherwise the name must be a key of CustomDataHeader. A name
                                // matching neither rule produces no column at all.
                                bool isInCustomColumns = false;
                                string colHeaderName = columnInfo.HeaderName;
                                if (Model.CurrentInteractionsFilter != null)
                                {
                                    isInCustomColumns = true;
                                }
                                else if (Model.CustomDataHeader != null && Model.CustomDataHeader.ContainsKey(columnInfo.HeaderName))
                                {
                                    isInCustomColumns = true;
                                }

                                if (isInCustomColumns)
                                {
                                    switch (columnInfo.HeaderName)
                                    {
                                        // These names are date-valued raw attributes: they get a
                                        // date template, a 135 default width and a sort path into
                                        // RawContent.
                                        case "ReceivedAt":
                                        case "DeliveredAt":
                                        case "SubmittedAt":
                                        case "PlacedInQueueAt":
                                        case "AbandonedAt":
                                        case "MovedToQueueAt":
                                        case "ScheduledAt":
                                        case "HeldAt":
                                        case "CompletedAt":
                                        case "AssignedAt":
                                            col = new GridViewColumn();
                                            header = new GridViewColumnHeader();
                                            header.Tag = colHeaderName;
                                            header.HorizontalContentAlignment = HorizontalAlignment.Left;
                                            // The header text is looked up under
                                            // "Workbins.WorkbinsContentView.Header" plus the
                                            // column name, and the column name itself is passed as
                                            // the fallback text.
                                            header.Content = LanguageDictionary.Current.Translate($"Workbins.WorkbinsContentView.Header{columnInfo.HeaderName}", "Content", columnInfo.HeaderName, typeof(string)) as string;
                                            header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                            col.Header = header;
                                            col.CellTemplate = CreateTemplateTextBlockTimeCustom(columnInfo.HeaderName);
                                            gView.Columns.Add(col);
                                            col.Width = size > 0 ? size : 135;
                                            AddSortInformation(header.Tag as string,
                                                $"RawContent[{columnInfo.HeaderName}]");
                                            break;
                                        // These names are non-date raw attributes: they get the
                                        // generic custom template, a 120 default width and a sort
                                        // path into RawContent.
                                        case "ExternalId":
                                        case "InteractionId":
                                        case "ParentId":
                                        case "TenantId":
                                        case "WorkbinAgentGroupId":
                                        case "WorkbinAgentId":
                                        case "WorkbinPlaceGroupId":
                                        case "WorkbinPlaceId":
                                        case "IsLocked":
                                        case "IsOnline":
                                        case "InteractionState":
                                        case "InteractionSubtype":
                                        case "InteractionType":
                                        case "MediaType":
                                        case "Queue":
                                        case "Workbin":
                                        case "SubmittedBy":
                                        case "SubmitSeq":
                                        case "AssignedTo":
                                        case "Priority":
                                        case "ServiceObjective":
                                        case "PlaceInQueueSeq":
                                            col = new GridViewColumn();
                                            header = new GridViewColumnHeader();
                                            header.Tag = colHeaderName;
                                            header.HorizontalContentAlignment = HorizontalAlignment.Left;
                                            header.Content = LanguageDictionary.Current.Translate($"Workbins.WorkbinsContentView.Header{columnInfo.HeaderName}", "Content", columnInfo.HeaderName, typeof(string)) as string;
                                            header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                            col.Header = header;
                                            col.CellTemplate = CreateTemplateTextBlockCustom(columnInfo.HeaderName);
                                            gView.Columns.Add(col);
                                            col.Width = size > 0 ? size : 120;
                                            AddSortInformation(header.Tag as string,
                                                $"RawContent[{columnInfo.HeaderName}]");
                                            break;
                                        // Remaining names are user-defined attributes, whose
                                        // header shows the configured display name and whose sort
                                        // path goes into CustomizedProperties instead of
                                        // RawContent.
                                        default:
                                            col = new GridViewColumn();
                                            header = new GridViewColumnHeader();
                                            header.Tag = colHeaderName;
                                            header.HorizontalContentAlignment = HorizontalAlignment.Left;
                                            // The display name is passed through
                                            // UnderscoreDecorate so any underscores in it are
                                            // shown as literal characters in the header.
                                            header.Content = UnderscoreDecorate(WorkbinsOptions.Default.customAttributes.GetDisplayName(columnInfo.HeaderName));
                                            header.SizeChanged += GridViewColumnHeader_SizeChanged;
                                            col.Header = header;
                                            col.CellTemplate = CreateTemplateTextBlockCustom(columnInfo.HeaderName);
                                            gView.Columns.Add(col);
                                            col.Width = size > 0 ? size : 120;
                                            string headerName = header.Tag as string;
                                            if (headerName != null)
                                            {
                                                AddSortInformation(headerName, $"CustomizedProperties[{columnInfo.HeaderName}]");
                                            }
                                            break;
                                    }
                                }
                                break;

                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and the loop continues with the next column.
                        log.Error("LoadColumns Exception", e);
                    }
                    ++index;
                }
            }
            log.Debug("LoadColumns Completed");

            // Only workbins have a stored sort to reapply. This step runs even when the list's
            // view is not a GridView, as long as a workbin is selected.
            if (listView != null && Model.CurrentWorkbinObject != null)
            {
                // The sort state is kept per bin context, selected by the current workbin
                // parameter.
                SortDescription currentSort = Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort;
                // A property name of "UNKNOWN" marks a bin context that has no sort to reapply.
                if (currentSort.PropertyName != "UNKNOWN")
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("SetSorting '{0}' by '{1}'",
                                        Model.CurrentWorkbinObject.cfg.GetName(),
                                        Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort.PropertyName);
                    }
                    SetSorting(listView, currentSort);
                }
            }
            loadingColumns = false;
        }

        /// <summary>
        /// Updates the action-result list after a multi-interaction command. Failed interactions
        /// stay and get the failure message as tooltip; successful ones are removed; other results
        /// and interactions without a result context are left as they are.
        /// </summary>
        private void UpdateActionResultsBackgroundInInteractionsActionResultsList(MultipleInteractionsCommandContext multipleInteractionsContext)
        {
            // A null or empty result list ends the call; the two log messages only tell which of
            // the two cases happened.
            if (Model.InteractionsListForActionResults == null ||
                Model.InteractionsListForActionResults.Count == 0)
            {
                if (Model.InteractionsListForActionResults == null)
                    log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... return because Model.InteractionsListForActionResults == null!! ");
                else if (Model.InteractionsListForActionResults.Count == 0)
                    log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... return because Model.InteractionsListForActionResults.Count == 0!! ");
                return;
            }

            log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList...  nbResult = " + Model.InteractionsListForActionResults.Count);
            // Successful items are collected first and removed after the loop, because removing
            // inside the index loop would shift the list and skip the item that follows each
            // removal.
            ObservableCollection<IItemWorkbins> interactionsToRemoveList = new ObservableCollection<IItemWorkbins>();
            for (int index = 0; index < Model.InteractionsListForActionResults.Count; index++)
            {
                IItemWorkbins interaction = Model.InteractionsListForActionResults[index];
                // Results are looked up by interaction id in the command context.
                var resultContext = multipleInteractionsContext.GetInteractionContextResult(interaction.Id);
                if (resultContext != null)
                {
                    switch (resultContext.CommandResult)
                    {
                        case CommandResult.Failure:
                            // A failure with no message leaves the interaction in the list without
                            // changing its tooltip.
                            if (!String.IsNullOrEmpty(resultContext.InformationMessage))
                            {
                                log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... for interaction " + interaction.Id + ", ToolTip = " + resultContext.InformationMessage);
                                interaction.ActionResultToolTip = resultContext.InformationMessage;
                            }
                            else
                                log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... for interaction " + interaction.Id + ", resultContext.InformationMessage null or emplty... NO TOOLTIP!");
                            break;

                        case CommandResult.Success:
                            log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... for interaction " + interaction.Id + ", Do not display interaction in case of success !!");
                            interactionsToRemoveList.Add(interaction);
                            break;
                        default:
                            break;
                    }
                }
                else
                    log.Debug("[.MultiSelect.] UpdateActionResultsBackgroundInInteractionsActionResultsList... for interaction " + interaction.Id + ", resultContext not found !!");
            }

            // Removal runs only after the whole list has been checked against the command results.
            for (int i = 0; i < interactionsToRemoveList.Count; i++)
            {
                Model.InteractionsListForActionResults.Remove(interactionsToRemoveList[i]);
            }
            interactionsToRemoveList.Clear();
        }

        /// <summary>
        /// Schedules re-selection of the rows touched by a multi-interaction command, 500 ms from
        /// now.
        /// </summary>
        private void TimerReSelectInteractionsInCurrentInteractionsList(MultipleInteractionsCommandContext multipleInteractionsContext)
        {
            log.Debug("[.edit.] TimerReSelectInteractionsInCurrentInteractionsList... ");

            // With no interactions displayed there is nothing to re-select, so no timer is armed.
            if (Model.ListInteraction == null || Model.ListInteraction.Count == 0)
                return;

            // The ids are stored in a field because the timer callback reads them later. A second
            // call before the timer fires replaces the ids, so only the latest set is re-selected.
            interactionsIdsToReSelect = multipleInteractionsContext.GetInteractionIdsList();
            if (interactionsIdsToReSelect == null)
                return;

            // One timer is created lazily and then reused for every later request.
            if (reSelectInteractionsTimer == null)
            {
                reSelectInteractionsTimer = new System.Threading.Timer(ReSelectInteractionsInCurrentInteractionsList);
            }
            // A due time of 500 ms with a period of 0 makes the timer fire once; calling Change
            // again before it fires restarts the 500 ms countdown.
            reSelectInteractionsTimer.Change(500, 0);

        }

        /// <summary>
        /// Timer callback: it runs on a thread-pool thread, so all work on the list and its
        /// selection is marshalled to the UI dispatcher.
        /// </summary>
        private void ReSelectInteractionsInCurrentInteractionsList(object state)
        {
            log.Debug("[.edit.] ReSelectInteractionsInCurrentInteractionsList... ");

            // When Application.Current is null there is no dispatcher to use, and the callback
            // does nothing.
            if (Application.Current != null)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                // Invoke blocks the timer thread until the UI thread has finished the selection
                // work.
                dispatcher.Invoke(new Action
                (
                    () =>
                    {
                        log.Debug("[.edit.] ReSelectInteractionsInCurrentInteractionsList... search for interactions to select...");
                        for (int i = 0; i < Model.ListInteraction.Count; i++)
                        {
                            IItemWorkbins item = Model.ListInteraction[i];
                            // Matching rows are added to the current selection; rows already
                            // selected are not cleared first.
                            if (interactionsIdsToReSelect.Contains(item.Id))
                            {
                                log.Debug("[.edit.] ReSelectInteractionsInCurrentInteractionsList... id: " + item.Id + " found in multipleInteractionsContext >> Re-Select It!");
                                GridViewWorkbins.SelectedItems.Add(item);
                            }
                            else
                                log.Debug("[.edit.] ReSelectInteractionsInCurrentInteractionsList... id: " + item.Id + " not found in multipleInteractionsContext >> Do NOT Re-Select It!");
                        }
                        // The id list is emptied and the field set to null, so each stored set of
                        // ids is used by one re-selection only.
                        interactionsIdsToReSelect.Clear();
                        interactionsIdsToReSelect = null;
                    }
                ));
            }
        }

        /// <summary>
        /// Doubles every underscore, so "Order_Ref" becomes "Order__Ref", which WPF access-key text
        /// shows as a single literal underscore instead of an access-key marker. Text without
        /// underscores is returned unchanged.
        /// </summary>
        private string UnderscoreDecorate(string source)
        {
            if (source.Contains("_"))
                return source.Replace("_","__");
            return source;
        }

        /// <summary>
        /// Registers the property a header tag sorts on, with Descending as the starting direction.
        /// When the tag is already present, the existing entry, including any direction already
        /// stored for it, is kept and the new property is ignored.
        /// </summary>
        private void AddSortInformation(string tag, string property)
        {
            if (sortInformation.ContainsKey(tag))
            {
                return;
            }
            var sortInfo = new SortColumnInformation();
            sortInfo.Direction = ListSortDirection.Descending;
            sortInfo.SortedProperty = property;
            sortInformation[tag] = sortInfo;
        }

        /// <summary>
        /// Click handler for address cells: it walks up the visual tree from the clicked element to
        /// its row, then toggles wrapping and trimming of every TextBlock tagged "Emails" in that
        /// row, so one click expands or collapses all address cells of that row together.
        /// </summary>
        private void TextBlock_MouseUp(object sender, MouseEventArgs e)
        {
            var target = (DependencyObject)e.OriginalSource;

            // A click whose source has no ListViewItem among its ancestors ends with target null
            // and is ignored.
            while (target != null && !(target is ListViewItem))
            {
                target = VisualTreeHelper.GetParent(target);
            }

            if (target == null) return;

            if (target is ListViewItem)
            {
                var listViewItem = target as ListViewItem;
                foreach (var textBlock in FindVisualChildren<TextBlock>(listViewItem))
                {
                    if (textBlock.Tag != null && textBlock.Tag.ToString() == "Emails")
                    {
                        // Wrap and trimming are toggled independently; starting from the
                        // template's NoWrap and CharacterEllipsis, each click flips both together
                        // between the collapsed and expanded states.
                        if (textBlock.TextWrapping == TextWrapping.NoWrap)
                        {
                            textBlock.TextWrapping = TextWrapping.Wrap;
                        }
                        else
                        {
                            textBlock.TextWrapping = TextWrapping.NoWrap;
                        }
                        if (textBlock.TextTrimming == TextTrimming.CharacterEllipsis)
                        {
                            textBlock.TextTrimming = TextTrimming.None;
                        }
                        else
                        {
                            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields every descendant of type T in depth-first pre-order, each element before
        /// its own children. The starting element itself is never yielded, and a null start yields
        /// nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // The recursion descends into every child, whether or not it matched T, so
                    // matches nested under other element types are still found.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a single-line cell whose Text and ToolTip are both bound to the same property
        /// path on the row item, so the tooltip shows the full value when the cell trims it with an
        /// ellipsis.
        /// </summary>
        private DataTemplate CreateTemplateTextBlock(string path)
        {
            var dataTemplate = new DataTemplate();

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding(path));
            textBlockFactory.SetBinding(ToolTipProperty, new Binding(path));

            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }
        
        /// <summary>
        /// Builds a single-line TextBlock with ellipsis trimming that shows the given name.
        /// </summary>
        private FrameworkElement CreateColumnHeader(string name)
        {
            TextBlock block = new TextBlock();
            block.TextTrimming = TextTrimming.CharacterEllipsis;
            block.TextWrapping = TextWrapping.NoWrap;
            block.Text = name;
            return block;
        }


        /// <summary>
        /// Prefixes "Workbin" to four agent and place id names, so "AgentId" becomes
        /// "WorkbinAgentId", the form used in the raw column list of LoadColumns. Any other name is
        /// returned unchanged, and null or empty input gives "".
        /// </summary>
        private string AjustPropertyName(string Name)
        {
            if (string.IsNullOrEmpty(Name))
                return "";

            switch (Name)
            {
                case "AgentId":
                case "AgentGroupId":
                case "PlaceId":
                case "PlaceGroupId":
                    return "Workbin"+Name;
            }

            return Name;
        }

        /// <summary>
        /// Builds a cell for a custom or raw attribute. The binding has no path, so the whole row
        /// item reaches WorkbinInteractionPropertyAccessor, with the attribute name as converter
        /// parameter; the same converted value feeds the tooltip.
        /// </summary>
        private DataTemplate CreateTemplateTextBlockCustom(string path)
        {
            var dataTemplate = new DataTemplate();

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            var binding = new Binding();
            binding.Converter = new WorkbinInteractionPropertyAccessor();
            binding.ConverterParameter = path;
            // Address columns get the click handler and the "Emails" tag that TextBlock_MouseUp
            // looks for when toggling wrap.
            if (path == "CcAddresses" || path == "BccAddresses" || path == "To")
            {
                textBlockFactory.AddHandler(TextBlock.MouseLeftButtonUpEvent, new MouseButtonEventHandler(TextBlock_MouseUp));
                textBlockFactory.SetBinding(TextBlock.TextProperty, binding);
                textBlockFactory.SetValue(TextBlock.TagProperty, "Emails");
                // A transparent background, unlike a null one, lets clicks on the empty part of
                // the cell reach the TextBlock and raise MouseLeftButtonUp.
                textBlockFactory.SetValue(TextBlock.BackgroundProperty, Brushes.Transparent);
            }
            else
            {
                textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
                textBlockFactory.SetBinding(TextBlock.TextProperty, binding);
            }
            textBlockFactory.SetBinding(ToolTipProperty, binding);

            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }

        /// <summary>
        /// Date counterpart of the custom template: the whole row item goes to
        /// WorkbinDateInteractionPropertyAccessor with the attribute name as parameter, and the
        /// tooltip shows the same converted text.
        /// </summary>
        private DataTemplate CreateTemplateTextBlockTimeCustom(string path)
        {
            var dataTemplate = new DataTemplate();

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            var binding = new Binding();
            binding.Converter = new WorkbinDateInteractionPropertyAccessor();
            binding.ConverterParameter = path;

            textBlockFactory.SetBinding(TextBlock.TextProperty, binding);
            textBlockFactory.SetBinding(ToolTipProperty, binding );

            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }

        /// <summary>
        /// Builds a cell for a built-in date property; the text goes through
        /// ConvertDateTimeToString.
        /// </summary>
        private DataTemplate CreateTemplateTextBlockTime(string path)
        {
            var dataTemplate = new DataTemplate();

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);

            var binding = new Binding(path);
            binding.Converter = new ConvertDateTimeToString();

            textBlockFactory.SetBinding(TextBlock.TextProperty, binding);

            // The tooltip binding has no converter, so it shows the bound value in its default
            // string form rather than the converted text.
            textBlockFactory.SetBinding(ToolTipProperty, new Binding(path));

            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }

        

        /// <summary>
        /// Decides whether sorting relies on the database search. It is false when the channel does
        /// not support workbin search. When search is disabled for the workbin it is false with
        /// notifications on and true otherwise. When search is enabled, any basic-search text gives
        /// true; with no text, notifications on gives false and off gives true. A workbin must be
        /// selected, since its configuration option is read.
        /// </summary>
        private bool IsDBSortUsed
        {
            get
            {
                if (!WorkbinsCollection.IsWorkbinSearchSupported(agentMultimedia.Channel, log))
                {
                    return false;
                }

                if (WorkbinsOptions.Default.IsSearchDisabled(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                {
                    if (WorkbinsOptions.Default.IsNotifyEnabled(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                    {
                        return false;
                    }
                    return true;
                }

                if (!string.IsNullOrEmpty(ValueBasicSearch.Text))
                {
                    return true;
                }

                if (WorkbinsOptions.Default.IsNotifyEnabled(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion //Private Methods
    }
}
