/*
 * Runs the Team Communicator search for this view. Setting SearchFilter resets the view's alerts.
 * An empty text is searched at once; otherwise a DispatcherTimer is started and its tick calls
 * LaunchSearch. LaunchSearch bounds the size options, expands the selected filter into a list of
 * filter IDs and, by show mode, queries the configuration, favorites or recents bases and fills
 * DataContextFound. In the default mode it also starts external-source extension searches tagged
 * with a reference id. ResultOfExternalSource drops results whose id is not the latest and appends
 * the rest to DataContextFound on the dispatcher thread. The other members map role options to
 * visibilities and wrap dependency properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Text;
using Lucene.Net.Documents;
using Lucene.Net.Index;

using Composite = Microsoft.Practices.Composite;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.ApplicationBlocks.Commons;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Interaction logic for ContactTCView.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        #region NB Contact matching

        /// <summary>
        /// Shows or hides the three result-count panels (contact, external source, internal
        /// configuration objects) from the filter list and the current selection. A first pass
        /// records which kinds of filter the list offers. A second pass opens a panel when its kind
        /// is selected directly, or when "ShowAll" is selected and the list holds that kind.
        /// Example: with choices Contact and Agent and selection "ShowAll", the contact and
        /// internal panels show and the external one stays collapsed.
        /// </summary>
        private void RefreshVisibilityNBContactFoundMatching()
        {
            if (ListFilter != null)
            {
                // Flags for which kinds of filter ID appear among the choices. On an empty list
                // all stay false, so under "ShowAll" every panel stays collapsed.
                bool contact = false;
                bool configuration = false;
                bool externalSource = false;

                foreach (IRefString refString in ListFilter.ListChoice)
                {
                    if (refString.ID == "Contact")
                    {
                        contact = true;
                    }
                    else if (refString.ID == "Agent"
                            || refString.ID == "AgentGroup"
                            || refString.ID == "Skill"
                            || refString.ID == "RoutingPoint"
                            || refString.ID == "Queue"
                            || refString.ID == "InteractionQueue")
                    {
                        configuration = true;
                    }
                    // Checked apart from the if/else above, so one ID can set both a built-in flag
                    // and the external-source flag.
                    if (teamComExtensionManager.IsSearchFilters(refString.ID))
                    {
                        externalSource = true;
                    }

                    // Stops scanning once all three kinds are known, since more choices cannot
                    // change any flag.
                    if ((contact) && (configuration) && (externalSource))
                    {
                        break;
                    }
                }

                // show/hide NBContactMatching
                if (ListFilter.Selection != null)
                {
                    // Each panel is collapsed first and reopened only when its condition holds, so
                    // a panel shown for an earlier selection is hidden after the selection
                    // changes.
                    PanelNBContactExternalFoundMatching.Visibility = Visibility.Collapsed;
                    if (((ListFilter.Selection.ID == "ShowAll") && (contact)) || (ListFilter.Selection.ID == "Contact"))
                    {
                        PanelNBContactExternalFoundMatching.Visibility = Visibility.Visible;
                    }

                    PanelNBExternalSourceFoundMatching.Visibility = Visibility.Collapsed;
                    // The external panel opens for any ID the extension manager accepts as a
                    // search filter, not for a fixed list of IDs.
                    if (((ListFilter.Selection.ID == "ShowAll") && (externalSource))
                        || teamComExtensionManager.IsSearchFilters(ListFilter.Selection.ID))
                    {
                        PanelNBExternalSourceFoundMatching.Visibility = Visibility.Visible;
                    }


                    PanelNBContactInternalFoundMatching.Visibility = Visibility.Collapsed;
                    // These are the same six configuration IDs as in the scan above; both lists
                    // must be kept in step when a type is added.
                    if (((ListFilter.Selection.ID == "ShowAll") && (configuration))
                         || ((ListFilter.Selection.ID == "Agent")
                            || (ListFilter.Selection.ID == "AgentGroup")
                            || (ListFilter.Selection.ID == "Skill")
                            || (ListFilter.Selection.ID == "RoutingPoint")
                            || (ListFilter.Selection.ID == "Queue")
                            || (ListFilter.Selection.ID == "InteractionQueue")))
                    {
                        PanelNBContactInternalFoundMatching.Visibility = Visibility.Visible;
                    }

                }
            }
        }
        #endregion

        #region LostFocus
        /// <summary>
        /// Clearing the selection when a list loses focus leaves no item highlighted when the user
        /// comes back to the view.
        /// </summary>
        private void lstActiveConsultation_LostFocus(object sender, RoutedEventArgs e)
        {
            lstActiveConsultations.SelectedItem = null;
        }

        private void lstPersonnsNotFound_LostFocus(object sender, RoutedEventArgs e)
        {
            lstPersonsNotFound.SelectedItem = null;
        }

        private void lstPersonnsFound_LostFocus(object sender, RoutedEventArgs e)
        {
            lstPersonsFound.SelectedItem = null;
        }

        #endregion

        #region Launch search
        /// <summary>
        /// Tick of the delay timer started by TimerLaunchSearch; the search for typed text runs
        /// here rather than directly in the SearchFilter setter.
        /// </summary>
        private void timerLaunchSearch_Tick(object sender, EventArgs e)
        {
            LaunchSearch("Timer");
        }

        /// <summary>
        /// Runs one search for the current SearchFilter, SelectorFilter and ShowMode; reason is
        /// used only in the log lines.
        /// </summary>
        private void LaunchSearch(string reason)
        {
            if (log != null)
            {
                log.InfoFormat("LaunchSearch begin '{0}'", reason);
            }

            

            // prevent timer's LaunchSearch is relaunched
            if (timerLaunchSearch != null)
            {
                // A DispatcherTimer keeps ticking until stopped. Stopping it here makes each timer
                // start produce one search, and drops a pending tick when the search is launched
                // directly.
                timerLaunchSearch.Stop();
            }

            // load taskOption
            if (TeamCommunicatorOptions.Default != null)
            {
                // When the option object is absent, the limits keep the values they held from the
                // previous search.
                MAXELEMENTFOUNDRETURN = TeamCommunicatorOptions.Default.MaxElementFoundReturn; 
            }
            // Kept within 1..50: below 1 becomes 10 and above 50 becomes 50. For example, an
            // option of 0 gives 10 results and 80 gives 50.
            if (MAXELEMENTFOUNDRETURN < 1)
            {
                if (log != null)
                {
                    log.Error("Option teamcommunicator.max-suggestion-size has an invalid value");
                }
                MAXELEMENTFOUNDRETURN = 10;
            }
            if (MAXELEMENTFOUNDRETURN > 50)
            {
                if (log != null)
                {
                    log.Error("Option teamcommunicator.max-suggestion-size has an invalid value");
                }
                MAXELEMENTFOUNDRETURN = 50;
            }

            if (TeamCommunicatorOptions.Default != null)
            {
                MAXELEMENTHISTORIC = TeamCommunicatorOptions.Default.RecentMaxRecords;
            }
            // Unlike the other two limits, an invalid recents limit is only logged; its value is
            // passed unchanged to the recents search.
            if (MAXELEMENTHISTORIC < 1)
            {
                if (log != null)
                {
                    log.Error("Option teamcommunicator.recent-max-records has an invalid value");
                }
            }

            if (TeamCommunicatorOptions.Default != null)
            {
                MAXELEMENTFAVORITES = TeamCommunicatorOptions.Default.MaxFavoritesFoundReturn;
            }
            // The favorites limit has only a lower bound; below 1 it becomes 50.
            if (MAXELEMENTFAVORITES < 1)
            {
                if (log != null)
                {
                    log.Error("Option teamcommunicator.max-favorites-size has an invalid value");
                }
                MAXELEMENTFAVORITES = 50;
            }

            // These counts are filled by whichever base is queried. If no mode branch runs they
            // stay 0, and the view switches to its not-found source below.
            int nbContactFound = 0;
            int nbObjectFound = 0;
            NBContactExternalFoundMatching = 0;

            // Expands the selection into the filter IDs passed to the search bases. A specific
            // filter gives a one-item list. "ShowAll" gives every ID in the filter list, e.g.
            // ["Contact","Agent","Skill"]. "ShowAll" with no list gives ["ShowAll"] itself.
            var selectorFilter = new List<string>();
            if (SelectorFilter != "ShowAll")
            {
                selectorFilter.Add(SelectorFilter);
            }
            else if ((ListFilter != null) && (ListFilter.ListChoice != null) && (ListFilter.ListChoice.Count > 0))
            {
                foreach (var item in ListFilter.ListChoice)
                {
                    selectorFilter.Add(item.ID);
                }
            }
            else
            {
                selectorFilter.Add(SelectorFilter);
            }

            // Default mode searches only when text has been typed. With an empty filter,
            // DataContextFound is left as it was and both counts stay 0.
            if ((ShowMode == ModeTeamCommunicator.defaultMode) && (String.IsNullOrEmpty(SearchFilter) == false))
            {
                ObservableCollection<ObjectTC> list = null;

                // Add object of Configuration search
                if (("Contact".Equals(SelectorFilter) == false) && (teamComExtensionManager.IsSearchFilters(SelectorFilter) == false))
                {
                    if (contactBaseConfig != null)
                    {
                        {
                            // Load state is checked only when the configuration base is an
                            // ILuceneConfigServer; other bases skip these alerts and are searched
                            // directly.
                            var i = contactBaseConfig as ILuceneConfigServer;
                            if (i != null)
                            {
                                // While the configuration index is still loading, each search
                                // publishes a warning and the flag records it. The first search
                                // after loading finishes publishes one information alert and
                                // clears the flag, so that notice is not repeated.
                                if (i.IsFullyLoading == false)
                                {
                                    areInternalObjectsAvailableMessage = true;
                                    eventAggregator.GetEvent<AlertEvent>()
                                                    .Publish(new AlertWarning(TeamCommunicatorAlertSection.ContactTCView)
                                                    {
                                                        Id = "TeamCommunicator.ContactTCView.WarnInternalObjectsNotAvailable",
                                                        Target = "Text",
                                                        Parameters = new object[0]
                                                    });
                                    // add a warning message in the contextual help panel for ( the Confic Objects!!!)
                                }
                                else
                                {
                                     if (areInternalObjectsAvailableMessage)
                                     {
                                         areInternalObjectsAvailableMessage = false;
                                         eventAggregator.GetEvent<AlertEvent>()
                                                         .Publish(new AlertInformation(TeamCommunicatorAlertSection.ContactTCView)
                                                         {
                                                             Id = "TeamCommunicator.TeamCommunicatorView.ConfigSearchAvailable",
                                                             Target = "Text",
                                                             Parameters = new object[0]
                                                         });
                                         }
                                }
                            }
                        }
                        // Returns the matching configuration objects capped at
                        // MAXELEMENTFOUNDRETURN, and sets both counters through the out
                        // parameters.
                        list = contactBaseConfig.GetSearchResult(selectorFilter, SearchFilter, ShowMode, MAXELEMENTFOUNDRETURN, out nbObjectFound, out nbContactFound);
                    }

                    if (contactBaseFavorites != null)
                    {
                        // The configuration results are passed to the favorites base so they can
                        // be checked against the stored favorites.
                        contactBaseFavorites.CheckFavorites(list);
                    }
                }

                // Contact search via UCS runs when "Contact" is selected or is among the "ShowAll"
                // filters, and only if ListFilterShowing also lists "Contact". Its results are not
                // assigned in this method.
                if (((SelectorFilter == "ShowAll") && (selectorFilter.Contains("Contact") == true)) || ("Contact".Equals(SelectorFilter) == true))
                {
                    var options = new string[] { };
                    if (TeamCommunicatorOptions.Default != null)
                    {
                        options = TeamCommunicatorOptions.Default.ListFilterShowing;
                    }

                    if ((options != null) && (options.Contains("Contact") == true))
                    {
                        SearchUCS(SearchFilter, MAXELEMENTFOUNDRETURN);
                    }
                }

                // Emptied on every default-mode search so counts from an earlier search do not
                // remain. Each extension queried below gets a new entry with count 0.
                ExternalMatchingFoundElements.Clear();
                // External Source Search source
                if (SelectorFilter == "ShowAll")
                {
                    // Dico external source
                    var externalSourcesMap = new Dictionary<ITeamComExternalSourceExtension, IList<string>>();
                    foreach (String item in selectorFilter)
                    {
                        if (teamComExtensionManager.IsSearchFilters(item))
                        {
                            var options = new string[] { };
                            if (TeamCommunicatorOptions.Default != null)
                            {
                                options = TeamCommunicatorOptions.Default.ListFilterShowing;
                            }

                            // An external filter is queried only if the ListFilterShowing option
                            // lists it.
                            if ((options != null) && (options.Contains(item) == true))
                            {
                                var tmpExternalSource = teamComExtensionManager.GetExtension(item);
                                if (tmpExternalSource != null)
                                {
                                    if (!externalSourcesMap.ContainsKey(tmpExternalSource))
                                    {
                                        externalSourcesMap[tmpExternalSource] = new List<string>();
                                        // The count entry is added when the extension is first
                                        // met, so duplicates are not created for its further IDs.
                                        ExternalMatchingFoundElements.Add(new ExternalSourceMatchingElementsItem() { Extension = tmpExternalSource, MatchingElements = 0 });
                                    }
                                    externalSourcesMap[tmpExternalSource].Add(item);
                                }
                            }
                        }
                    }

                    // external source
                    // All extensions queried in one search share one id, since only the last one
                    // issued is accepted in ResultOfExternalSource.
                    var externalReferenceID = CreateExternalReferenceId();
                    // Each extension receives ResultOfExternalSource as its callback, and results
                    // are delivered there. An exception from one extension is logged and does not
                    // stop the others.
                    foreach (var tmpExternalSource in externalSourcesMap.Keys)
                    {
                        if ((log != null) && (log.IsDebugEnabled))
                        {
                            log.DebugFormat("teamcommunicator External Source Search '{0}' is starting [RefId:'{1}'], {2}", ToStringSelectorFilter(externalSourcesMap[tmpExternalSource]), externalReferenceID, tmpExternalSource);
                        }
                        try
                        {
                            // Launch request
                            tmpExternalSource.Search(SearchFilter, MAXELEMENTFOUNDRETURN, externalSourcesMap[tmpExternalSource], externalReferenceID, ResultOfExternalSource);
                        }
                        catch(Exception ex)
                        {
                            if ((log != null) && (log.IsErrorEnabled))
                            {
                                log.Error("teamcommunicator External Source,[RefId:'" + externalReferenceID + "'] Exception, " , ex);
                            }
                        }
                    }
                    externalSourcesMap.Clear();
                }

                // Search only in external source
                if (teamComExtensionManager.IsSearchFilters(SelectorFilter))
                {
                    var options = new string[] { };
                    if (TeamCommunicatorOptions.Default != null)
                    {
                        options = TeamCommunicatorOptions.Default.ListFilterShowing;
                    }

                    if ((options != null) && (options.Contains(SelectorFilter)))
                    {
                        var tmpExternalSource = teamComExtensionManager.GetExtension(SelectorFilter);
                        if (tmpExternalSource != null)
                        {
                            var externalReferenceID = CreateExternalReferenceId();
                            var tmpSelectorFilter = new List<string> { SelectorFilter };
                            if ((log != null) && (log.IsDebugEnabled))
                            {
                                log.DebugFormat("teamcommunicator External Source Search '{0}' is starting [RefId:'{1}'], {2}", ToStringSelectorFilter(tmpSelectorFilter), externalReferenceID, tmpExternalSource);
                            }
                            try
                            {
                                // The count entry is added before the call, so a result for this
                                // extension can find its entry in ExternalMatchingFoundElements.
                                ExternalMatchingFoundElements.Add(new ExternalSourceMatchingElementsItem() { Extension = tmpExternalSource, MatchingElements = 0 });
                                tmpExternalSource.Search(SearchFilter, MAXELEMENTFOUNDRETURN, tmpSelectorFilter, externalReferenceID, ResultOfExternalSource);
                            }
                            catch (Exception ex)
                            {
                                if ((log != null) && (log.IsErrorEnabled))
                                {
                                    log.Error("teamcommunicator External Source,[RefId:'" + externalReferenceID + "'] Exception, ", ex);
                                }
                            }
                        }     
                    }
                }


                // An empty collection is used when no configuration search ran. This keeps
                // DataContextFound an ObservableCollection in default mode, so external results
                // can be appended to it.
                if (list == null)
                {
                    list = new ObservableCollection<ObjectTC>();
                }

                DataContextFound = list;
            }

            if ((ShowMode == ModeTeamCommunicator.showFavorites))
            {
                ObservableCollection<ObjectTC> list = null;
                if (contactBaseFavorites != null)
                {
                    MoreFavorites = 0;

                    // Wait synchronisation end for Favorites
                    if (contactBaseFavorites.IsIndexLoaded() == false)
                    {
                        var eventAggregator = container.Resolve<Composite.Events.IEventAggregator>();
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(TeamCommunicatorAlertSection.ContactTCView)
                        {
                            Id = "TeamCommunicator.ContactTCView.WarnFavoritesObjectsNotAvailable",
                            Target = "Text",
                            Parameters = new object[0]
                        });
                    }

                    list = contactBaseFavorites.GetSearchResult(selectorFilter, SearchFilter, ShowMode, MAXELEMENTFAVORITES, out nbObjectFound, out nbContactFound);
                    // In favorites mode the contact count also feeds MoreFavorites and the
                    // external-contact counter below.
                    MoreFavorites = nbContactFound;
                }
                DataContextFound = list;

                NBContactExternalFoundMatching = nbContactFound;

                // ListByGroup is called only in favorites mode, after DataContextFound has been
                // replaced with the new list.
                ListByGroup();

            }

            if (ShowMode == ModeTeamCommunicator.showHistoric)
            {
                ObservableCollection<ObjectTC> list = null;
                if (contactBaseRecents != null)
                {
                    // Recents use MAXELEMENTHISTORIC, which has no upper bound.
                    list = contactBaseRecents.GetSearchResult(selectorFilter, SearchFilter, ShowMode, MAXELEMENTHISTORIC, out nbObjectFound, out nbContactFound);
                }

                if (contactBaseFavorites != null)
                {
                    contactBaseFavorites.CheckFavorites(list);
                }
                DataContextFound = list;
                NBContactExternalFoundMatching = nbContactFound;
            }

            // Assigned for every mode, so it is 0 after a mode that queried nothing.
            NBContactInternalFoundMatching = nbObjectFound;

            if (log != null)
            {
                log.DebugFormat("ContactTCView::LaunchSearch(): nbFound={0} / nbContactFound={1}", nbObjectFound, nbContactFound);
            }

            // Switches to the found source when either count is non-zero. External results that
            // arrive later switch it on through RefreshExternalSourceResult, even when this branch
            // chose false.
            if ((nbObjectFound == 0) && (nbContactFound == 0))
            {
                DynamicsSwitchSource(false);
            }
            else
            {
                DynamicsSwitchSource(true);
            }
 
            // Setting a collection view's Filter makes it rerun the filter over its items.
            // Removing and re-adding ShowFilter, with filterIndex cleared in between, makes that
            // run start from empty state against the new data.
            listingDataViewFound.Filter -= ShowFilter;
            filterIndex.Clear();
            listingDataViewFound.Filter += ShowFilter;
            if (log != null)
            {
                log.InfoFormat("LaunchSearch end '{0}'", reason);
            }
        }         

        /// <summary>
        /// Builds the id that tags external searches from the search text, the selector and a
        /// running counter padded to at least three digits. Example: "ann", "ShowAll" and counter 7
        /// give "annShowAll007", and the next call uses 8. The newest id is stored as the one
        /// results are accepted for. The lock makes the build-and-store step atomic for callers on
        /// other threads.
        /// </summary>
        protected string CreateExternalReferenceId()
        {
            lock(createExternalReferenceIdLock)
            {
                currentExternalReferenceId = String.Format("{0}{1}{2:D3}", SearchFilter, SelectorFilter, lastReference++);
                return currentExternalReferenceId;
            }
        }

        /// <summary>
        /// Reads the latest id under the same lock that CreateExternalReferenceId uses.
        /// </summary>
        protected string CurrentExternalReferenceId()
        {
            lock (createExternalReferenceIdLock)
            {
                return currentExternalReferenceId;
            }
        }

        /// <summary>
        /// Appends external results to the displayed list and may be called from any thread. Off
        /// the UI thread it re-queues itself on the application dispatcher with Send priority and
        /// returns, so the collection is only changed on the dispatcher thread.
        /// </summary>
        private void RefreshExternalSourceResult(ObservableCollection<ObjectTC> listToDisplay)
        {
            // use current dispatcher (result of external source search)
            if((System.Windows.Application.Current.Dispatcher != null) && (!System.Windows.Application.Current.Dispatcher.CheckAccess()))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, 
                                                                            new RefreshExternalSourceResultDelegate(RefreshExternalSourceResult), 
                                                                            listToDisplay);
                return;
            }


            // Nothing is appended when DataContextFound is not an ObservableCollection<ObjectTC>,
            // yet the view still switches to the found source.
            var externalSourceResult = DataContextFound as ObservableCollection<ObjectTC>;
            if(externalSourceResult != null)
            {
                externalSourceResult.AddRange(listToDisplay);
            }
            DynamicsSwitchSource(true);
        }

        /// <summary>
        /// Holds one entry per extension queried by the current search, with that extension's match
        /// count. LaunchSearch rebuilds it and RefreshExternalMatchingElements updates it.
        /// </summary>
        public ObservableCollection<ExternalSourceMatchingElementsItem> ExternalMatchingFoundElements { get; set; }

        /// <summary>
        /// Stores the match count reported by an external source on the entry of the extension
        /// serving the given filter IDs. Null or empty IDs are ignored. Off the UI thread the call
        /// is re-queued on the dispatcher at Render priority.
        /// </summary>
        private void RefreshExternalMatchingElements(IList<string> selectorFilter, int matchingElements)
        {
            if (selectorFilter == null)
            {
               return;
            }
            if (selectorFilter.Count == 0)
            {
               return;
            }
            if ((System.Windows.Application.Current.Dispatcher != null) && (!System.Windows.Application.Current.Dispatcher.CheckAccess()))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, 
                                                                            new RefreshExternalMatchingElementsDelegate(RefreshExternalMatchingElements), 
                                                                            selectorFilter, 
                                                                            matchingElements);
                return;
            }

            try
            {
                foreach (var item in selectorFilter)
                {
                    // Only the first ID that resolves to an extension is used. LaunchSearch groups
                    // IDs by extension, so the IDs of one search call share it.
                    var tmpExternalSource = teamComExtensionManager.GetExtension(item);
                    if (tmpExternalSource != null)
                    {
                        // Matching elements
                        var externalMatchingFoundElementsCopy = ExternalMatchingFoundElements.ToList();
                        foreach (var itemElement in externalMatchingFoundElementsCopy)
                        {
                            if (itemElement.Extension == tmpExternalSource)
                            {
                                itemElement.MatchingElements = matchingElements;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged at info level and not rethrown.
                if (log != null)
                {
                    log.Info("RefreshExternalMatchingElements Exception", ex);
                }
            }
        }

        /// <summary>
        /// Joins the IDs with commas for log messages. For example, ["Agent","Skill"] gives
        /// "Agent,Skill", and null gives an empty string.
        /// </summary>
        private String ToStringSelectorFilter(IList<string> selector)
        {
            if (selector == null)
            {
               return "";
            }
            var joinedSelector = new StringBuilder("");
            foreach (var item in selector)
            {
                if (!string.IsNullOrEmpty(joinedSelector.ToString()))
                {
                    joinedSelector.AppendFormat(",{0}", item);
                }
                else
                {
                    joinedSelector.Append(item);
                }
            }
            return joinedSelector.ToString();
        }

        /// <summary>
        /// Empties the item list of a result that will not be displayed; a null result or a null
        /// list is left untouched.
        /// </summary>
        private void CleanResult(Torravan.Desktop.Modules.TeamCommunicator.Extension.SearchResult result)
        {
            if (result == null)
            {
               return;
            }
            if (result.Results != null)
            {
                result.Results.Clear();
            }
        }

        /// <summary>
        /// Callback given to every external Search call. Results tagged with an id other than the
        /// latest one are cleared and dropped, so an answer to an earlier query is not mixed into
        /// the current list. Failed results are only logged.
        /// </summary>
        private void ResultOfExternalSource(Torravan.Desktop.Modules.TeamCommunicator.Extension.SearchResult result)
        {

            // if id request is not the same as the request searchFilter/selectorFilter, the result is ignored
            if (result == null)
            {
               return;
            }
            if (result.SearchReferenceId != currentExternalReferenceId)
            {
                if ((log != null) && (log.IsDebugEnabled))
                {
                    log.DebugFormat("teamcommunicator External Source Search Result '{0}' is ignored [Success:{1}][RefId:'{2}']", ToStringSelectorFilter(result.SelectorFilter), result.IsSuccess, result.SearchReferenceId);
                }
                CleanResult(result);
                return;
            }

            if ((log != null) && (log.IsDebugEnabled))
            {
                log.DebugFormat("teamcommunicator External Source Search Result'{0}' is finished [Success:{1}][RefId:'{2}']", ToStringSelectorFilter(result.SelectorFilter), result.IsSuccess, result.SearchReferenceId);
            }

            // A failed result is neither displayed nor cleared.
            if (result.IsSuccess)
            {
                var listToDisplay = new ObservableCollection<ObjectTC>();
                if (result.Results != null)
                {
                    if ((log != null) && (log.IsDebugEnabled))
                    {
                        log.DebugFormat("teamcommunicator External Source Search '{0}' returns '{1}' Item(s)", result.SelectorFilter, result.Results.Count);
                    }

                    // Items are capped at MAXELEMENTFOUNDRETURN per result; for example, 30 items
                    // with a limit of 10 show the first 10. The reported MatchingElements count is
                    // passed on unchanged.
                    var currentCount = 0;
                    ExternalTC externalTC;
                    foreach (var item in result.Results)
                    {
                        if (currentCount >= MAXELEMENTFOUNDRETURN)
                        {
                            break;
                        }
                        // Each raw item is wrapped as an ExternalTC with the literal "external"
                        // and the current agent, so it can sit in the same list as the other
                        // ObjectTC results.
                        externalTC = new ExternalTC("external", agent, item);
                        listToDisplay.Add(externalTC);
                        currentCount++;
                    }

                    // Display
                    RefreshExternalSourceResult(listToDisplay);
                    // change matching elements for external source
                    RefreshExternalMatchingElements(result.SelectorFilter, result.MatchingElements);
                }
                else
                {
                    if ((log != null) && (log.IsDebugEnabled))
                    {
                        log.DebugFormat("teamcommunicator External Source Search '{0}' no result ", result.SelectorFilter);
                    }
                    CleanResult(result);
                }

                
            }
        }

        #endregion

        /// <summary>
        /// Starts the delay before a search for typed text. The timer is created and subscribed
        /// only once. Each call rereads the delay option and starts the timer; its tick calls
        /// LaunchSearch, which stops it again.
        /// </summary>
        private void TimerLaunchSearch()
        {
            if (timerLaunchSearch == null)
            {
                timerLaunchSearch = new System.Windows.Threading.DispatcherTimer();
                timerLaunchSearch.Tick += timerLaunchSearch_Tick;
            }
            var requestStartTimer = 0;
            if (TeamCommunicatorOptions.Default != null)
            {
                 requestStartTimer = TeamCommunicatorOptions.Default.RequestStartTimer;
            }
            // Check option
            if ((requestStartTimer <= 0) || (requestStartTimer > 5000))
            {
                if (log != null)
                {
                    log.Error("teamcommunicator.request-start-timer has an invalid value.");
                }
                requestStartTimer = 300;
            }
            // The option is in milliseconds; 300 gives a 0.3 s interval.
            timerLaunchSearch.Interval = new TimeSpan(0, 0, 0, 0, requestStartTimer);
            timerLaunchSearch.Start();
        }

        /// <summary>
        /// Event click on close alert
        /// </summary>
        private void CloseAlert_Click(object sender, RoutedEventArgs e)
        {
            // Closes the last alert held by the view model, when a model and such an alert exist.
            ITeamCommunicatorViewModel model = this.GetModel();
            if ((model != null) && (model.LastAlertErrorViewModel != null))
            {
                model.LastAlertErrorViewModel.CloseAlertCommand.Execute(model.LastAlertErrorViewModel.LastAlert);   
            }
        }

        /// <summary>
        /// Maps role task permissions to button visibilities; every button is collapsed when the
        /// option object is absent. Managing favorites needs both the manage and the view
        /// permission, so a role that can manage but not view sees neither button.
        /// </summary>
        private void InitRole()
        {
            if ((TeamCommunicatorOptions.Default != null) && (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"]))
            {
                CanViewFavorites = Visibility.Visible;
            }
            else
            {
                CanViewFavorites = Visibility.Collapsed;
            }

            if ((TeamCommunicatorOptions.Default != null) && (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"]) && (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"]))
            {
                CanManageFavorites = Visibility.Visible;
            }
            else
            {
                CanManageFavorites = Visibility.Collapsed;
            }

            if ((TeamCommunicatorOptions.Default != null) && (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"]))
            {
                CanViewRecentCalls = Visibility.Visible;
            }
            else
            {
                CanViewRecentCalls = Visibility.Collapsed;
            }

            if ((TeamCommunicatorOptions.Default != null) && (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"]))
            {
                CanViewButtonShowAll = Visibility.Visible;
            }
            else
            {
                CanViewButtonShowAll = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Makes value the default and primary media of the given type on the contact; a null
        /// contact is ignored.
        /// </summary>
        public void SetPrimaryValue(Contact contact, eMedia mediaType, String value)
        {
            if (contact != null)
            {
                contact.ChangeDefaultAndPrimaryMedia(mediaType, value);
            }
        }

        public IDictionary<string, object> ContextI
        {
            get { return (IDictionary<string, object>)GetValue(ContextIProperty); }
            set { SetValue(ContextIProperty, value); }
        }

        /// <summary>
        /// Besides storing the dependency property, the setter raises PropertyChanged for listeners
        /// that bind through INotifyPropertyChanged.
        /// </summary>
        public object TCActionTarget
        {
            get { return GetValue(TCActionTargetProperty); }
            set
            {
                SetValue(TCActionTargetProperty, value);
                OnPropertyChanged("TCActionTarget");
            }
        }

        public Window ParentWindow
        {
            get { return (Window)GetValue(ParentWindowProperty); }
            set { SetValue(ParentWindowProperty, value); }
        }

        public Visibility CanViewFavorites
        {
            get { return (Visibility)GetValue(CanViewFavoritesProperty); }
            set 
            { 
                SetValue(CanViewFavoritesProperty, value); 
                OnPropertyChanged("CanViewFavorites");
            }
        }

        public Visibility CanManageFavorites
        {
            get { return (Visibility)GetValue(CanManageFavoritesProperty); }
            set 
            { 
                SetValue(CanManageFavoritesProperty, value); 
                OnPropertyChanged("CanManageFavorites");
            }
        }


        /// <summary>
        /// The filter list that RefreshVisibilityNBContactFoundMatching reads for panel visibility
        /// and LaunchSearch reads to expand "ShowAll".
        /// </summary>
        public IComboListRefDico ListFilter
        {
            get { return (IComboListRefDico)GetValue(ListFilterProperty); }
            set 
            { 
                SetValue(ListFilterProperty, value);
                OnPropertyChanged("ListFilter");
            }
        }

        public Visibility CanViewRecentCalls
        {
            get { return (Visibility)GetValue(CanViewRecentCallsProperty); }
            set 
            { 
                SetValue(CanViewRecentCallsProperty, value); 
                OnPropertyChanged("CanViewRecentCalls");
            }
        }


        public Visibility CanViewButtonShowAll
        {
            get { return (Visibility)GetValue(CanViewButtonShowAllProperty); }
            set 
            { 
                SetValue(CanViewButtonShowAllProperty, value); 
                OnPropertyChanged("CanViewButtonShowAll");
            }
        }


        /// <summary>
        /// Setting the text resets the view's alerts and zeroes the item counters before storing
        /// the value. Empty text is searched at once; other text starts the delay timer, and its
        /// search runs on the tick. When searching is not available, the view switches to its
        /// not-found source instead. PropertyChanged is raised last.
        /// </summary>
        public string SearchFilter
        {
            get { return (string)GetValue(SearchFilterProperty); }
            set
            {
                // Reset error
                Composite.Events.IEventAggregator eventAggregator = null;
                if (container != null)
                {
                    eventAggregator = container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                }
                if(eventAggregator != null)
                {
                    AlertResetEvent evAlertReset = eventAggregator.GetEvent<AlertResetEvent>();
                    if (evAlertReset != null)
                    {
                        evAlertReset.Publish(TeamCommunicatorAlertSection.ContactTCView);
                    }
                }

                ItemVisible = ItemCount = 0;
                SetValue(SearchFilterProperty, value);
                
                
                // Unlock Active consultation
                if ((String.IsNullOrEmpty(SearchFilter) == false) && (OnceActiveConsultationAllow == stateActiveConsultation.ActiveConsultationActived))
                {
                    OnceActiveConsultationAllow = stateActiveConsultation.ActiveConsultationLocked;
                }

                UpdateButtonRadio();
                UpdateButtonByGroup();

                var list = new ObservableCollection<ObjectTC>();
                // personNoFound takes the typed text as its display name. The default media
                // derived from the value, when found, becomes its Id, and it is marked as not a
                // favorite.
                if (personNoFound != null)
                {
                   personNoFound.DisplayName = value;
                   personNoFound.WhatIsDefaultMedia(value);
                   if (personNoFound.DefaultMedia != null)
                   {
                        personNoFound.Id = personNoFound.DefaultMedia.Media;
                   }

                   personNoFound.Favorite = eFavoritePerson.NoFavorite;

                    if (list != null)
                    {
                      list.Add(personNoFound);
                    }
                }

                if (isSearchFilterAvailable == true)
                {
                    // An empty filter is searched immediately, without the timer delay.
                    if (String.IsNullOrEmpty(value) == true)
                    {
                        // Launch search immediately
                        LaunchSearch("Search Filter empty");
                    }
                    else
                    {
                        TimerLaunchSearch();
                    }
                }
                else
                {
                    DynamicsSwitchSource(false);
                }
                
                OnPropertyChanged("SearchFilter");
            }
        }

        /// <summary>
        /// get showmode
        /// </summary>
        public ModeTeamCommunicator GetShowMode()
        {
            // Without a view model the mode is Unknown, which matches none of the mode branches in
            // LaunchSearch.
            ITeamCommunicatorViewModel model = this.GetModel();
            if (model != null)
            {
                return model.GetShowMode();
            }
            return ModeTeamCommunicator.Unknown;
        }
    }
}
