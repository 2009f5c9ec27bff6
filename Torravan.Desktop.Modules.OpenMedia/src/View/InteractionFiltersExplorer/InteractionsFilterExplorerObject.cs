/*
 * Node of the interaction filters explorer tree. Each node holds a Name, a Parent link, a child
 * collection, and a Type string that classifies it as a category, subcategory or filter. Setters
 * raise PropertyChanged only when the value changes, except IsExpanded, which also pushes
 * expansion upward. The node's recent sort is stored in WorkbinsOptions under a key built from the
 * names along the parent chain. CurrentSort reads it back, and LastOrderBy turns it into an
 * order-by fragment. DisplayName formats childless queue nodes through a formatter resolved from
 * the container.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    public class InteractionsFilterExplorerObject : IInteractionsFilterExplorerObject, INotifyPropertyChanged
    {
        private IInteractionFilterConfigurationObject configurationObject;
        /// <summary>
        /// Sentinel property name that means no sort has been chosen. LastOrderBy returns an empty
        /// string while it is in effect.
        /// </summary>
        private const string WDE_UNKNOWN = "WDE_UNKNOWN";
        private SortDescription currentSort;

        public InteractionsFilterExplorerObject()
        {
            // Starting with the sentinel gives CurrentSort a defined value when no option is
            // stored.
            currentSort = new SortDescription(WDE_UNKNOWN, ListSortDirection.Ascending);
        }

		public IInteractionFilterConfigurationObject ConfigurationObject
		{
			get { return configurationObject; }
			set
			{
				if (configurationObject != value)
				{
					configurationObject = value;
					OnPropertyChanged(@"ConfigurationObject");
				}
			}
		}

		public string LastBasicSearch { get; set; }
		/// <summary>
		/// Builds the fragment from CurrentSort: the property name is reduced to a field by
		/// GetField, then followed by a space and DESC when descending, or by just the space when
		/// ascending. For example, a stored sort of "[subject];Descending" yields the translated
		/// value of subject plus " DESC". An empty string comes back when no sort is set or no
		/// field can be extracted.
		/// </summary>
		public string LastOrderBy
		{
			get
			{
				string searchField; 
                SortDescription csort = this.CurrentSort;
                if (csort.PropertyName == WDE_UNKNOWN)
                {
                    return "";
                }
                else
                {
                    searchField = GetField(this.CurrentSort.PropertyName);                    
                    if (string.IsNullOrEmpty(searchField))
                        return "";
 
                    return string.Format("{0} {1}", searchField, this.CurrentSort.Direction == ListSortDirection.Descending ? "DESC" : "");
                }
			}
		}

		/// <summary>
		/// Takes the text after the first '[' up to the next ']' when a bracket is present;
		/// otherwise it takes the whole name, trimmed. For example, "Case [subject]" gives
		/// "subject". The result is mapped through the custom attribute translation in
		/// WorkbinsOptions. A blank result returns null, which LastOrderBy treats as no field.
		/// </summary>
		private string GetField(string lastSearch)
		{
			string fieldSearch=null;

				int pos = lastSearch.IndexOf('[');
				if (pos < 0)
                    fieldSearch = lastSearch.Trim();
				else
				{
                    fieldSearch = lastSearch.Substring(pos + 1);
                    fieldSearch = fieldSearch.Substring(0, fieldSearch.IndexOf(']'));
				}

					if (string.IsNullOrWhiteSpace(fieldSearch))
						return null;
                    return WorkbinsOptions.Default.customAttributes.GetTranslatedValue(fieldSearch.Trim());
		}

        public SortDescription CurrentSort
        {
            get 
            {
                // A stored option overrides the cached sort on every read, so the setter only has
                // to write the option.
                string optv = WorkbinsOptions.Default.GetIFSortingField(this.getOptName());
                if (!string.IsNullOrWhiteSpace(optv))
                {
                    // Only a value with exactly two ';'-separated parts, such as
                    // "Name;Descending", is applied. Any other shape leaves the cached sort as it
                    // was. Any direction text other than Ascending, compared ignoring case,
                    // becomes Descending.
                    string[] sorting = optv.Split(new [] {';'});
                    if ((sorting != null) && (sorting.Length == 2))
                    {
                        this.currentSort.PropertyName = sorting[0];
                        this.currentSort.Direction = sorting[1].Equals("Ascending", System.StringComparison.InvariantCultureIgnoreCase) ? ListSortDirection.Ascending : ListSortDirection.Descending;
                    }
                }
                return this.currentSort;
            }
            set
            {
                // A node without a parent does not persist a sort. On a root node the assigned
                // value is dropped, and reads keep returning the cached or stored sort.
                if (this.parent != null)
                    WorkbinsOptions.Default.SetIFSortingField(this.getOptName(), string.Format("{0};{1}", value.PropertyName, value.Direction.ToString()));
            }
        }

        /// <summary>
        /// Prefixes the node name with each ancestor's name up to the root. For example, Queue1
        /// under Cat under Root gives interaction-filter.Root.Cat.Queue1.recent-sort-by.
        /// </summary>
        private string getOptName()
        {
            string sname = this.Name;
            IInteractionsFilterExplorerObject parento = this.parent;
            while(parento != null)
            {
                sname = parento.Name + "." + sname;
                parento = parento.Parent;
            }
            sname = "interaction-filter." + sname + ".recent-sort-by";
            return sname;
        }
        /// <summary>
        /// Created up front. The Children getter recreates it if the property was set to null, so
        /// callers never get null.
        /// </summary>
        private SortableObservableCollection<IInteractionsFilterExplorerObject> children = new SortableObservableCollection<IInteractionsFilterExplorerObject>();
		private string name;
		private string displayName;
		private int nbInteractions;
		private IInteractionQueueSnapshot interactionsSnapshot;
		private string type = "";
		private string subType = "";
		private string parentCategoryName = "";
		private bool hasDummyChild;
		private bool isExpanded;
		private IInteractionsFilterExplorerObject parent;
		protected bool isSelected;
		private bool isSelectable;

		public string Name
		{
			get { return name; }
			set
			{
				if (name != value)
				{
					name = value;
					OnPropertyChanged(@"Name");
					// DisplayName is computed from Name, so it is announced as changed too.
					OnPropertyChanged(@"DisplayName");
				}
			}
		}

		public string DisplayName 
		{ 
			get 
			{
                string displayName = null;
                // Only childless nodes whose SubType is Queue are formatted. The formatter
                // receives Name as id, name and display name, and is released after its string is
                // read. A null or empty result falls back to Name.
                if (this.Children.Count == 0 && SubType == "Queue")
                {
                    IFormattedCfgInteractionQueue formattedQueue =
                        ContainerAccessPoint.Container.Resolve<IFormattedCfgInteractionQueue>();
                    formattedQueue.Id = Name;
                    formattedQueue.Name = Name;
                    formattedQueue.DisplayName = Name;
                    displayName = formattedQueue.FormattedString;
                    formattedQueue.Release();
                }            
                if (string.IsNullOrEmpty(displayName))   
                {
                    return Name;
                }   

				return displayName;
			}
		}

		public int NbInteractions
		{
			get { return nbInteractions; }
			set
			{
				if (nbInteractions != value)
				{
					nbInteractions = value;
					OnPropertyChanged(@"NbInteractions");
				}
			}
		}

		public IInteractionQueueSnapshot InteractionsSnapshot
		{
			get { return interactionsSnapshot; }
			set
			{
				if (interactionsSnapshot != value)
				{
					interactionsSnapshot = value;
					OnPropertyChanged(@"InteractionsSnapshot");
				}
			}
		}

		public SortableObservableCollection<IInteractionsFilterExplorerObject> Children
		{
			get 
			{
                if (this.children == null)
                    this.children = new SortableObservableCollection<IInteractionsFilterExplorerObject>();
                return children; 
			}
			set
			{
                if (this.children != value)
				{
                    this.children = value;
					OnPropertyChanged("Children");
				}
			}
		}

		public bool HasDummyChild
		{
			get { return hasDummyChild; }
		}

		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					OnPropertyChanged(@"IsExpanded");
				}
                // This runs even when the value did not change. Setting true therefore asks the
                // parent to expand as well, which, for parents of this type, continues up to the
                // root.
                if (isExpanded && parent != null)
                    parent.IsExpanded = true;
			}
		}

		public IInteractionsFilterExplorerObject Parent
		{
			get { return parent; }
			set
			{
				if (value != parent)
				{
					parent = value;
					OnPropertyChanged("Parent");
				}
			}
		}

		public string Type
		{
			get { return type; }
			set
			{
				if (value != type)
				{
					type = value;
					OnPropertyChanged(@"Type");
				}
			}
		}

		public string SubType
		{
			get { return subType; }
			set
			{
				if (value != subType)
				{
					subType = value;
					OnPropertyChanged(@"SubType");
				}
			}
		}

		public string ParentCategoryName
		{
			get { return parentCategoryName; }
			set
			{
				if (value != parentCategoryName)
				{
					parentCategoryName = value;
					OnPropertyChanged(@"ParentCategoryName");
				}
			}
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					OnPropertyChanged(@"IsSelected");
				}
			}
		}

		public bool IsSelectable
		{
			get { return isSelectable; }
			set
			{
				if (isSelectable != value)
				{
					isSelectable = value;
					OnPropertyChanged(@"IsSelectable");
				}
			}
		}

		public bool IsInteractionsFilterCategory()
		{
			// The comparison is exact and case-sensitive. Type starts as an empty string, so a new
			// node matches none of the three kinds.
			if (type.Equals("InteractionsFilterCategory"))
			{
				return true;
			}
			return false;
		}

		public bool IsInteractionsFilterSubcategory()
		{
			if (type.Equals("InteractionsFilterSubcategory"))
			{
				return true;
			}
			return false;
		}

		public bool IsInteractionsFilter()
		{
			if (type.Equals("InteractionsFilter"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the direct parent is set expanded here. When the parent is of this type, its
		/// IsExpanded setter carries the expansion further up.
		/// </summary>
		public void ExpandParent()
		{
			if (Parent == null)
			{
				return;
			}
			if (Parent.IsExpanded == false)
			{
				Parent.IsExpanded = true;
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
