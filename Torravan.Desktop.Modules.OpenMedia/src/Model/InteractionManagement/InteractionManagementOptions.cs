/*
 * Reads and writes the interaction-management section of the configuration through the
 * configManager inherited from Options. CreateInstance publishes a single instance in Default, and
 * it must run before any caller reads Default. Page sizes fall back to the workbins options when
 * this section has no list of its own. The column methods build a per-node option path from the
 * filter explorer object's name and up to two ancestor names. GetCurrentlyDisplayedColumns reads
 * names and widths from that path and SetCurrentlyDisplayedColumns writes them back in the same
 * comma-joined form, with the MessageType column put first whenever it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.OpenMedia.View;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement
{
    /// <summary>
    /// Implements options in section 'interaction-management'.
    /// </summary>
    public class InteractionManagementOptions : Options
    {
        /// <summary>
        /// Null until CreateInstance runs; each later call replaces the instance.
        /// </summary>
        public static InteractionManagementOptions Default
        {
            get;
            private set;
        }
        private InteractionManagementOptions(IConfigManager configManager, ILogger oLog)
            : base(configManager, oLog)
        {
            log = log.CreateChildLogger("InteractionManagementOptions");
        }

        /// <summary>
        /// The logger is resolved from the global container access point, so that container must be
        /// set up before this call.
        /// </summary>
        public static
        void CreateInstance(IConfigManager theConfigManager)
        {
            Default = new InteractionManagementOptions(theConfigManager,
                                ContainerAccessPoint.Container.Resolve<ILogger>());
        }


        /// <summary>
        /// Passes null as the default, so an absent option yields null, which
        /// InteractionFilterConfiguration treats as no filters.
        /// </summary>
        public string[] InteractionManagementFilters
        {
            get
            {
                return configManager.GetValueAsStringArray("interaction-management.filters", null);
            }
        }

        /// <summary>
        /// Recomputed on every read. Without this section's page-size option the workbins list is
        /// returned. Otherwise only entries that parse as positive integers are kept, in their
        /// original text: entries 10, abc, -5 and 25 give 10 and 25. If none survive, the list 5,
        /// 10, 25, 50 is used.
        /// </summary>
        public string[] ListMaxRows
        {
            get
            {
                string res = configManager["interaction-management.available-interaction-page-sizes"] as string;

                if (String.IsNullOrEmpty(res))
                {
                    log.Info ("Option interaction-management.available-interaction-page-sizes is null or empty, use option workbins.available-interaction-page-sizes instead !");
                    return WorkbinsOptions.Default.ListMaxRows;
                }
                List<string> correctList = new List<string>();
                string[] tempOfValues = configManager.GetValueAsStringArray("interaction-management.available-interaction-page-sizes", new string[] { "5", "10", "25", "50" });
                int temp;
                foreach (var value in tempOfValues)
                {
                    if (Int32.TryParse(value, out temp) && temp > 0)
                    {
                        correctList.Add(value);
                    }
                }

                int nbValues = correctList.Count;
                if (nbValues == 0)
                {
                    correctList.Add("5");
                    correctList.Add("10");
                    correctList.Add("25");
                    correctList.Add("50");
                    nbValues = correctList.Count;
                }

                string[] result = new string[nbValues];

                int ind = 0;
                foreach (var value in correctList)
                {
                    result[ind] = value;
                    ind++;
                }



                return result;
            }
        }

        /// <summary>
        /// Picks the starting page size. When this section has its own list, the
        /// default-interaction-page-size option (10 when unset) is used only if its text equals a
        /// listed entry; otherwise 10 if listed, else the first entry. List 5, 25 with a default of
        /// 20 gives 5. Matching is by text, so a listed "010" does not match a default of 10.
        /// </summary>
        public int MaxRows
        {
            get
            {
                string res = configManager["interaction-management.available-interaction-page-sizes"] as string;

                if (String.IsNullOrEmpty(res))
                {
                    return WorkbinsOptions.Default.MaxRows;
                }


                int defaultNbDisplayed = configManager.GetValueAsInt("interaction-management.default-interaction-page-size", 10);
                // ListMaxRows is evaluated again on each use below, re-reading and re-filtering
                // the configuration each time.
                foreach (var value in ListMaxRows)
                {
                    if (defaultNbDisplayed.ToString() == value)
                    {
                        return defaultNbDisplayed;
                    }
                }
                if (ListMaxRows.Length != 0)
                {
                    if (ListMaxRows.Contains("10"))
                    {
                        return 10;
                    }
                    return Int32.Parse(ListMaxRows[0]);
                }
                return 10;
            }
            // Writes only the default-size option; the getter still returns it only when it is one
            // of the listed sizes.
            set
            {
                configManager["interaction-management.default-interaction-page-size"] = value.ToString();
            }
        }

        public string InteractionsFilterSelected
        {
            get
            {
                return configManager["interaction-management.interaction-filter-selected"] as string;
            }
            set
            {
                // A null selection is stored as an empty string.
                if (value == null)
                {
                    value = "";
                }
                configManager["interaction-management.interaction-filter-selected"] = value.ToString();
            }
        }

        /// <summary>
        /// Global column list, defaulting to From, To, Subject and Received, with mandatory columns
        /// put in front when missing.
        /// </summary>
        public string[] InteractionsFilterPossibleDisplayedColumns
        {
            get
            {
                return GetPossibleDisplayedColumns(configManager.GetValueAsStringArray(
                                            "interaction-management.interactions-filter.displayed-columns",
                                            new string[] { "From", "To", "Subject", "Received" }));
            }
        }

        /// <summary>
        /// A filter's own displayed-columns setting wins when it is non-empty. A null node, a node
        /// without a configuration object or an empty list falls back to the global list.
        /// </summary>
        public string[] GetPossibleDisplayedColumns(IInteractionsFilterExplorerObject ifeo)
        {
            if (ifeo != null && ifeo.ConfigurationObject != null &&
                ifeo.ConfigurationObject.DisplayedColumns != null && ifeo.ConfigurationObject.DisplayedColumns.Length > 0)
            {
                return GetPossibleDisplayedColumns(ifeo.ConfigurationObject.DisplayedColumns);
            }
            return InteractionsFilterPossibleDisplayedColumns;
        }

        /// <summary>
        /// Puts missing mandatory columns in front of the given columns, so From, To becomes
        /// MessageType, From, To. When none is missing, the array passed in is returned as is.
        /// </summary>
        private string[] GetPossibleDisplayedColumns(string[] listOfColumns)
        {
            List<string> mandatoryColumns = new List<string>();
            foreach (string mandatoryColumn in InteractionsFilterColumnsMandatory)
            {
                if (Array.IndexOf(listOfColumns, mandatoryColumn) == -1)
                {
                    mandatoryColumns.Add(mandatoryColumn);
                }
            }
            if (mandatoryColumns.Count > 0)
            {
                string[] result = new string[listOfColumns.Length + mandatoryColumns.Count];
                int index = 0;
                foreach (string mandatoryColumn in mandatoryColumns)
                    result[index++] = mandatoryColumn;
                for (int j = 0; j < listOfColumns.Length; j++)
                    result[index++] = listOfColumns[j];
                return result;
            }

            return listOfColumns;
        }

        /// <summary>
        /// Needs a non-null node, since its Name and Parent are read directly.
        /// </summary>
        public List<columnInfo> GetCurrentlyDisplayedColumns(IInteractionsFilterExplorerObject ifeo)
        {
            //read currently displayed column
            string path = "";
            string path_size = "";
            // At most the parent and grandparent names are used. Grandparent "My Filters", parent
            // "Inbox" and name "New Items" give MyFilters.Inbox.NewItems once spaces are removed,
            // and so the keys MyFilters.Inbox.NewItems.displayed-columns and
            // MyFilters.Inbox.NewItems.size-displayed-columns.
            if (ifeo.Parent != null)
            {
                if (ifeo.Parent.Parent != null)
                {
                    path = ifeo.Parent.Parent.Name + ".";
                }
                path = path + ifeo.Parent.Name + ".";
            }
            path = path + ifeo.Name;
            path = path.Replace(" ", string.Empty);
            path_size = path + ".size-displayed-columns";
            path = path + ".displayed-columns";



            List<columnInfo> listOfColumns = new List<columnInfo>();
            List<string> currentList = new List<string>();

            string[] possibleColumns = GetPossibleDisplayedColumns(ifeo);
            //if not defined
            string[] temp = configManager.GetValueAsStringArray(path, null);
            // With no stored selection, every possible column is shown.
            if (temp == null || temp.Length == 0)
            {
                temp = possibleColumns;

            }

            string[] tempofsizes = configManager.GetValueAsStringArray(path_size, null);
            // Without stored widths, every column gets "0", which parses and is kept as a width of
            // 0.
            if (tempofsizes == null || tempofsizes.Length == 0)
            {
                tempofsizes = new string[temp.Length];
                for (int i = 0; i < tempofsizes.Length; i++)
                    tempofsizes[i] = "0";

            }


            // Stored names are kept in stored order, but only if they are still possible columns
            // and not already taken. Widths are matched by position in the stored list, counting
            // the positions of skipped names, and a missing or unparsable width becomes "-1.0".
            for (int index = 0; index < temp.Length; index++)
            {
                string value = temp[index];
                if (possibleColumns != null)
                {
                    if (Array.IndexOf(possibleColumns, value) >= 0)
                    {
                        //don't duplicate values
                        if (!currentList.Contains(value))
                        {
                            if (Array.IndexOf(temp, value) >= 0)
                            {
                                //read current size
                                double size;
                                string headerSize;
                                if (tempofsizes == null || index >= tempofsizes.Length || !double.TryParse(tempofsizes[index], out size))
                                {
                                    headerSize = "-1.0";
                                }
                                else
                                {
                                    headerSize = size.ToString();
                                }
                                listOfColumns.Add(new columnInfo(value, headerSize));
                                currentList.Add(value);
                            }
                        }
                    }
                }
            }
            // Any mandatory column that was dropped or never stored is put back at the front with
            // width -1.0.
            listOfColumns = InsertIfMandatoryMissing(listOfColumns);
            return listOfColumns;
        }

        /// <summary>
        /// Builds a new list holding the missing mandatory columns first, then the given entries in
        /// their order.
        /// </summary>
        private List<columnInfo> InsertIfMandatoryMissing(List<columnInfo> list)
        {
            List<columnInfo> result = new List<columnInfo>();
            foreach (string mandatoryColumn in InteractionsFilterColumnsMandatory)
            {
                bool notThere = true;
                foreach (columnInfo tempCI in list)
                    if (tempCI.HeaderName == mandatoryColumn)
                    {
                        notThere = false;
                        break;
                    }

                if (notThere)
                {
                    result.Add(new columnInfo(mandatoryColumn, "-1.0"));
                }

            }
            foreach (columnInfo tempCI in list)
            {
                result.Add(tempCI);
            }

            return result;
        }
        /// <summary>
        /// Returns a fresh array on every read, so a caller changing it does not alter the
        /// mandatory list.
        /// </summary>
        public
            string[]
        InteractionsFilterColumnsMandatory
        {
            get
            {
                return new string[] { "MessageType" };
            }
        }

        /// <summary>
        /// Must build the same path as GetCurrentlyDisplayedColumns so that saved columns are read
        /// back for the same node.
        /// </summary>
        public void SetCurrentlyDisplayedColumns(List<columnInfo> value, IInteractionsFilterExplorerObject ifeo)
        {
            string path = "";
            string path_size = "";
            if (ifeo.Parent != null)
            {
                if (ifeo.Parent.Parent != null)
                {
                    path = ifeo.Parent.Parent.Name + ".";
                }
                path = path + ifeo.Parent.Name + ".";
            }
            path = path + ifeo.Name;
            path = path.Replace(" ", string.Empty);
            path_size = path + ".size-displayed-columns";
            path = path + ".displayed-columns";


            //save the new value of displayed columns
            StringBuilder tempResult = null;
            StringBuilder tempResult_size = null;
            // Names and widths are joined with commas in the same order, keeping the position
            // pairing that the reader relies on.
            foreach (var columnName in value)
            {
                if (tempResult == null)
                {
                    tempResult = new StringBuilder(columnName.HeaderName);
                    tempResult_size = new StringBuilder(columnName.HeaderSize);
                }
                else
                {
                    tempResult.Append(",");
                    tempResult.Append(columnName.HeaderName);
                    tempResult_size.Append(",");
                    tempResult_size.Append(columnName.HeaderSize);

                }
            }
            // An empty list writes nothing, so the columns and widths stored before stay in place.
            if (tempResult != null)
            {
                configManager[path] = tempResult.ToString();
            }
            if (tempResult_size != null)
            {
                configManager[path_size] = tempResult_size.ToString();
            }
        }



    }
}
