/*
 * Loads case-data field definitions from a configured business attribute, keeps cached interaction
 * user data current, and runs basic searches over the selected workbin or snapshot. The search
 * buttons store the typed text as LastBasicSearch, either on the binContext entry for the current
 * workbin parameter or on the snapshot filter, and then refresh. A workbin refresh works out a
 * server-side sort field, builds a LIKE condition from the quick-search attributes, and calls the
 * workbin service synchronously. The results are written back into Model.CurrentWorkbinObject.bin,
 * after which the page count and the snapshot label are recomputed. The remaining handlers keep
 * the advanced-search panel and the search area height in step with the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// Interaction logic for WorkbinsView.xaml
    /// </summary>
    public partial class WorkbinsView : UserControl, IWorkbinsView
    {
        /// <summary>
        /// Looks up the enumerator named by GetBusinessAttributeName in the working tenant and
        /// reads an optional column order from its "interaction-workspace" section. It then builds
        /// one read-only CaseData for each enabled value. If the attribute is not found, the list
        /// stays empty; if an exception is thrown, the items built so far are still returned.
        /// </summary>
        private List<CaseData> GetCaseDataBusinessAttribute(WorkbinInteraction workbinInteraction)
        {
            // Maps each value name to its formatted display string; the CaseData built below reads
            // its DisplayName back from here.
            KeyValueCollection outCdb = new KeyValueCollection();
            string sOrder = "";
            List<CaseData> lcdResultList = new List<CaseData>();
            try
            {
                var query = new CfgEnumeratorQuery();
                query.TenantDbid = configurationService.WorkingTenant;
                query.Name = GetBusinessAttributeName(workbinInteraction);

                CfgEnumerator be = configurationService.RetrieveObject<CfgEnumerator>(query);

                if (be != null)
                {
                    //retrieve the Attributes order from the CFGEnumerator 
                    if (be.UserProperties.ContainsKey("interaction-workspace"))
                    {
                        Torravan.Platform.Commons.Collections.KeyValueCollection CFGsection;
                        CFGsection = be.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                        if (CFGsection.ContainsKey("interaction.case-data.order"))
                            sOrder = CFGsection.GetAsString("interaction.case-data.order");
                    }
                    if (string.IsNullOrEmpty(sOrder))
                        sOrder = "";
                    var Columnsorder = new List<string>();
                    // The order is split on any of , ; | / \ and empty pieces are dropped. For
                    // example, "Subject; From,,Priority" becomes Subject, From and Priority after
                    // trimming, which gives them orders 0, 1 and 2.
                    var spliters = sOrder.Split(new[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in spliters)
                        Columnsorder.Add(s.Trim());


                    //##Get all the attributes

                    var query2 = new CfgEnumeratorValueQuery();
                    query2.EnumeratorDbid = be.DBID;
                    query2.TenantDbid = configurationService.WorkingTenant;
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                    }
                    ICollection<CfgEnumeratorValue> lceResultValue =
                        configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(query2);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                    }
                    // For each value, create a CaseDataBusinessAttributeValue object.
                    foreach (CfgEnumeratorValue ev in lceResultValue)
                    {
                        // Values that are not enabled are skipped entirely, so they produce no
                        // CaseData at all.
                        if (ev.State == CfgObjectState.CFGEnabled)
                        {
                            // A fresh formatter is resolved for each value, and FormattedString is
                            // read before Release is called on it.
                            IFormattedCfgBusinessAttribute formattedCfgBusinessAttribute =
                                container.Resolve<IFormattedCfgBusinessAttribute>();
                            formattedCfgBusinessAttribute.Name = ev.Name;
                            formattedCfgBusinessAttribute.DisplayName = ev.DisplayName;
                            formattedCfgBusinessAttribute.Description = ev.Description;
                            formattedCfgBusinessAttribute.Parent = query.Name;
                            formattedCfgBusinessAttribute.AnnexValue =
                                formattedCfgBusinessAttribute.GetAnnexValue(ev.UserProperties);

                            string sFormattedString = formattedCfgBusinessAttribute.FormattedString;
                            formattedCfgBusinessAttribute.Release();

                            outCdb.Add(ev.Name, sFormattedString);
                            // columnsOrder
                            string sCdbName = ev.Name;
                            // Default value add in the Last
                            int columnOrder = Int32.MaxValue;
                            // Matching is exact on the trimmed names. A value not listed keeps
                            // Int32.MaxValue, so it sorts after every listed one; if a name is
                            // listed twice, IndexOf gives its first position.
                            if (Columnsorder.Contains(sCdbName))
                                columnOrder = Columnsorder.IndexOf(sCdbName);

                            // AdvancedConfig starts empty so that the system-config and workspace
                            // loaders below can fill it. The item is added to the list first, so
                            // their changes to it still show up in the result.
                            CaseData caseDatalistitem = new CaseData()
                            {
                                Key = sCdbName,
                                DisplayName = outCdb.GetAsString(sCdbName),
                                IsAttachedData = true,
                                ReadOnly = true,
                                Order = columnOrder,
                                AdvancedConfig = new Dictionary<string, object>()
                            };
                            lcdResultList.Add(caseDatalistitem);

                            // update with specific values of workbin or business attribute
                            bool hasSystemConfig = caseDataHelper.UpdateSystemCaseDataAdvancedConfig(ev.UserProperties, caseDatalistitem);
                            // The value's own "interaction-workspace" section is applied only when
                            // UpdateSystemCaseDataAdvancedConfig reports no system config, so the
                            // system settings take precedence.
                            if (!hasSystemConfig && ev.UserProperties != null &&
                                ev.UserProperties.ContainsKey("interaction-workspace"))
                            {
                                Torravan.Platform.Commons.Collections.KeyValueCollection section = ev.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                ICfgToCaseData cfgToCaseData = container.Resolve<ICfgToCaseData>();
                                cfgToCaseData.LoadCfgCaseData(caseDatalistitem, section);
                            }
                        }
                    }
                }
            }
            catch (Torravan.Platform.Commons.Protocols.ProtocolException pe)
            {
                // Protocol failures are logged as warnings and every other exception only at debug
                // level; neither is rethrown.
                log.WarnFormat("GetCaseDataBusinessAttribute: Connection Config Server Exception: {0}",
                    pe.Message);
            }
            catch (Exception e)
            {
                log.Debug("Cannot get the CaseData BusinessAttribute from the configuration server. " + e.ToString());
            }
            return lcdResultList;
        }

        /// <summary>
        /// When user data has been update, update snapshot
        /// </summary>
        /// <param name="interactionId"></param>
        /// <param name="userData"></param>
        public void UpdateCaseData(string interactionId, KeyValueCollection userData)
        {
            log.Debug("UpdateCaseData");
            if (userData == null || userData.Count == 0)
            {
                log.Debug("No User Data to update. Do nothing");
                return;
            }
            // Only the first cached interaction with the matching id is updated. Incoming keys
            // overwrite same-named entries in RawContent and other keys are kept; when no id
            // matches, nothing changes.
            foreach (WorkbinInteraction work in cacheWorkbinInteractionsInFilter)
            {
                if (work != null && work.Id == interactionId)
                {
                    if (work.RawContent == null)
                    {
                        // RawContent is created on demand so the merge always has a target.
                        work.RawContent = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                    }
                    foreach (string sKey in userData.AllKeys)
                    {
                        work.RawContent[sKey] = userData[sKey];
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the snapshot filter's business attribute name, or "" when there is no filter, no
        /// configuration object or no name.
        /// </summary>
        private string GetCurrentInteractionsFilter()
        {
            if (Model.CurrentInteractionsFilter != null && Model.CurrentInteractionsFilter.ConfigurationObject != null &&
                !String.IsNullOrEmpty(Model.CurrentInteractionsFilter.ConfigurationObject.BusinessAttributeName))
            {
                return Model.CurrentInteractionsFilter.ConfigurationObject.BusinessAttributeName;
            }
            return "";
        }

        /// <summary>
        /// Resolves the attribute name in a fixed order: first the snapshot filter's name, then the
        /// "CaseDataBusinessAttribute" key of the "IWAttachedDataInformation" section in the raw
        /// content. If that section is absent, the contextual CoreOptions built from the raw
        /// content are used, and if there is no raw content, the default option value is used.
        /// </summary>
        private string GetBusinessAttributeName(WorkbinInteraction workbinInteraction)
        {
            string bin = GetCurrentInteractionsFilter();
            if (!string.IsNullOrEmpty(bin))
            {
                return bin;
            }
            if (workbinInteraction != null)
            {
                if (workbinInteraction.RawContent != null)
                {
                    KeyValueCollection rawContent =
                        KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(workbinInteraction.RawContent);
                    // If the section exists but lacks the key, neither return fires and the method
                    // ends with "".
                    KeyValueCollection wbSection = rawContent.GetAsKeyValueCollection("IWAttachedDataInformation");
                    string businessAttributeName;
                    if (wbSection != null)
                    {
                        if (wbSection.ContainsKey("CaseDataBusinessAttribute"))
                        {
                            return wbSection.GetAsString("CaseDataBusinessAttribute");
                        }
                    }
                    else
                    {
                        // The contextual config manager is released once the option value has been
                        // read.
                        IConfigManager config = ModelHelper.GetContextualConfigManager(container, rawContent);
                        CoreOptions options = ModelHelper.GetCoreOptions(container, config);
                        businessAttributeName =
                            options.InteractionCaseDataFormatBusinessAttribute;
                        config.Release();
                        options = null;
                        return businessAttributeName;
                    }
                }
                else
                {
                    return CoreOptions.Default.InteractionCaseDataFormatBusinessAttribute;
                }
            }
            return "";
        }

        /// <summary>
        /// Empties the box and the stored search for the active view. The workbin is checked before
        /// the snapshot, so it wins when both are set; if neither is set, only the text box is
        /// cleared.
        /// </summary>
        private void ValueBasicSearch_Clear(object sender, RoutedEventArgs e)
        {
            ValueBasicSearch.Text = "";
            if (IsWorkbin())
            {
                // LastBasicSearch is stored per workbin parameter in binContext, so each parameter
                // remembers its own search text.
                Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].LastBasicSearch = "";
                RefreshCurrentBasicSearch();
            }
            else
            {
                if (isSnapshot)
                {
                    Model.CurrentInteractionsFilter.LastBasicSearch = "";
                    RefreshCurrentInteractionList();
                }
            }
        }

        private bool IsWorkbin()
        {
            // True while a workbin object is selected in the model.
            return false == (Model.CurrentWorkbinObject == null);
        }

        private bool isSnapshot
        {
            // True while a snapshot filter is selected in the model.
            get { return false == (Model.CurrentInteractionsFilter == null); }
        }

        /// <summary>
        /// Stores the typed text as the active view's LastBasicSearch and then refreshes that view,
        /// with the workbin checked before the snapshot.
        /// </summary>
        private void ValueBasicSearch_Search(object sender, RoutedEventArgs e)
        {
            var wRepository = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
            var wbinCollection = Model.CurrentWorkbinObject;
            if (IsWorkbin())
            {
                Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].LastBasicSearch = ValueBasicSearch.Text;
                RefreshCurrentBasicSearch();
            }
            else
            {
                if (isSnapshot)
                {
                    Model.CurrentInteractionsFilter.LastBasicSearch = ValueBasicSearch.Text;
                    RefreshCurrentInteractionList();
                }
            }
        }

        private void RefreshCurrentBasicSearch()
        {
            // Takes the result limit from MaxResults for the current workbin's configuration
            // option; a null orderBy lets the current column sort decide the ordering.
            RefreshCurrentBasicSearch(null, WorkbinsOptions.Default.MaxResults(Model.CurrentWorkbinObject.cfg.ConfigurationOption));
        }

        private void RefreshCurrentBasicSearch(string orderBy)
        {
            RefreshCurrentBasicSearch(orderBy, WorkbinsOptions.Default.MaxResults(Model.CurrentWorkbinObject.cfg.ConfigurationOption));
        }


        /// <summary>
        /// Returns the text between the first '[' and the next ']'; for example, "Fields[Subject]"
        /// gives "Subject". Text without '[' is returned whole, so "Priority" stays "Priority".
        /// </summary>
        private string getField(string lastSearch)
        {
            int first = lastSearch.IndexOf('[');
            if (first < 0)
            {
                return lastSearch;
            }
            string res = lastSearch.Substring(first + 1);
            res = res.Substring(0, res.IndexOf(']'));

            return res;
        }

        /// <summary>
        /// Turns the current column sort into a server sort expression. A system field is returned
        /// as is, with no direction. A translated custom attribute gets " DESC" when descending and
        /// a trailing space otherwise, so a descending sort on an attribute mapped to col gives
        /// "col DESC". Anything else gives "", meaning the sort cannot be sent.
        /// </summary>
        private string GetFieldDBSearchable()
        {
            string field = getField(Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort.PropertyName);
            if (SystemFieldsName.Contains(field))
            {
                return field;
            }

            if (WorkbinsOptions.Default.customAttributes.HasTranslatedValue((field)))
            {
                return String.Format("{0} {1}", WorkbinsOptions.Default.customAttributes.GetTranslatedValue(field),
                    (Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort.Direction == ListSortDirection.Descending ? "DESC" : ""));
            }

            return "";
        }

        /// <summary>
        /// Runs the search for the current workbin parameter and then recomputes the page count and
        /// the snapshot label. When notification is enabled and the box is blank, it requests plain
        /// content from the repository and returns early, so pages and the label are not updated
        /// here.
        /// </summary>
        private void RefreshCurrentBasicSearch(string orderBy, int maxRows)
        {
            var wRepository = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

            if (WorkbinsOptions.Default.IsNotifyEnabled(Model.CurrentWorkbinObject.cfg.ConfigurationOption))
            {
                if (String.IsNullOrWhiteSpace(ValueBasicSearch.Text))
                {
                    wRepository.RequestWorkbinContent(Model.CurrentWorkbin, Model.CurrentWorkbinParameter);
                    return;
                }
            }

            String fieldToOrder = GetFieldDBSearchable();

            // When the sort cannot be expressed on the server, every header is switched to the
            // no-sort template and the sort is reset to "UNKNOWN" ascending. This keeps the grid
            // from showing an order the results do not follow.
            if (String.IsNullOrEmpty(fieldToOrder))
            {
                GridView gridView = GridViewWorkbins.View as GridView;
                if (gridView == null)
                    return;

                GridViewColumnCollection gridViewColumnCollection = gridView.Columns;
                foreach (GridViewColumn gridViewColumn in gridViewColumnCollection)
                {
                    GridViewColumnHeader tempgridViewColumn = gridViewColumn.Header as GridViewColumnHeader;
                    if (tempgridViewColumn != null)
                        tempgridViewColumn.ContentTemplate = (DataTemplate)FindResource("ColumnHeaderNoSort");
                }
                Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort = new SortDescription("UNKNOWN", ListSortDirection.Ascending);
            }

            // With the canSearch task, non-blank text adds a LIKE condition, and an explicit
            // orderBy wins over the column sort. Without the task, the text is not sent and only
            // an ordering is requested.
            if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canSearch"])
            {
                if (!String.IsNullOrWhiteSpace(ValueBasicSearch.Text))
                {
                    SyncRequestSearchWorkbinContent(CreateBasicSearchquery(), String.IsNullOrEmpty(orderBy) ? fieldToOrder : orderBy,
                            maxRows);
                }
                else
                {
                    if (!String.IsNullOrEmpty(fieldToOrder))
                        SyncRequestSearchWorkbinContent(null, String.IsNullOrEmpty(orderBy) ? fieldToOrder : orderBy, maxRows);
                    else
                        SyncRequestSearchWorkbinContent(null, null, maxRows);
                }
            }
            else
            {
                SyncRequestSearchWorkbinContent(null, string.IsNullOrEmpty(orderBy) ? fieldToOrder : orderBy, maxRows);
            }

            // The page count is a ceiling division. With filtered 45 and PageMaxSize 20, the
            // division gives 2 with remainder 5, so there are 3 pages; with filtered 40 there are
            // exactly 2.
            int nbmaxPage = Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].filtered /
                            Model.PageMaxSize;
            int rest = Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].filtered % Model.PageMaxSize;
            Model.NbMaxPages = (rest > 0) ? (nbmaxPage + 1) : (nbmaxPage);

            // The label format is looked up in the current culture, with an English fallback. The
            // time shown is LastUpdateTime converted to local time as HH:mm:ss.
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            string nbInteractionsInSnapshotFormat =
                dico.Translate("Workbins.WorkbinsContentView.LabelNbInteractionsInSnapshot", "Text",
                    "{0} interactions in snapshot, taken at {1}", typeof(string)) as string;
            InfoSnapshot.Text = String.Format(nbInteractionsInSnapshotFormat,
                Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].filtered,
                Model.CurrentWorkbinObject.LastUpdateTime.ToLocalTime().ToString("HH:mm:ss"));

            //Workbin is updated
            UpdatePage();
        }

        /// <summary>
        /// Sends blank condition or order as null. When shared workbins are not split per group and
        /// the parameter is "--shared--", the work is handed to the per-bin loop. Otherwise it runs
        /// one synchronous search on the bin for the current parameter.
        /// </summary>
        private void SyncRequestSearchWorkbinContent(string condition, string order, int maxresult)
        {
            var esp = container.Resolve<IEnterpriseServiceProvider>();

            if (Model.CurrentWorkbinObject != null)
            {
                // remove emty string from request
                string sOrder = string.IsNullOrWhiteSpace(order) ? null : order;
                string sCondition = string.IsNullOrWhiteSpace(condition) ? null : condition;
                string currentnWorkbinParameter = Model.CurrentWorkbinParameter;


                if ((!WorkbinsOptions.Default.SplitSharedWBForGroups) && currentnWorkbinParameter == "--shared--")
                {
                    SyncRequestSearchSharedWorkbinContent(sCondition, sOrder, maxresult);
                }
                else
                {
                    var svcWorkbin = esp.Resolve<IWorkbinService>("workbinService");
                    var evt = svcWorkbin.SearchWorkbinContent(agentMultimedia.Channel, agentMultimedia.DevicePlace, Model.CurrentWorkbinObject.bin[currentnWorkbinParameter],
                                null,
                                null,
                                sCondition,
                                sOrder,
                                maxresult);

                    // A header whose message id is 126 shows a localized error with the server's
                    // message. In that case the bin content, LastUpdateTime and isReady are left
                    // untouched.
                    if (evt.Header != null && evt.Header.CurrentContext.msg.Id == 126)
                    {
                        DisplayErrorMessage("InteractionManagement.SearchWorkbinError.IxnServerReason", "Text",
                                            new object[] { evt.Header.Message }, false);
                    }
                    else
                    {
                        log.DebugFormat("[WorkbinCollection] {0}[{1}]Processing Request for get WorkbinContent Synchriniously",
                                        Name, currentnWorkbinParameter);


                        if (evt.Body != null)
                        {
                            // The returned content replaces the bin entry before Update runs on
                            // it. The timestamp and ready flag below are set even when the body is
                            // null.
                            Model.CurrentWorkbinObject.bin[currentnWorkbinParameter] = evt.Body;
                            Model.CurrentWorkbinObject.Update(Model.CurrentWorkbinObject.bin[currentnWorkbinParameter]);
                        }

                        Model.CurrentWorkbinObject.LastUpdateTime = DateTime.Now;
                        Model.CurrentWorkbinObject.isReady = true;
                    }
                }
            }
        }

        /// <summary>
        /// Searches every bin of the workbin object in turn, each limited to maxresult. The keys
        /// are copied first so that entries can be reassigned without changing the collection being
        /// enumerated.
        /// </summary>
        private void SyncRequestSearchSharedWorkbinContent(string condition, string order, int maxresult)
        {
            var esp = container.Resolve<IEnterpriseServiceProvider>();

            if (Model.CurrentWorkbinObject != null)
            {
                List<string> listWorkbinIds = new List<string>(Model.CurrentWorkbinObject.bin.Keys);
                foreach (string str in listWorkbinIds)
                {
                    var svcWorkbin = esp.Resolve<IWorkbinService>("workbinService");
                    var evt = svcWorkbin.SearchWorkbinContent(agentMultimedia.Channel, agentMultimedia.DevicePlace, Model.CurrentWorkbinObject.bin[str],
                                null,
                                null,
                                condition,
                                order,
                                maxresult);

                    // An error on one bin shows a message, but the loop goes on to the remaining
                    // bins.
                    if (evt.Header != null && evt.Header.CurrentContext.msg.Id == 126)
                    {
                        DisplayErrorMessage("InteractionManagement.SearchWorkbinError.IxnServerReason", "Text",
                                            new object[] { evt.Header.Message }, false);
                    }
                    else
                    {
                        log.DebugFormat("[WorkbinCollection] {0}[{1}]Processing Request for get WorkbinContent Synchriniously",
                                        Name, str);


                        if (evt.Body != null)
                        {
                            Model.CurrentWorkbinObject.bin[str] = evt.Body;
                        }

                        // Update is called with the body even when it is null; after the loop, the
                        // parameterless Update, the timestamp and the ready flag run whatever
                        // errors occurred.
                        Model.CurrentWorkbinObject.Update(evt.Body);
                    }
                }

                Model.CurrentWorkbinObject.Update();
                Model.CurrentWorkbinObject.LastUpdateTime = DateTime.Now;
                Model.CurrentWorkbinObject.isReady = true;
            }
        }

        /// <summary>
        /// Takes the height left in LeftPanel after the error region, navigation, search box,
        /// buttons and the grid's minimum height. That value is floored at 50 and then reduced by a
        /// 50 margin, so the result is never below 0. A remainder of 300 gives 250, and a remainder
        /// of 30 gives 0.
        /// </summary>
        public double calculatedSearchMaxHeight()
        {
            double result = LeftPanel.ActualHeight - ErrorRegion.ActualHeight - ContentControlPageNavigation.ActualHeight
                        - ValueBasicSearch.ActualHeight - ActionButtons.ActualHeight - GridViewWorkbins.MinHeight < 50 ?
                            50 :
                            LeftPanel.ActualHeight - ErrorRegion.ActualHeight - ContentControlPageNavigation.ActualHeight
                        - ValueBasicSearch.ActualHeight - ActionButtons.ActualHeight - GridViewWorkbins.MinHeight;

            result -= 50;// add margin

            return result;
        }

        /// <summary>
        /// Toggles the advanced-search panel and swaps the tooltip and automation name between the
        /// hide and show texts. Showing adds the panel's MinHeight to RowDefinition1 and hiding
        /// subtracts it, so repeated toggles balance while that MinHeight stays the same.
        /// </summary>
        private void buttonShowAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                if (PanelAdvancedSearchWorkbins.Visibility == Visibility.Collapsed)
                {
                    PanelAdvancedSearchWorkbins.Visibility = Visibility.Visible;
                    buttonShowAdvancedSearch.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(
                        "Workbins.WorkbinsView.ButtonHideAdvancedSearch", "ToolTip");
                    buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty,
                                                      Tomers.WPF.Localization.LanguageDictionary.Current.Translate
                                                          <string>(
                                                              "Workbins.WorkbinsView.ButtonHideAdvancedSearch",
                                                              "Name"));
                    RowDefinition1.MinHeight = RowDefinition1.MinHeight + PanelAdvancedSearchWorkbins.MinHeight;
                }
                else
                {
                    PanelAdvancedSearchWorkbins.Visibility = Visibility.Collapsed;

                    if (PanelAdvancedSearchWorkbins.Visibility == Visibility.Collapsed)
                    {
                        buttonShowAdvancedSearch.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(
                            "Workbins.WorkbinsView.ButtonShowAdvancedSearch", "ToolTip");
                    }
                    buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty,
                                                      Tomers.WPF.Localization.LanguageDictionary.Current.Translate
                                                          <string>(
                                                              "Workbins.WorkbinsView.ButtonShowAdvancedSearch",
                                                              "Name"));
                    RowDefinition1.MinHeight = RowDefinition1.MinHeight - PanelAdvancedSearchWorkbins.MinHeight;
                }
            }
        }

        /// <summary>
        /// Builds the basic-search condition from the quick-search attributes, taken from the
        /// workbin or else from the snapshot filter, and returns "" for blank text. A system field
        /// is used by its own name and a custom attribute by its translated database name. If any
        /// attribute cannot be mapped, the whole condition is "", so the search runs without one.
        /// </summary>
        private string CreateBasicSearchquery()
        {
            String[] customattribute = new string[] { "" };
            if (IsWorkbin())
            {
                customattribute = Model.CurrentWorkbinObject.QuickSearchAttributes;
            }
            else
            {
                if (isSnapshot)
                {
                    customattribute = Model.CurrentInteractionsFilter.ConfigurationObject.QuickSearchAttributes;
                }
            }

            if (String.IsNullOrWhiteSpace(ValueBasicSearch.Text))
            {
                return "";
            }

            StringBuilder target = new StringBuilder();

            //For each Searechable Attributes we check if it's a System or Custom Attributs
            //For custom attribut we get Name because that one is in Workbin Database
            bool isFirst = true;
            foreach (String str in customattribute)
            {
                String BDAttribute = "";
                if (SystemFieldsName.Contains(str))
                {
                    BDAttribute = str;
                }
                else
                {
                    if (WorkbinsOptions.Default.customAttributes.HasTranslatedValue(str))
                    {
                        BDAttribute = WorkbinsOptions.Default.customAttributes.GetTranslatedValue(str);
                    }
                }
                if (String.IsNullOrEmpty(BDAttribute))
                {
                    return "";
                }

                // The clauses are joined with or. For fields Subject and col with the text O'Neil,
                // the result is "( Subject like '%O''Neil%') or (col like '%O''Neil%')".
                if (!isFirst)
                {
                    target.Append(" or (");
                }
                else
                {
                    target.Append("( ");
                    isFirst = false;
                }
                // Single quotes in the text are doubled so the value stays inside the quoted
                // literal.
                target.Append(string.Format("{0} like '%{1}%'", BDAttribute, ValueBasicSearch.Text.Replace("'", "''")));
                target.Append(")");
            }

            return target.ToString();
        }


        private void GridViewWorkbins_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputes the search area's maximum height whenever the grid changes size.
            SearchMaxHeight = calculatedSearchMaxHeight();
        }
    }
}
