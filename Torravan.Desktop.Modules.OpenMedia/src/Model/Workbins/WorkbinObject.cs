/*
 * Holds the state of one configured workbin across its parameters. The raw server-side workbins
 * live in bin, the per-parameter counts and search/sort state in binContext, and the display items
 * in content. Server events arrive through UpdateOne, which handles a single interaction being
 * added, removed or changed, or through the Update overloads, which reload everything. Both
 * rebuild content from bin and then call NotifyUpdate. NotifyUpdate recomputes the counts and
 * raises PropertyChanged, SelectedWorkbinUpdated and Updated in that order. UpdateAdd,
 * UpdateChange and isConditionMeet index bin and binContext directly, so a parameter must be
 * registered through AddBin first.
 */
using Torravan.Desktop.Modules.OpenMedia.Config;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using OpenMediaAttributes = Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
	public class WorkbinObject : IWorkbinObject, INotifyPropertyChanged
	{
        private ILogger log;
        
		/// <summary>
		/// Raw workbins keyed by parameter. AddBin and Update(IWorkbin) write it, and every content
		/// item is built from one of its Interactions.
		/// </summary>
		public SortedList<string, IWorkbin> bin
		{
			get;
			set;
		}

        /// <summary>
        /// Per-parameter counters plus search and sort state. When SplitSharedWBForGroups is off,
        /// an extra "--shared--" entry holds the summed counts and the sort and basic search used
        /// for the merged view.
        /// </summary>
        public SortedList<string, ContextWB> binContext
        {
            get;
            set;
        }

		public List<string> DisplayedFields
		{
			get;
			set;
		}

		public IWorkbinInfo cfg
		{
			get;
			set;
		}

		public SortOrder order
		{
			get;
			set;
		}

		public bool IsDBConnected
		{
			get;
			set;
		}

		public bool isReady
		{
			get;
			set;
		}

		public DateTime LastUpdateTime
		{
			get;
			set;
		}

		public string[] QuickSearchAttributes
		{
			get;
			set;
		}

		public string[] AdvancedSearchAttributes
		{
			get;
			set;
		}

		public bool IsPaginationUsed
		{
			get;
			set;
		}

		public bool IsSelected
		{
			get;
			set;
		}

		public string SelectedParam
		{
			get;
			set;
		}

        /// <summary>
        /// A "--shared--" selection matches every parameter, so a change in any parameter's bin
        /// counts as a change to the selected workbin.
        /// </summary>
        private bool IsCurrentSelected(string param) 
        {
            return IsSelected && (param == SelectedParam || SelectedParam == "--shared--");
        }

		/// <summary>
		/// Stores or replaces the bin for param and sets its context total to the interaction
		/// count, or -1 when Interactions is null. An existing context keeps its filtered count,
		/// search and sort; only total is refreshed.
		/// </summary>
		public void AddBin(string param, IWorkbin wbin)
		{
            // The shared context is created even when param is empty, so the merged view exists as
            // soon as any bin is added. Its total starts at -1 until UpdateTotalSharedIxns sums
            // it.
            if (!WorkbinsOptions.Default.SplitSharedWBForGroups)
            {
                if (!binContext.ContainsKey("--shared--"))
                {
                    binContext.Add("--shared--", new ContextWB { total = -1, filtered = 0, ParentWB = wbin.Name, Parameter = "--shared--" });
                }
            }
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
			bin[param] = wbin;
            if (binContext.ContainsKey(param) == false)
            {
                binContext.Add(param, new ContextWB { total = (bin[param].Interactions == null) ? -1 : bin[param].Interactions.Count, filtered = 0, ParentWB = wbin.Name, Parameter = param});
            }
            else
            {
                binContext[param].total = (bin[param].Interactions == null) ? -1 : bin[param].Interactions.Count;
            }
		}

		/// <summary>
		/// Display items: one InteractionSubset per parameter, each keyed by interaction ID. The
		/// Update overloads rebuild it from bin, while UpdateAdd, UpdateRemove and UpdateChange
		/// edit it one item at a time.
		/// </summary>
		public SortedList<string, InteractionSubset> content = new SortedList<string, InteractionSubset>();

		/// <summary>
		/// UpdateOne takes this lock so that add, remove and change events are applied one at a
		/// time.
		/// </summary>
		private object counterlocler = new object();

		public WorkbinObject(ILogger log)
		{
			DisplayedFields = new List<string>();
			bin = new SortedList<string, IWorkbin>();
            binContext = new SortedList<string, ContextWB>();

            this.log = log;

			IsDBConnected = false;
            IsSelected = false;
            SelectedParam = "";
		}

		public event WorkbinsEventHandler Updated;
		public event System.EventHandler SelectedWorkbinUpdated;

		/// <summary>
		/// Creates the subset for Name on first use. A repeated ID replaces the earlier item, so a
		/// subset never holds two entries for one ID.
		/// </summary>
		public void AddInteraction(string Name, string ID, IItemWorkbins inter)
		{
			if (!content.ContainsKey(Name))
			{
				content.Add(Name, new InteractionSubset(Name));
			}
			if (!content[Name].content.ContainsKey(ID))
			{
				content[Name].content.Add(ID, inter);
			}
			else
			{
				content[Name].content[ID] = inter;
			}
		}

		public void RemoveInteraction(string Name, string ID)
		{
			if (!content.ContainsKey(Name))
			{
				return;
			}
			content[Name].content.Remove(ID);
		}

		public void CleanUpContent()
		{
			content.Clear();
		}

		public void CleanUpSubsetContent(string subName)
		{
			if (content.ContainsKey(subName))
			{
				content[subName].content.Clear();
			}
			else 
			{ 
				return; 
			}
		}

		/// <summary>
		/// Name is an interaction ID here, not a subset name. Subsets are searched in key order and
		/// the first match wins; null means no subset holds the ID.
		/// </summary>
		public IItemWorkbins GetInteraction(string Name)
		{
			IItemWorkbins result;
			foreach (string current in content.Keys)
			{
				if (content[current].content.ContainsKey(Name))
				{
					result = content[current].content[Name];
					return result;
				}
			}
			result = null;
			return result;
		}

		/// <summary>
		/// An empty Parameter returns the merged, possibly sorted, list of all subsets. With
		/// pagination, PageNumber is 1-based: ItemsPerPage 10 and PageNumber 3 give indices 20 to
		/// 29, so with 25 items the page holds items 20 to 24. A page starting past the end comes
		/// back empty.
		/// </summary>
		public IItemWorkbins[] GetContent(int ItemsPerPage, int PageNumber, string Parameter)
		{
			IItemWorkbins[] array;
            if (string.IsNullOrEmpty(Parameter))
            {
                array = this.GetContent();
            }
            else
            {
                array = this.GetContent(Parameter);
            }
            if (!this.IsPaginationUsed)
            {
                return array;
            }
            int itemCount = array.Length;
			List<IItemWorkbins> list = new List<IItemWorkbins>();
			int firstIndex = ItemsPerPage * (PageNumber - 1);
			int endIndex = ItemsPerPage * PageNumber;
			if (firstIndex > itemCount)
			{
				return list.ToArray();
			}
			for (int j = firstIndex; j < endIndex && j < itemCount; j++)
			{
				list.Add(array[j]);
			}
            return list.ToArray();
		}

        /// <summary>
        /// Returns the text between the first '[' and the next ']', so "[Subject]" gives "Subject".
        /// Text with no '[' is returned whole.
        /// </summary>
        private string GetField(string lastSearch)
        {
            int ix = lastSearch.IndexOf('[');
            if (ix < 0)
            {
                return lastSearch;
            }
            string res = lastSearch.Substring(ix + 1);
            res = res.Substring(0, res.IndexOf(']'));
            return res;
        }

		/// <summary>
		/// Concatenates all subsets in parameter order. The result is sorted only when the shared
		/// context has a LastOrderBy.
		/// </summary>
		public IItemWorkbins[] GetContent()
		{
			ArrayList arrayList = new ArrayList();
			foreach (string current in content.Keys)
			{
				IEnumerator<KeyValuePair<string, IItemWorkbins>> enumerator2 = content[current].content.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					KeyValuePair<string, IItemWorkbins> current2 = enumerator2.Current;
					arrayList.Add(current2.Value);
				}
			}
            if ((binContext.ContainsKey("--shared--") == true) && (string.IsNullOrEmpty(binContext["--shared--"].LastOrderBy) == false))
            {
                // LastOrderBy may end in " DESC". That suffix is cut off to get the field name,
                // and the direction is taken from CurrentSort instead, so "[Subject] DESC" sorts
                // on Subject.
                string lastA = binContext["--shared--"].LastOrderBy;
                if (lastA.EndsWith(" DESC")) lastA = lastA.Substring(0, lastA.Length - 5);
                lastA = lastA.Trim();
                string field = GetField(lastA);                
                IComparer comparer = new WorkbinItemComparer(field, binContext["--shared--"].CurrentSort.Direction);
                arrayList.Sort(comparer);
            }
			return (IItemWorkbins[])arrayList.ToArray(typeof(IItemWorkbins));
		}

		/// <summary>
		/// An empty param returns the merged view, as does "--shared--" when groups are not split.
		/// An unknown param returns an empty array. Items of a single parameter are not sorted
		/// here.
		/// </summary>
		public IItemWorkbins[] GetContent(string param)
		{
            if ((string.IsNullOrEmpty(param)) || ((WorkbinsOptions.Default.SplitSharedWBForGroups == false) && (param == "--shared--")))
            {
                return GetContent();
            }
            List<IItemWorkbins> arrayList = new List<IItemWorkbins>();
			if ((content.Keys != null) && (content.Keys.Contains(param)))
            {
				IEnumerator<KeyValuePair<string, IItemWorkbins>> enumerator2 = content[param].content.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					KeyValuePair<string, IItemWorkbins> current2 = enumerator2.Current;
					arrayList.Add(current2.Value);
				}
			}
            return arrayList.ToArray();
		}

		/// <summary>
		/// Collects the raw interactions of all bins by ID and skips bins whose Interactions is
		/// null. Dictionary.Add throws if the same ID appears in two bins.
		/// </summary>
		public Dictionary<string, IOpenMediaInteraction> GetOMInteractionList()
		{
			Dictionary<string, IOpenMediaInteraction> dictionary = new Dictionary<string, IOpenMediaInteraction>();
			foreach (IWorkbin current in bin.Values)
			{
				if (current.Interactions == null)
				{
					continue;
				}
				foreach (string current2 in current.Interactions.Keys)
				{
					dictionary.Add(current2, current.Interactions[current2]);
				}
			}
			return dictionary;
		}

		public string[] GetInteractionIdList()
		{
			List<string> list = new List<string>();
			foreach (IWorkbin current in bin.Values)
			{
				if (current.Interactions == null)
				{
					continue;
				}
				foreach (string current2 in current.Interactions.Keys)
				{
					list.Add(current2);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Rebuilds the full dictionary on each call and reads it through the indexer, so an
		/// unknown name throws KeyNotFoundException.
		/// </summary>
		public IOpenMediaInteraction GetOMInteraction(string name)
		{
			return GetOMInteractionList()[name];
		}

        /// <summary>
        /// Runs only when bins are not split. It refreshes every parameter's counts and sums them
        /// into "--shared--", deciding by the shared context's basic search. With no search, total
        /// and filtered both take the current count. With a search, bins hold search results, so
        /// only filtered changes and total keeps the last unfiltered figure. Negative counts add
        /// zero: totals 3, -1 and 5 give 8.
        /// </summary>
        private void UpdateTotalSharedIxns()
        {
            if (WorkbinsOptions.Default.SplitSharedWBForGroups)
                return;
            int totalFull = 0;
            int totalFlt = 0;
            foreach(string k in bin.Keys)
            {
                if (string.IsNullOrWhiteSpace(binContext["--shared--"].LastBasicSearch))
                {
                    binContext[k].total = (bin[k].Interactions == null) ? -1 : bin[k].Interactions.Count;
                    binContext[k].filtered = binContext[k].total;
                }
                else
                    binContext[k].filtered = (bin[k].Interactions == null) ? -1 : bin[k].Interactions.Count;
                totalFull += (binContext[k].total > 0) ? binContext[k].total : 0;
                totalFlt += (binContext[k].filtered > 0) ? binContext[k].filtered : 0;
            }
            binContext["--shared--"].total = totalFull;
            binContext["--shared--"].filtered = totalFlt;
        }

        /// <summary>
        /// Split, personal and current workbins keep per-parameter counts, using the same
        /// total/filtered rule as UpdateTotalSharedIxns. Other workbins refresh the shared sums
        /// instead. The events follow the count refresh.
        /// </summary>
        public void NotifyUpdate(string WorkbinId, bool lenghtIsChanded, string param)
        {
            if (WorkbinsOptions.Default.SplitSharedWBForGroups || cfg.getType() == OpenMediaAttributes.WorkbinType.WB_TYPE_PERSONAL || cfg.getType() == OpenMediaAttributes.WorkbinType.WB_TYPE_CURRENT)
            {
                if (binContext.ContainsKey(param))
                {
                    if (string.IsNullOrWhiteSpace(binContext[param].LastBasicSearch))
                    {
                        binContext[param].total = (bin[param].Interactions == null) ? -1 : bin[param].Interactions.Count;
                        binContext[param].filtered = binContext[param].total;
                    }
                    else
                        binContext[param].filtered = (bin[param].Interactions == null) ? -1 : bin[param].Interactions.Count;
                }
            }
            else
                UpdateTotalSharedIxns();

            // Listeners receive binContext[param] with this event, so the counts must be updated
            // before it is raised.
            OnPropertyChanged("InteractionCount", param);

            // Updated carries the workbin name and the parameter as string pairs; WorkbinLenght is
            // set to "true" on every call.
            KVStrArgs kvArgs = new KVStrArgs("WorkbinId", WorkbinId);
            kvArgs.Add("WorkbinParameter", param);
            kvArgs.Add("WorkbinLenght", "true");

            if (IsCurrentSelected(param))
            {
                OnSelectedWorkbinUpdated();
            }

            OnUpdate(kvArgs);
        }

		protected virtual void OnUpdate(EventArgs e)
		{
			if (Updated != null)
			{
				Updated(this, e);
			}
		}

        protected virtual void OnSelectedWorkbinUpdated()
        {
            if (SelectedWorkbinUpdated != null)
                SelectedWorkbinUpdated(this, EventArgs.Empty);
        }

		/// <summary>
		/// The first StopProfile closes the waiting profile named in its label, and a new profile
		/// then times this update.
		/// </summary>
		public void UpdateOne(string Parameter, InteractionProperties i, WorkbinContentOperation op)
		{
			WBProfiler.StopProfile("Update Workbin Content on EventWorkbinContentChanged Waiting for UI Thread", log);
			WBProfiler.startProfile("Update Workbin Content on EventWorkbinContentChanged", log);
			log.DebugFormat("[WorkbinObject]UpdateOne {0} , {1} , {2}", cfg.GetName(), Parameter,op.ToString());
			// Operations other than these three pass through unchanged.
			lock (this.counterlocler)
			{
				switch (op)
				{
				case WorkbinContentOperation.PlacedIn:
					this.UpdateAdd(Parameter, i);
					break;
				case WorkbinContentOperation.TakenOut:
					this.UpdateRemove(Parameter, i);
					break;
				case WorkbinContentOperation.PropertiesChanged:
					this.UpdateChange(Parameter, i);
					break;
				}
			}
			WBProfiler.StopProfile("Update Workbin Content on EventWorkbinContentChanged", log);
		}

		/// <summary>
		/// Does nothing if the bin no longer holds the interaction or content already has it.
		/// Otherwise the item is added only when it matches the last basic search, but NotifyUpdate
		/// runs either way so the counts follow the bin.
		/// </summary>
		public void UpdateAdd(string Parameter, InteractionProperties i)
		{
            if (!bin[Parameter].Interactions.ContainsKey(i.InteractionId))
            {
                return;//item is already removed simply return;
            }
			if (!this.content.ContainsKey(Parameter) || !this.content[Parameter].content.ContainsKey(i.InteractionId))
			{
                if (this.isConditionMeet(Parameter, i))
                {
                    log.DebugFormat("[AddInteraction] conditions meet - Create IWInteraction for Workbin {0}  ...", new object[] { cfg.GetName() });
                    IItemWorkbins inter = new WorkbinInteraction(i.InteractionId, this.bin[Parameter].Interactions[i.InteractionId]);
                    inter.UpdateSystemProperties(i);
                    this.AddInteraction(Parameter, i.InteractionId, inter);
                    
                }
                this.NotifyUpdate(this.cfg.GetName(), true, Parameter);
			}
		}

		/// <summary>
		/// Notifies only when an item was actually removed.
		/// </summary>
		public void UpdateRemove(string Parameter, InteractionProperties i)
		{
			if (content.ContainsKey(Parameter) && content[Parameter] != null && content[Parameter].content.ContainsKey(i.InteractionId))
			{
				content[Parameter].content.Remove(i.InteractionId);
				NotifyUpdate(cfg.GetName(), true, Parameter);
			}
		}

		/// <summary>
		/// Replaces the item with a fresh WorkbinInteraction carrying the new system properties. If
		/// the bin no longer has the interaction, the item stays removed and no notification is
		/// raised.
		/// </summary>
		public void UpdateChange(string Parameter, InteractionProperties i)
		{
			if (!content.ContainsKey(Parameter) || (content[Parameter] != null && content[Parameter].content != null))
			{
				if (content.ContainsKey(Parameter) && content[Parameter].content.ContainsKey(i.InteractionId))
				{
					content[Parameter].content.Remove(i.InteractionId);
				}
				if (bin[Parameter].Interactions.ContainsKey(i.InteractionId))
				{
					IItemWorkbins inter = new WorkbinInteraction(i.InteractionId, bin[Parameter].Interactions[i.InteractionId]);
					inter.UpdateSystemProperties(i);
					AddInteraction(Parameter, i.InteractionId, inter);
					NotifyUpdate(cfg.GetName(), true, Parameter);
				}
			}
		}

        //Conditional event firing
        private bool isConditionMeet(string Parameter, InteractionProperties inter)
        {
            // An interaction matches when searching is disabled, no basic search is active, or the
            // bin lacks it. Otherwise at least one search term, split on spaces and tabs, must
            // occur as a case-sensitive substring of a string or int quick-search attribute. For
            // example, with the search "ab 12", an int attribute 4123 matches because "4123"
            // contains "12".
            if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canSearch"] == false)
                return true;

            string source = binContext[Parameter].LastBasicSearch;
            if (string.IsNullOrWhiteSpace(source))
                return true;

            string[] searches = source.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (bin[Parameter].Interactions.ContainsKey(inter.InteractionId))
            {
                IOpenMediaInteraction conditionmeet = bin[Parameter].Interactions[inter.InteractionId];                
                string[] quickSearch = WorkbinsOptions.Default.GetWBQuickSearchAttributes(cfg.ConfigurationOption);                    
                foreach (string interAttr in quickSearch)
                {
                    if (conditionmeet.AllAttributes.ContainsKey(interAttr))
                    {
                        if (conditionmeet.AllAttributes[interAttr] is string)
                        {                            
                            foreach (string desired in searches)
                            {
                                if (((string)conditionmeet.AllAttributes[interAttr]).Contains(desired))
                                {
                                    return true;
                                }
                            }
                        }
                        else if (conditionmeet.AllAttributes[interAttr] is int)
                        {
                            string intAttrIx = conditionmeet.AllAttributes[interAttr].ToString();
                            foreach (string desired in searches)
                            {
                                if (intAttrIx.Contains(desired))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                //it does not contain quick searches so return false meaning conditions are not met!
                return false;
            }
            return true;
        }

		/// <summary>
		/// Keys are copied first because Update(IWorkbin) assigns bin entries, and changing a
		/// SortedList while enumerating its Keys would throw.
		/// </summary>
		public void Update()
		{
			List<string> paramlist = new List<string>(bin.Keys);
			foreach(string param in paramlist)
			{
				Update(bin[param]);
			}
		}

		/// <summary>
		/// Only parameters already in bin are accepted. The subset is cleared and every interaction
		/// is wrapped anew. On an exception the error is logged and the method returns without
		/// marking the context loaded or notifying.
		/// </summary>
		public void Update(IWorkbin iwb)
		{
			if (bin != null && this.bin.ContainsKey(iwb.Parameter))
			{
				bin[iwb.Parameter] = iwb;
				if (this.content != null && this.content.ContainsKey(iwb.Parameter) && this.content[iwb.Parameter].content != null)
				{
					this.content[iwb.Parameter].content.Clear();
				}
				try
				{
                    IDictionary<string, IOpenMediaInteraction> interactionList = new Dictionary<string, IOpenMediaInteraction>(iwb.Interactions);
					if (iwb.Interactions != null && iwb.Interactions.Count > 0)
					{
						List<String> interactionKeys = new List<String>(iwb.Interactions.Keys);
                        IItemWorkbins wrkInter;
                        foreach (string keyjk in iwb.Interactions.Keys)
                        {
                            wrkInter = new WorkbinInteraction(keyjk, interactionList[keyjk]);
                            this.AddInteraction(iwb.Parameter, keyjk, wrkInter);
                        }
					}
					else
					{
						log.DebugFormat("[Workbin Object Update]WB:{0},No interactions in EventContent", cfg.GetName());
					}
				}
				catch (Exception ex)
				{
					log.Error("[WorkbinObjectContent] UpdateWorkbinObject - Exception", ex);
					return;
				}
				if (binContext.ContainsKey(iwb.Parameter))
				{
					binContext[iwb.Parameter].isLoaded = true;
				}
                NotifyUpdate(cfg.GetName(), true, iwb.Parameter);
			}
		}

		/// <summary>
		/// Rebuilds the subset for Parameter from the IDs in interactions, keeping only IDs still
		/// present in the bin; others are logged and skipped. The subset is cleared first, so a
		/// null or empty collection leaves it empty, yet the context is still marked loaded and
		/// notified.
		/// </summary>
		public void Update(string Parameter, KeyValueCollection interactions)
		{
            log.DebugFormat("[WorkbinObjectContent]Update Bin:'{0}' Parameter '{1}' ", cfg.GetName(), Parameter);
            if (string.IsNullOrEmpty(Parameter))
            {
                return;
            }
			StringBuilder stringBuilder = new StringBuilder("Workbin " + cfg.getScriptName() + " with owner " + Parameter + " updated\n");
            CleanUpSubsetContent(Parameter);
            if (bin != null)
            {
                if (bin.ContainsKey(Parameter) && bin[Parameter].Interactions != null)
                {
                    try
                    {
                        IDictionary<string, IOpenMediaInteraction> interactionList = new Dictionary<string, IOpenMediaInteraction>(bin[Parameter].Interactions);
                        List<String> interactionKeys = new List<String>(bin[Parameter].Interactions.Keys);                        
                        if (interactions != null && interactions.Count > 0)
                        {
                            for (int count = 0; count < interactions.AllKeys.Length; ++count)
                            {
                                string interactionId = interactions.AllKeys[count];
                                if (interactionList.ContainsKey(interactionId))
                                {
                                    IItemWorkbins wrkInter = new WorkbinInteraction(interactionId, interactionList[interactionId]);
                                    this.AddInteraction(Parameter, interactionId, wrkInter);
                                }
                                else
                                {
                                    log.DebugFormat("[WorkbinObjectContent]Interaction [{0}] no longer belong to list of interactions in workbin", interactionId);
                                }
                            }

                        }
                        else
                        {
                            log.DebugFormat("[Workbin Object Update]WB:{0}[1],No interactions in EventContent", cfg.GetName(), Parameter);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        log.Error("[WorkbinObjectContent] UpdateWorkbinObject - Exception", ex);
                        return;
                    }
                }
            }
            if (binContext.ContainsKey(Parameter))
			{
				binContext[Parameter].isLoaded = true;
			}
			this.NotifyUpdate(this.cfg.GetName(), true, Parameter);
		}

		private delegate void UpdateDelegate(string Parameter, KeyValueCollection interactions);

		private delegate void UpdateOneDelegate(string Parameter, InteractionProperties i, WorkbinContentOperation op);

		#region INotifyPropertyChanged Members
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// param must have an entry in binContext, because that entry is passed to listeners.
        /// </summary>
        protected void OnPropertyChanged(string info, string param)
		{
			if (PropertyChanged != null)
			{
                PropertyChanged(this, new ParametizedPropertyChangedEventArgs(info, param, binContext[param]));
			}
		}
		#endregion
	}
}
