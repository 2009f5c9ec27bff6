/*
 * Builds, once at construction, a dictionary of interaction filters grouped by category from the
 * application's configuration options. The constructor reads the list of filter section names from
 * InteractionManagementOptions.Default, so that instance must have been created first. Each named
 * section found in the application options goes through ReadFilter, which checks it and turns it
 * into one filter object, or one per queue script that exists. The resulting lists are merged into
 * the dictionary under their category, dropping entries whose condition is already there.
 * InteractionFilters then hands out that dictionary, which stays null when no filter names are
 * configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement
{
    public class InteractionFilterConfiguration : IInteractionFilterConfiguration
    {
        #region Memberdata

        private readonly IUnityContainer container;

        private readonly ILogger log;

       

        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Maps a category name to its subcategory filter objects. Only
        /// ReadInteractionManagementFilters fills it, and it stays null when the filters option is
        /// missing or empty.
        /// </summary>
        private Dictionary<string, List<IInteractionFilterConfigurationObject>> interactionFilters;
        #endregion


        public InteractionFilterConfiguration(IUnityContainer container,
                                      ILogger log,
                                      IConfigurationService configurationService,
                                      IConfigManager configManager)
        {
            this.container = container;
            this.configurationService = configurationService;
            // logger
            this.log = log.CreateChildLogger("InteractionManagementConfiguration");
            this.log.Debug("InteractionManagementConfiguration()");
            ReadInteractionManagementFilters();
            

        }

        /// <summary>
        /// Read information about the Interaction Management view in the configuration server
        /// </summary>
        private void ReadInteractionManagementFilters()
        {
            // The filters option lists section names, each naming an entry of the application's
            // options that holds one filter's settings.
            string[] interactionFilterNames = InteractionManagementOptions.Default.InteractionManagementFilters;
            if (interactionFilterNames != null && interactionFilterNames.Length > 0)
            {
                interactionFilters = new Dictionary<string, List<IInteractionFilterConfigurationObject>>();
                KeyValueCollection currentMyApplicationOptions = configurationService.MyApplication.Options;
                foreach (string interactionFilterName in interactionFilterNames)
                {
                    if (!String.IsNullOrEmpty(interactionFilterName))
                    {
                        // The name is checked against the dictionary's keys, which are categories,
                        // not filter names, so a filter whose name equals an already loaded
                        // category is skipped. Names with no matching section in the application
                        // options are ignored.
                        if (!interactionFilters.ContainsKey(interactionFilterName) && currentMyApplicationOptions.ContainsKey(interactionFilterName))
                        {
                            List<IInteractionFilterConfigurationObject> tempDoubleIFCO =
                                ReadFilter(currentMyApplicationOptions[interactionFilterName] as KeyValueCollection);
                            // ReadFilter returns null for a section missing a mandatory option,
                            // and an empty list when every listed queue script is missing; both
                            // leave the dictionary unchanged.
                            if (tempDoubleIFCO != null && tempDoubleIFCO.Count > 0)
                            {
                                // Every object from one ReadFilter call carries the same category,
                                // so the first element stands for the whole list.
                                if (interactionFilters.ContainsKey(tempDoubleIFCO[0].Category))
                                {
                                    foreach (var element in tempDoubleIFCO)
                                    {
                                        if (interactionFilters.ContainsKey(element.Category))
                                        {
                                            bool alreadyAdded = false;
                                            foreach (var tempElement in interactionFilters[element.Category])
                                            {
                                                // Within an existing category, an element counts as
                                                // a duplicate when a filter with the same condition
                                                // string is already there; two sections both
                                                // yielding "X AND Queue='Q1'" under one category add
                                                // it only once.
                                                if (tempElement.Condition == element.Condition)
                                                {
                                                    alreadyAdded = true;
                                                    break;
                                                }
                                            }
                                            if(!alreadyAdded)
                                            {
                                                interactionFilters[element.Category].Add(element);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A new category takes the returned list itself as its value,
                                    // so later merges into that category append to this same list.
                                    interactionFilters.Add(tempDoubleIFCO[0].Category, tempDoubleIFCO);
                                }

                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Read InteractionFilter information from options 
        /// </summary>
        /// <param name="filterOptions"></param>
        /// <returns></returns>
        private List<IInteractionFilterConfigurationObject> ReadFilter(KeyValueCollection filterOptions)
        {
            //read mandatory options
            string displayName = filterOptions[InteractionFilterConfigurationData.DisplayName] as string;
            // display-name, condition and category are mandatory, but the check that returns null
            // for a missing one comes only after the optional options have been read.
            string condition = filterOptions[InteractionFilterConfigurationData.Condition] as string;
            string category = filterOptions[InteractionFilterConfigurationData.Category] as string;
            //read optional options
            string queues = filterOptions[InteractionFilterConfigurationData.Queues] as string;

            #region Get the list of displayed columns
            // Columns may be separated by comma, semicolon, pipe, slash or backslash; "From; To
            // ,Subject" gives From, To and Subject after trimming.
            string displayedColumns = filterOptions[InteractionFilterConfigurationData.DisplayedColumns] as string;
            string[] displayColumns = null;
            if (!String.IsNullOrEmpty(displayedColumns))
            {
                displayColumns = displayedColumns.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i=0;i< displayColumns.Length;i++)
                    displayColumns[i] = displayColumns[i].Trim();
            }

            #endregion
            //read optional business attribute
            string businessAttributeName = filterOptions[InteractionFilterConfigurationData.BusinessAttribute] as string;
            // Column name used in the extra condition added for each queue.
            const string queueAttributeName = "Queue";

            string quickSearchAttributesStr = filterOptions[InteractionFilterConfigurationData.OptQuickSearchAttributes] as string;
            string advancedSearchAttributesStr = filterOptions[InteractionFilterConfigurationData.OptAdvancedSearchAttributes] as string;
            bool isSearchDisabled = false;
            if (!String.IsNullOrEmpty(filterOptions[InteractionFilterConfigurationData.OptIsSearchDisabled] as string))
            {
                // Anything other than true/false leaves search enabled. This value is forced to
                // true below when no search field is defined.
                bool parsedSearchDisabled;
                if (bool.TryParse(filterOptions[InteractionFilterConfigurationData.OptIsSearchDisabled] as string, out parsedSearchDisabled))
                    isSearchDisabled = parsedSearchDisabled;
            }
            // Blank search-attribute options fall back to the DefaultBasicSearchFields and
            // DefaultAdvancedSearchFields constants.
            if (String.IsNullOrWhiteSpace(quickSearchAttributesStr))
            {
                quickSearchAttributesStr = InteractionFilterConfigurationData.DefaultBasicSearchFields;
            }
            if (String.IsNullOrWhiteSpace(advancedSearchAttributesStr))
            {
                advancedSearchAttributesStr = InteractionFilterConfigurationData.DefaultAdvancedSearchFields;
            }


            if (String.IsNullOrEmpty(displayName) || String.IsNullOrEmpty(condition) || String.IsNullOrEmpty(category))
                return null;
            #region Read Quick Search Fields
            string[] quickSearchFields = new string[] { };
            if (!String.IsNullOrEmpty(quickSearchAttributesStr))
            {
                // RemoveEmptyEntries drops only zero-length pieces, so " " splits to one piece
                // that trims to an empty string. That is why the check below tests the first field
                // for whitespace and not only the array length.
                quickSearchFields = quickSearchAttributesStr.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < quickSearchFields.Length; i++)
                    quickSearchFields[i] = quickSearchFields[i].Trim();
            }
            #endregion
            #region Read Advanced Search Fields
            string[] advancedSearchFields = new string[] { };
            if (!String.IsNullOrEmpty(advancedSearchAttributesStr))
            {
                advancedSearchFields = advancedSearchAttributesStr.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < advancedSearchFields.Length; i++)
                    advancedSearchFields[i] = advancedSearchFields[i].Trim();
            }
            #endregion
            //if no search field is defined in quick search nor in advanced search, then search is disabled for this subcategory
            if (quickSearchFields.Length == 0 || String.IsNullOrWhiteSpace(quickSearchFields[0]))
            {
                // Only the first field of each list is tested: " ;Subject" becomes an empty string
                // followed by Subject, and that list counts as having no search field.
                if (advancedSearchFields.Length == 0 || String.IsNullOrWhiteSpace(advancedSearchFields[0]))
                {
                    isSearchDisabled = true;
                }
            }
            List<IInteractionFilterConfigurationObject> tempList = new List<IInteractionFilterConfigurationObject>();
            // Queues are split on commas only and are not trimmed, so each piece, spaces included,
            // is used both as the script name to look up and inside the condition.
            string[] queueList = String.IsNullOrEmpty(queues) ? null : queues.Split(new [] { ',' });
            // Splitting a non-empty string never yields an empty array, so this branch runs
            // whenever the queues option has any text.
            if (queueList != null && queueList.Length > 0)
            {
                foreach (string queue in queueList)
                {
                    // Each queue must exist as a script object in the working tenant. The lookup
                    // runs once per queue for every filter section, during construction.
                    var queryScript = new CfgScriptQuery()
                    {
                        TenantDbid = configurationService.WorkingTenant,
                        Name = queue
                    };
                    CfgScript scriptDB = configurationService.RetrieveObject<CfgScript>(queryScript);
                    if (scriptDB != null)
                    {
                        InteractionFilterConfigurationObject tempIFCO = new InteractionFilterConfigurationObject();
                        tempIFCO.Category = category;
                        tempIFCO.Subcategory = displayName;
                        // The section's condition is narrowed to one queue: condition "Status=1"
                        // with queue Q1 gives "Status=1 AND Queue='Q1'". The section's
                        // display-name becomes the subcategory and the queue name becomes the
                        // display name.
                        tempIFCO.Condition = string.Format("{0} AND {1}='{2}'",condition,queueAttributeName,queue);
                        tempIFCO.DisplayName = queue;
                        tempIFCO.DisplayedColumns = displayColumns; 
                        tempIFCO.BusinessAttributeName = businessAttributeName;
                        tempList.Add(tempIFCO);
                        // The object is already in tempList, so these later assignments still
                        // reach the returned entry.
                        tempIFCO.QuickSearchAttributes = quickSearchFields;
                        tempIFCO.AdvancedSearchAttributes = advancedSearchFields;
                        tempIFCO.IsSearchDisabled = isSearchDisabled;

                        //generate value from options if exists
                        AnnexValuesHelper.GenerateAnnexValue(scriptDB, configurationService.WorkingTenantName);
                    }
                    else
                    {
                        // A missing script is only logged and yields no entry, so a section can
                        // end up with fewer objects than listed queues, or with none.
                        log.DebugFormat("Configuration Error:Script \"{0}\" not found ", queue);
                    }
                }
            }
            else
            {//if no queue is define ,then just add original data
                // Without queues the section maps to a single object whose display name is
                // display-name and whose subcategory is null.
                InteractionFilterConfigurationObject tempIFCO = new InteractionFilterConfigurationObject();
                tempIFCO.Category = category;
                tempIFCO.Condition = condition;
                tempIFCO.DisplayName = displayName;
                tempIFCO.Subcategory = null;
                tempIFCO.DisplayedColumns = displayColumns;
                tempIFCO.BusinessAttributeName = businessAttributeName;
                //set search info
                tempIFCO.QuickSearchAttributes = quickSearchFields;
                tempIFCO.AdvancedSearchAttributes = advancedSearchFields;
                tempIFCO.IsSearchDisabled = isSearchDisabled;

                tempList.Add(tempIFCO);
            }
            return tempList;
        }

        #region IInteractionManagementConfiguration Members
        /// <summary>
        /// The dictionary of interaction manages indexed by category (the key)
        /// identify all subcategory of a category (the value)
        /// </summary>
        public Dictionary<string, List<IInteractionFilterConfigurationObject>> InteractionFilters
        {
            // Returns the dictionary instance built at construction, not a copy, so every caller
            // sees the same object.
            get { return interactionFilters; }
        }
        #endregion
    }
}
