/*
 * Builds and handles two split-button drop-down menus in the contact history view: one that
 * filters listed interactions by media type and by configured custom attributes, and one that
 * offers actions on the selected interaction. The filter menu is rebuilt on every mouse or key
 * press of its button, before it opens. It reads "contact.history.filters-" keys from the case's
 * contextual configuration, or the general one when there is none, and seeds the filter objects
 * stored in Model.InteractionFilter (keyed by attribute name) from the first configured value of
 * each key. Clicking a filter item copies that item's filter onto the stored filter for its
 * attribute, updates the filter icon and starts a new search. The more-action menu is rebuilt the
 * same way from the grid's selected row or from a button's own row, and its clicks are dispatched
 * by the type of object stored on each menu item.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView
    {
        #region Properties

        /// <summary>
        /// Keeps the slider's accessible name in step with its position: the value is first handed
        /// to TimerSetSlider as an eTimePeriod, then a translated "Time Range: " prefix is joined
        /// to a translated label for that position.
        /// </summary>
        private void SliderPeriod_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The double value is cast to int before the enum cast, so any fractional part is
            // dropped here, while the name checks below compare the exact double.
            TimerSetSlider((eTimePeriod)(int)SliderPeriod.Value);
            LanguageDictionary dictionaryCurrent = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            string sAutomationPropertiesName = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodText", "Text", "Time Range: ", typeof(string)) as string;
            string sValue = "";
            // Positions 1 to 5 map to Archive, All, 1 month, 1 week and 1 day; any other value,
            // including a non-whole one, gets the "Unknown" text.
            if (SliderPeriod.Value == 1)
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceArchive", "Text", "Archive", typeof(string)) as string;
            }
            else if (SliderPeriod.Value == 2)
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceAll", "Text", "All", typeof(string)) as string;
            }
            else if (SliderPeriod.Value == 3)
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceOneMonth", "Text", "1 month", typeof(string)) as string;
            }
            else if (SliderPeriod.Value == 4)
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceOneWeek", "Text", "1 week", typeof(string)) as string;
            }
            else if (SliderPeriod.Value == 5)
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceOneDay", "Text", "1 day", typeof(string)) as string;
            }
            else
            {
                sValue = dictionaryCurrent.Translate("Contacts.ContactHistoryView.SliderPeriodTextTimeChoice0", "Text", "Unknown", typeof(string)) as string;
            }
            // For example, with English text, position 3 gives the name "Time Range: 1 month",
            // which screen readers announce.
            SliderPeriod.SetValue(AutomationProperties.NameProperty, sAutomationPropertiesName + sValue);
        }

        /// <summary>
        /// Returns the interaction behind the grid's selected row, or null when the grid is hidden,
        /// nothing is selected, the row is not a DataRowView, its first column is not a string, or
        /// HasTab holds no IGraphicInteraction for that key.
        /// </summary>
        private IIWInteraction GetElementSelected()
        {
            if (GridViewContact.Visibility == Visibility.Visible && GridViewContact.SelectedItem != null)
            {
                DataRowView drv = this.GridViewContact.SelectedItem as DataRowView;
                if (drv != null)
                {
                    // The first column of the row holds the key under which HasTab stores the
                    // row's graphic interaction.
                    Object o = drv.Row.ItemArray.GetValue(0);
                    if (o is string)
                    {
                        // The HasTab entry is cast with "as", so an entry of any other type is
                        // treated the same as a missing one.
                        IGraphicInteraction gInteraction = HasTab[(string) o] as IGraphicInteraction;
                        if (gInteraction == null)
                            return null;
                        return gInteraction.WInteraction;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Management the Click on SplitButton

        #region SplitButtonFilterShowTypeInteractions

        /// <summary>
        /// The menu for this button is filled by the preview mouse and key handlers below, which
        /// run before the click.
        /// </summary>
        private void splitButtonFilterShowTypeInteractions_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event of the splitButtonFilterShowTypeInteractions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void splitButtonFilterShowTypeInteractions_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The menu is rebuilt on every press so its check marks reflect the current model
            // filters; no contact is passed from this button.
            Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton = sender as Torravan.Desktop.WPFCommon.Controls.SplitButton;
            if (splitButton != null)
            {
                LoadSplitButtonMenuFilterInteraction(splitButton, null);
            }
        }
        /// <summary>
        /// Handles the PreviewKeyDown event of the splitButtonFilterShowTypeInteractions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void splitButtonFilterShowTypeInteractions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The keyboard path rebuilds the menu in the same way as the mouse path, so opening it
            // from the keyboard shows the same items.
            Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton = sender as Torravan.Desktop.WPFCommon.Controls.SplitButton;
            if (splitButton != null)
            {
                LoadSplitButtonMenuFilterInteraction(splitButton, null);
            }
        }

        /// <summary>
        /// Loads the split button menu filter interaction.
        /// </summary>
        /// <param name="splitButton">The split button.</param>
        /// <param name="graphicContact"></param>
        private void LoadSplitButtonMenuFilterInteraction(Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton, IGraphicContact graphicContact)
        {
            // The case's contextual configuration takes precedence over the general configManager;
            // the general one is used when there is no current case or it has no contextual
            // manager.
            IConfigManager contextualConfigManager = null;
            if (caseCurrentInteraction != null)
                contextualConfigManager = caseCurrentInteraction.ContextualConfigManager;
            // bInxFilters is only ever set to true here, never back to false, so once a contextual
            // configuration has been seen, later loads keep treating custom filters as contextual.
            if (contextualConfigManager == null)
                contextualConfigManager = configManager;
            else
                bInxFilters = true;

            // First pass: only finds out whether at least one usable custom filter exists, which
            // decides the media menu's separators; it stops at the first one.
            bool CustomFilterDefined = false;
            string[] listConfigKeys = contextualConfigManager.AllKeys;
            string[] customFilterValues;
            if (listConfigKeys != null)
            {
                foreach (string sKey in listConfigKeys)
                {
                    // A key such as "contact.history.filters-Priority" names the attribute
                    // "Priority"; its value is a list whose first entry is the default selection.
                    if (sKey.StartsWith("contact.history.filters-"))
                    {
                        string customFilterName = sKey.Substring("contact.history.filters-".Length);
                        // An empty suffix and the literal "<attribute>" are skipped, so neither
                        // can become a filter attribute.
                        if (!string.IsNullOrEmpty(customFilterName)
                            && customFilterName != "<attribute>"
                           )
                        {
                            // Only attributes the model reports as searchable count; others are
                            // skipped silently in this pass and logged in the second.
                            if (Model.GetInteractionContactAttributes().IsValidSearchableAttribute(customFilterName))
                            {
                                customFilterValues = contextualConfigManager.GetValueAsStringArray(sKey, new string[0]);
                                // A key with an empty value list does not count as a defined
                                // custom filter.
                                if (customFilterValues.Length > 0)
                                {
                                    CustomFilterDefined = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Makes sure a media-type filter exists in the model, created as "All" with no
            // condition, because the media menu reads its state to decide which item is checked.
            IFilterInteraction ModelInteractionFilter = Model.InteractionFilter["MediaTypeId"] as IFilterInteraction;
            if (ModelInteractionFilter == null)
            {
                ModelInteractionFilter = container.Resolve<IFilterInteraction>();
                ModelInteractionFilter.InxAttribute = "MediaTypeId";
                ModelInteractionFilter.FilterActivated = typeFilter.All;
                ModelInteractionFilter.FilterCondition = null;
                Model.InteractionFilter.Add("MediaTypeId", ModelInteractionFilter);
            }
            // The media menu is loaded first because it clears the whole context menu; the custom
            // groups loaded afterwards are appended to it.
            if (splitButton != null)
            {
                LoadSplitButtonMenuFilterInteractionMedia(splitButton, graphicContact, CustomFilterDefined,
                                                          ModelInteractionFilter);
            }

            // Second pass: repeats the same key checks, then seeds each custom filter from its
            // first configured value and appends its menu group.
            if (CustomFilterDefined)
            {
                string customFilterName;
                foreach (string sKey in listConfigKeys)
                {
                    if (sKey.StartsWith("contact.history.filters-"))
                    {
                        customFilterName = sKey.Substring("contact.history.filters-".Length);
                        if (!string.IsNullOrEmpty(customFilterName)
                            && customFilterName != "<attribute>")
                        {
                            if (Model.GetInteractionContactAttributes().IsValidSearchableAttribute(customFilterName))
                            {
                                customFilterValues = contextualConfigManager.GetValueAsStringArray(sKey, new string[0]);
                                if (customFilterValues.Length > 0)
                                {
                                    // The stored filter for this attribute is reused when it
                                    // exists, so a selection already made is kept unless the
                                    // condition below resets it.
                                    ModelInteractionFilter = Model.InteractionFilter[customFilterName] as IFilterInteraction;
                                    bool FilterCreated = false;
                                    if (ModelInteractionFilter == null)
                                    {
                                        FilterCreated = true;
                                        ModelInteractionFilter = container.Resolve<IFilterInteraction>();
                                    }
                                    // Because && binds tighter than ||, the default is applied
                                    // when nothing was chosen by hand, or when the hand choice was
                                    // made on a regular filter and contextual filters are now
                                    // active; a hand choice made on contextual filters is left
                                    // alone.
                                    if (filterManualySelection == eFilterManualySelection.No
                                        || filterManualySelection == eFilterManualySelection.YesOnRegularFilter
                                        && bInxFilters)
                                    {
                                        // Resetting to No here means every later custom filter in
                                        // this same loop also gets its configured default.
                                        filterManualySelection = eFilterManualySelection.No;
                                        ModelInteractionFilter.InxAttribute = customFilterName;
                                        // "$All$" and "$Other$" select the All and Other modes
                                        // without a condition; any other value becomes a defined
                                        // condition, e.g. ["High","Low"] starts the attribute
                                        // filtered on "High".
                                        switch (customFilterValues[0])
                                        {
                                            case "$All$":
                                                ModelInteractionFilter.FilterActivated = typeFilter.All;
                                                ModelInteractionFilter.FilterCondition = null;
                                                break;
                                            case "$Other$":
                                                ModelInteractionFilter.FilterActivated = typeFilter.Other;
                                                ModelInteractionFilter.FilterCondition = null;
                                                break;
                                            default:
                                                ModelInteractionFilter.FilterActivated = typeFilter.Define;
                                                ModelInteractionFilter.FilterCondition = customFilterValues[0];
                                                break;

                                        }
                                        // A configured default is a plain condition, so any
                                        // expression left from a media-style selection is cleared.
                                        ModelInteractionFilter.FilterExpression = null;
                                        // Only a filter created in this call is added; an existing
                                        // one is already stored under the same key, and adding it
                                        // again would duplicate the key.
                                        if (FilterCreated)
                                        {
                                            Model.InteractionFilter.Add(customFilterName, ModelInteractionFilter);
                                        }
                                    }
                                    // Every valid custom filter gets an empty per-attribute table
                                    // here. LoadSplitButtonMenuFilterInteractionCustom reads that
                                    // table by customFilterName, and the table has to exist before the
                                    // menu is loaded.
                                    if (Model.ConditionByCustomAttribute == null)
                                        Model.ConditionByCustomAttribute = new Hashtable();
                                    // Each custom attribute gets its own value table once; later
                                    // loads keep the values already stored.
                                    if (!Model.ConditionByCustomAttribute.ContainsKey(customFilterName))
                                    {
                                        Model.ConditionByCustomAttribute.Add(customFilterName, new Hashtable());

                                    }
                                    // A group is shown only when more than one value is
                                    // configured: a single value fixes the filter to that value
                                    // with nothing to choose from.
                                    if (splitButton != null && customFilterValues.Length > 1)
                                    {
                                        LoadSplitButtonMenuFilterInteractionCustom(splitButton, graphicContact, customFilterName,
                                                                                   customFilterValues,
                                                                                   ModelInteractionFilter);
                                    }
                                }
                            }
                            else
                            {
                                // Keys whose attribute the model does not report as searchable are
                                // reported here and otherwise ignored.
                                log.WarnFormat("The CustomFilters '{0}' is ignored", customFilterName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the context menu and fills it with an "All" item, one item per media filter from
        /// the attribute configuration, and an "Other" item, checking whichever matches the model's
        /// current media-type filter.
        /// </summary>
        private void LoadSplitButtonMenuFilterInteractionMedia(Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton, IGraphicContact graphicContact, bool CustomFilterDefined, IFilterInteraction ModelInteractionFilter)
        {
            // Clearing first means every press starts from an empty menu, so items never pile up
            // across openings.
            splitButton.ContextMenu.Items.Clear();

            IFilterInteraction sActionContactAll = container.Resolve<IFilterInteraction>();
            sActionContactAll.FilterActivated = typeFilter.All;
            sActionContactAll.FilterCondition = null;
            sActionContactAll.InxAttribute = "MediaTypeId";
            // Each item carries a fresh filter object as its DataContext; the click handler copies
            // that object's settings onto the stored model filter.
            splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableMedia(LabelMenuShowItemAllInteractions, sActionContactAll,
                                                                      ModelInteractionFilter.FilterActivated ==
                                                                      typeFilter.All));
            // Separators around the media items are added only when no custom filters follow,
            // keeping the menu shorter when custom groups add their own separators.
            if (!CustomFilterDefined)
            {
                splitButton.ContextMenu.Items.Add(new Separator());
            }

            //Load from configuration!!!
            var interactionContactAttributes = Model.GetInteractionContactAttributes() as InteractionContactAttributes;
            if (interactionContactAttributes != null)
            {
                System.Collections.ObjectModel.ObservableCollection<Filter.IAdvancedFilterMediaType> listFilter =
                    interactionContactAttributes.GetListOfFiltersLoading();

                // Each configured media filter carries an attribute, a condition and an
                // expression, all copied onto the item's filter object so a click can apply them
                // unchanged.
                foreach (var sDataOneMedia in listFilter)
                {
                    IFilterInteraction sAction = container.Resolve<IFilterInteraction>();
                    sAction.InxAttribute = sDataOneMedia.InxAttribute;
                    sAction.FilterActivated = typeFilter.Define;
                    sAction.FilterCondition = sDataOneMedia.Condition;
                    sAction.FilterExpression = sDataOneMedia.Expression;
                    string sLabelControlMenuShowDisplayNameMedia = string.Format(LabelMenuShowDisplayNameMedia,
                                                                                 sDataOneMedia.FilterDisplayName);
                    // An item is checked when the model filter is in defined mode with the same
                    // non-null condition, or when it has the same non-null expression; && binds
                    // tighter than ||, so an expression match checks the item whatever the mode.
                    splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableMedia(sLabelControlMenuShowDisplayNameMedia,
                                                                               sAction,
                                                                               (ModelInteractionFilter.FilterActivated ==
                                                                                typeFilter.Define &&
                                                                                ModelInteractionFilter.FilterCondition !=
                                                                                null &&
                                                                                ModelInteractionFilter.FilterCondition ==
                                                                                sAction.FilterCondition
                                                                                ||
                                                                                ModelInteractionFilter.FilterExpression !=
                                                                                null &&
                                                                                ModelInteractionFilter.FilterExpression ==
                                                                                sAction.FilterExpression)));
                }
            }

            if (!CustomFilterDefined)
            {
                splitButton.ContextMenu.Items.Add(new Separator());
            }
            // The "Other" item uses an empty condition rather than null; the click handler stores
            // null for Other regardless of this value.
            IFilterInteraction sActionContactAllOther = container.Resolve<IFilterInteraction>();
            sActionContactAllOther.FilterActivated = typeFilter.Other;
            sActionContactAllOther.FilterCondition = "";
            sActionContactAllOther.InxAttribute = "MediaTypeId";
            splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableMedia(LabelMenuShowOtherMedia, sActionContactAllOther,
                                                                      ModelInteractionFilter.FilterActivated ==
                                                                      typeFilter.Other));
        }

        /// <summary>
        /// Appends one group for a custom attribute: a separator, then one item per configured
        /// value, with "$All$" and "$Other$" turned into mode items and every other value into a
        /// condition item.
        /// </summary>
        private void LoadSplitButtonMenuFilterInteractionCustom(Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton, IGraphicContact graphicContact, string customFilterName, string[] customFilterValues, IFilterInteraction ModelInteractionFilter)
        {
            //Load from configuration!!!
            splitButton.ContextMenu.Items.Add(new Separator());

            var interactionContactAttributes = Model.GetInteractionContactAttributes() as InteractionContactAttributes;
            if (interactionContactAttributes != null)
            {
                // The count is taken after the separator, so it is the index of this group's first
                // item, which is always a MenuItem.
                int countContextMenuItemsBefore = splitButton.ContextMenu.Items.Count;
                bool bCheckable = false;
                IContactHandling contactHandling = container.Resolve<IContactHandling>();

                // Handled turns true as soon as any item in the group is checked; it never turns
                // back to false.
                bool Handled = false;

                foreach (string sValue in customFilterValues)
                {
                    switch (sValue)
                    {
                        // The "All" item's label is the format string filled with the attribute
                        // name, and it is checked when the model filter is in All mode.
                        case "$All$":
                            {
                                IFilterInteraction sActionContactOneMedia = container.Resolve<IFilterInteraction>();
                                sActionContactOneMedia.FilterActivated = typeFilter.All;
                                sActionContactOneMedia.FilterCondition = null;
                                sActionContactOneMedia.InxAttribute = customFilterName;
                                string sLabelControlMenuShowDisplayNameCustomFilter =
                                    string.Format(LabelMenuShowItemAllCustomFilter, customFilterName);
                                bCheckable = ModelInteractionFilter.FilterActivated == typeFilter.All;
                                splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableCustom(sLabelControlMenuShowDisplayNameCustomFilter,
                                                                                  sActionContactOneMedia,
                                                                                  bCheckable
                                                                                  )
                                                                  );
                                if (!Handled)
                                    Handled = bCheckable;
                                // continue skips the condition-item code below, which applies only
                                // to plain values.
                                continue;
                            }
                        // The "Other" item works like the "All" item but selects Other mode.
                        case "$Other$":
                            {
                                IFilterInteraction sActionContactOneMedia = container.Resolve<IFilterInteraction>();
                                sActionContactOneMedia.FilterActivated = typeFilter.Other;
                                sActionContactOneMedia.FilterCondition = "";
                                sActionContactOneMedia.InxAttribute = customFilterName;
                                string sLabelControlMenuShowDisplayNameCustomFilter =
                                    string.Format(LabelMenuShowOtherCustomFilter, customFilterName);
                                bCheckable = ModelInteractionFilter.FilterActivated == typeFilter.Other;
                                splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableCustom(sLabelControlMenuShowDisplayNameCustomFilter,
                                                                                  sActionContactOneMedia,
                                                                                  bCheckable
                                                                                  )
                                                                  );
                                if (!Handled)
                                    Handled = bCheckable;
                                continue;
                            }
                    }


                    // This relies on LoadSplitButtonMenuFilterInteraction having created the table
                    // for this attribute, keyed by customFilterName.
                    Hashtable hashTABLE =
                        Model.ConditionByCustomAttribute[customFilterName] as Hashtable;
                    // Each plain value is recorded once in the attribute's value table, so
                    // reopening the menu does not add it twice.
                    if (!hashTABLE.ContainsKey(sValue))
                    {
                        hashTABLE.Add(sValue, sValue);
                    }

                    // A plain value becomes a defined filter whose condition is the value itself,
                    // e.g. "Low" filters the attribute on "Low".
                    IFilterInteraction sActionContactOneCondition = container.Resolve<IFilterInteraction>();
                    sActionContactOneCondition.InxAttribute = customFilterName;
                    sActionContactOneCondition.FilterActivated = typeFilter.Define;
                    sActionContactOneCondition.FilterCondition = sValue;
                    string sLabelControl = string.Format(LabelMenuShowDisplayNameCustomFilter, customFilterName, sValue);

                    // The same matching rule as for media items: a matching non-null condition in
                    // defined mode, or a matching non-null expression.
                    bCheckable = ModelInteractionFilter.FilterActivated == typeFilter.Define &&
                         ModelInteractionFilter.FilterCondition != null &&
                         ModelInteractionFilter.FilterCondition == sActionContactOneCondition.FilterCondition
                         ||
                         ModelInteractionFilter.FilterExpression !=
                         null &&
                         ModelInteractionFilter.FilterExpression ==
                         sActionContactOneCondition.FilterExpression;

                    splitButton.ContextMenu.Items.Add(CreateMenuItemCheckableCustom(sLabelControl,
                                                                              sActionContactOneCondition,
                                                                              bCheckable)
                                                      );
                    if (!Handled)
                    {
                        Handled = bCheckable;
                    }
                }

                // When no item matched the model filter, the group's first item is shown as
                // checked; only the check mark changes, not the stored filter.
                if (!Handled)
                {
                    //The default value must be checked!
                    ((MenuItem)splitButton.ContextMenu.Items[countContextMenuItemsBefore]).IsChecked = true;
                }
            }
        }


        /// <summary>
        /// Creates the context menu item.
        /// </summary>
        /// <param name="Header">The context menu header.</param>
        /// <param name="sActionContact">The action contact.</param>
        /// <returns></returns>
        private MenuItem CreateMenuItemCheckableMedia(string Header, object sActionContact, bool IsCheckable)
        {

            // IsChecked only sets the check mark shown; IsCheckable is not set, so clicking does
            // not toggle it, and the marks refresh on the next rebuild.
            MenuItem item = new MenuItem();
            item.Header = Header;
            item.IsChecked = IsCheckable;
            item.DataContext = sActionContact;
            item.Click += new RoutedEventHandler(OnClickContextFilterInteractionMedia);
            return item;
        }

        /// <summary>
        /// Builds an item like the media variant, but its click goes to the custom handler, which
        /// also records that a selection was made by hand.
        /// </summary>
        private MenuItem CreateMenuItemCheckableCustom(string Header, object sActionContact, bool IsCheckable)
        {

            MenuItem item = new MenuItem();
            item.Header = Header;
            item.IsChecked = IsCheckable;
            item.DataContext = sActionContact;
            item.Click += new RoutedEventHandler(OnClickContextFilterInteractionCustom);
            return item;
        }

        /// <summary>
        /// Handles the click event of the menu item in the context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnClickContextFilterInteractionMedia(object sender, RoutedEventArgs args)
        {
            // Applies the clicked media item's filter to the model's filter for the same
            // attribute, creating and storing one if needed, then refreshes the icon and
            // accessible name and starts a search.
            MenuItem CurrentMenuItem = sender as MenuItem;
            if (CurrentMenuItem != null)
            {
                IFilterInteraction sActionFilter = CurrentMenuItem.DataContext as IFilterInteraction;
                if (sActionFilter != null)
                {
                    // Getting the right Interaction
                    IFilterInteraction ModelInteractionFilter = Model.InteractionFilter[sActionFilter.InxAttribute] as IFilterInteraction;
                    // A missing entry is created and stored before its fields are set, so the
                    // search that follows finds it in Model.InteractionFilter.
                    if (ModelInteractionFilter == null)
                    {
                        ModelInteractionFilter = container.Resolve<IFilterInteraction>();
                        Model.InteractionFilter.Add(sActionFilter.InxAttribute, ModelInteractionFilter);
                    }
                    ModelInteractionFilter.InxAttribute = sActionFilter.InxAttribute;
                    // An unrecognised mode returns before any search is started; the attribute
                    // name has already been copied onto the stored filter by then.
                    switch (sActionFilter.FilterActivated)
                    {
                        default:
                            return;
                        case typeFilter.All:
                            ModelInteractionFilter.FilterActivated = typeFilter.All;
                            ModelInteractionFilter.FilterCondition = null;
                            ModelInteractionFilter.FilterExpression = null;
                            // Choosing "All" turns the filter icon off only when no other stored
                            // filter is still restricting the list.
                            if (!IsFilterActivated())
                            {
                                SplitButtonFilterShowTypeInteractions.FilterIconActivated = false;

                            }
                            break;
                        case typeFilter.Define:
                            // A defined selection takes both condition and expression from the
                            // item, so media filters driven by an expression apply as well.
                            SplitButtonFilterShowTypeInteractions.FilterIconActivated = true;

                            ModelInteractionFilter.FilterActivated = typeFilter.Define;
                            ModelInteractionFilter.FilterCondition = sActionFilter.FilterCondition;
                            ModelInteractionFilter.FilterExpression = sActionFilter.FilterExpression;
                            break;
                        case typeFilter.Other:
                            // Other mode stores no condition or expression, whatever the item
                            // carried.
                            SplitButtonFilterShowTypeInteractions.FilterIconActivated = true;
                            ModelInteractionFilter.FilterActivated = typeFilter.Other;
                            ModelInteractionFilter.FilterCondition = null;
                            ModelInteractionFilter.FilterExpression = null;
                            break;

                    }

                    // The accessible name names the active condition, or the mode name when there
                    // is no condition, e.g. "Filter Other interactions" after choosing Other.
                    LanguageDictionary dictionaryCurrent = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    string s = "";
                    if (ModelInteractionFilter.FilterCondition != null)
                    {
                        s = string.Format(dictionaryCurrent.Translate("Contacts.ContactHistoryView.TooltipSplitButtonFilterShowTypeInteractions", "String", "Filter {0} interactions", typeof(string)) as string, ModelInteractionFilter.FilterCondition.ToString());
                    }
                    else
                    {
                        s = string.Format(dictionaryCurrent.Translate("Contacts.ContactHistoryView.TooltipSplitButtonFilterShowTypeInteractions", "String", "Filter {0} interactions", typeof(string)) as string, ModelInteractionFilter.FilterActivated.ToString());
                    }
                    SplitButtonFilterShowTypeInteractions.SetValue(AutomationProperties.NameProperty, s);
                    // The search runs only after the model filter is fully updated, so it uses the
                    // new settings.
                    StartSearch();
                }

            }
        }

        /// <summary>
        /// Returns true as soon as any stored filter is in a mode other than All, and false when
        /// none is, including when no filters are stored.
        /// </summary>
        private bool IsFilterActivated()
        {
            {
                foreach (DictionaryEntry entryCurrent in Model.InteractionFilter)
                {
                    // Entries are cast to the FilterInteraction class, not the interface, so an
                    // entry of any other type does not count as active.
                    FilterInteraction sAction = entryCurrent.Value as FilterInteraction;
                    if (sAction != null && sAction.FilterActivated != typeFilter.All)
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Applies a custom attribute item in the same way as the media handler, after first
        /// recording that the user chose it by hand.
        /// </summary>
        private void OnClickContextFilterInteractionCustom(object sender, RoutedEventArgs args)
        {
            MenuItem CurrentMenuItem = sender as MenuItem;
            if (CurrentMenuItem != null)
            {
                IFilterInteraction sActionFilter = CurrentMenuItem.DataContext as IFilterInteraction;
                if (sActionFilter != null && !string.IsNullOrEmpty(sActionFilter.InxAttribute))
                {
                    // The kind of hand selection decides whether the next menu load may reset this
                    // choice to the configured default: after a choice on contextual filters it
                    // never does, and after a choice on regular filters it does once contextual
                    // filters are active.
                    if (bInxFilters)
                        filterManualySelection = eFilterManualySelection.YesOnInxFilter;
                    else
                        filterManualySelection = eFilterManualySelection.YesOnRegularFilter;
                    // Getting the right Interaction
                    IFilterInteraction ModelInteractionFilter = Model.InteractionFilter[sActionFilter.InxAttribute] as IFilterInteraction;
                    if (ModelInteractionFilter == null)
                    {
                        ModelInteractionFilter = container.Resolve<IFilterInteraction>();
                        Model.InteractionFilter.Add(sActionFilter.InxAttribute, ModelInteractionFilter);
                    }
                    ModelInteractionFilter.InxAttribute = sActionFilter.InxAttribute;
                    switch (sActionFilter.FilterActivated)
                    {
                        default:
                            return;
                        case typeFilter.All:
                            ModelInteractionFilter.FilterActivated = typeFilter.All;
                            ModelInteractionFilter.FilterCondition = null;
                            ModelInteractionFilter.FilterExpression = null;
                            if (!IsFilterActivated())
                            {
                                SplitButtonFilterShowTypeInteractions.FilterIconActivated = false;
                            }
                            break;
                        case typeFilter.Define:
                            SplitButtonFilterShowTypeInteractions.FilterIconActivated = true;
                            ModelInteractionFilter.FilterActivated = typeFilter.Define;
                            ModelInteractionFilter.FilterCondition = sActionFilter.FilterCondition;
                            ModelInteractionFilter.FilterExpression = sActionFilter.FilterExpression;
                            break;
                        case typeFilter.Other:
                            SplitButtonFilterShowTypeInteractions.FilterIconActivated = true;
                            ModelInteractionFilter.FilterActivated = typeFilter.Other;
                            ModelInteractionFilter.FilterCondition = null;
                            ModelInteractionFilter.FilterExpression = null;
                            break;

                    }
                    // Unlike the media handler, the accessible name of the button is not updated
                    // here.
                    StartSearch();
                }
            }
        }
        #region Management the refresh on View

        /// <summary>
        /// Processes the filter.
        /// </summary>
        /// <param name="actionFilterContact">The action filter contact.</param>
        private void ProcessFilter(eActionFilterContact actionFilterContact)
        {
            // Only ShowPhoneCalls has an effect, flipping Model.FilterVoiceActivated on each call;
            // every other value leaves the model unchanged.
            switch (actionFilterContact)
            {
                case eActionFilterContact.ShowPhoneCalls:
                    if (Model.FilterVoiceActivated)
                        Model.FilterVoiceActivated = false;
                    else
                        Model.FilterVoiceActivated = true;
                    break;
                case eActionFilterContact.ShowEmails:
                    break;
                case eActionFilterContact.ShowChats:
                    break;
                case eActionFilterContact.ShowSms:
                    break;
                case eActionFilterContact.ShowOpenMedia:
                    break;
                default:
                    break;
            }
        }
        #endregion

        #endregion

        #endregion

        #region MoreAction

        #region MaximonGRID

        /// <summary>
        /// The action menu is rebuilt for the grid's current selection on each press, before it
        /// opens.
        /// </summary>
        private void SplitButtonMoreAction_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadListSplitButtonMoreActionMenu(sender);
        }

        private void splitButtonMoreAction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadListSplitButtonMoreActionMenu(sender);
        }

        /// <summary>
        /// Looks up the selected interaction, confirms HasTab holds its Id, and builds the menu
        /// from the graphic interaction stored there; it returns early at any missing step, leaving
        /// the menu as it was.
        /// </summary>
        private void LoadListSplitButtonMoreActionMenu(object sender)
        {
            Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton = sender as Torravan.Desktop.WPFCommon.Controls.SplitButton;
            if (splitButton == null)
                return;
            IIWInteraction wInteraction = GetElementSelected();
            // HasTab may be null here; checking it before the lookup avoids an exception when no
            // interactions are loaded.
            if (wInteraction == null || HasTab == null || !HasTab.ContainsKey(wInteraction.Id))
                return;
            var graphicInteraction = HasTab[wInteraction.Id] as IGraphicInteraction;
            if (graphicInteraction != null)
                LoadSplitButtonMoreActionMenu(splitButton, graphicInteraction);
        }


        /// <summary>
        /// Used for a split button placed inside a grid row, whose DataContext is that row; the
        /// first column again gives the HasTab key.
        /// </summary>
        private void LoadGridSplitButtonMoreActionMenu(object sender)
        {
            Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton = sender as Torravan.Desktop.WPFCommon.Controls.SplitButton;
            if (splitButton != null)
            {
                // A button whose DataContext is not a DataRowView gets no menu rebuild.
                DataRowView drv = splitButton.DataContext as DataRowView;
                if (drv != null)
                {
                    Object o = drv.Row.ItemArray.GetValue(0);
                    if (o is string)
                    {
                        IGraphicInteraction IGInteraction = HasTab[(string) o] as IGraphicInteraction;
                        if (IGInteraction != null && IGInteraction.WInteraction != null)
                        {
                            LoadSplitButtonMoreActionMenu(splitButton, IGInteraction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the split button more action menu.
        /// </summary>
        /// <param name="splitButton">The split button.</param>
        /// <param name="graphicInteraction">The graphic interaction.</param>
        private void LoadSplitButtonMoreActionMenu(Torravan.Desktop.WPFCommon.Controls.SplitButton splitButton, IGraphicInteraction graphicInteraction)
        {
            // Clears the menu and adds only the actions the interaction currently allows, so the
            // menu can end up empty.
            splitButton.ContextMenu.Items.Clear();

            if (!splitButton.ContextMenu.Items.IsEmpty)
            {
                splitButton.ContextMenu.Items.Add(new Separator());
            }

            // Each action item carries a StructActionInteraction naming the action and the
            // interaction, which the click handler forwards unchanged.
            if (IsMarkDonePossible(graphicInteraction))
            {
                splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemMarkDone,
                                                                 "Contact.Images.Common.MarkDone",
                                                                 new StructActionInteraction(ActionMenuContact.MarkDone,
                                                                                             graphicInteraction, null)));
            }
            // The merge action appears only when the interaction's contact may be changed.
            if (IsInteractionChangeContactPossible(graphicInteraction))
            {
                splitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemMerge,
                                                                 "Contacts.ContactInformationView.AssignContact",
                                                                 new StructActionInteraction(
                                                                     ActionMenuContact.MergeContact, graphicInteraction, null)));
            }
        }

        /// <summary>
        /// Creates the context menu item.
        /// </summary>
        /// <param name="Header">The context menu header.</param>
        /// <param name="UriImage">The URI image.</param>
        /// <param name="sActionContact">The action contact.</param>
        /// <returns></returns>
        private MenuItem CreateMenuItem(string Header, string UriImage, object sActionContact)
        {

            // A 16 by 16 icon is added only when an image name is given; the payload object goes
            // into DataContext for the click handler.
            MenuItem item = new MenuItem { Header = Header };
            if (UriImage != null)
            {
                // The image source is given as a resource name string, not a file path.
                var myMagicImage = new Desktop.WPFCommon.Controls.MagicImageUid
                                       {
                                           Height = 16,
                                           Width = 16,
                                           Focusable = false,
                                           Stretch = Stretch.UniformToFill,
                                           Source = UriImage
                                       };

                item.Icon = myMagicImage;
            }
            item.DataContext = sActionContact;

            // Every item built here shares the one click handler, which chooses the action from
            // the DataContext type.
            item.Click += OnClickContextMenuMoreAction;

            return item;
        }

        /// <summary>
        /// Handles the click event of the menu item in the context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnClickContextMenuMoreAction(object sender, RoutedEventArgs args)
        {
            // Dispatches on the type of the clicked item's DataContext: a StructActionInteraction
            // goes to ActionToContactMenuMoreAction, and when it is not a
            // StructActionFilterInteraction, an ActionGraphic goes to ActionToGraphic.
            MenuItem CurrentMenuItem = sender as MenuItem;
            if (CurrentMenuItem != null)
            {
                // Both casts use "as", so an item whose DataContext matches neither type is
                // ignored without error.
                StructActionInteraction sAction = CurrentMenuItem.DataContext as StructActionInteraction;
                StructActionFilterInteraction sActionFilter =
                    CurrentMenuItem.DataContext as StructActionFilterInteraction;
                if (sAction != null)
                {
                    ActionToContactMenuMoreAction(sAction);
                }
                if (sActionFilter != null)
                {
                }
                else
                {
                    // This check runs whenever the payload is not a StructActionFilterInteraction,
                    // even after the StructActionInteraction branch above has run.
                    ActionGraphic sActionGraphic = CurrentMenuItem.DataContext as ActionGraphic;
                    if (sActionGraphic != null)
                    {
                        ActionToGraphic(sActionGraphic);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
