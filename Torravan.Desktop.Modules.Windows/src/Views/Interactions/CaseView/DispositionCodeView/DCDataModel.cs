/*
 * Models the nodes of a disposition code tree: folders that hold their children in an untyped
 * observable Members collection, and leaf codes that can be selected. Both types raise
 * PropertyChanged so a bound WPF tree updates when a folder expands, is marked as a search hit, or
 * a code is selected. A folder's display name and description are looked up by its Path in the
 * language dictionary of the current culture, falling back to its Name.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public class DCFolder : INotifyPropertyChanged
	{
		public DCFolder()
		{
			// Members is created here, so a new folder starts with an empty, non-null collection
			// that bindings and callers can add to at once.
			this.Members = new ObservableCollection<object>();

		}
        private bool isSearchResult;
		private bool isExpanded;
		public string Path { get; set; }

		/// <summary>
		/// The ObjectType value lets bound code tell folders ("Folder") apart from codes ("Code").
		/// </summary>
		public string ObjectType = "Folder";
		public string BsinessAttributeName = "DispositionCode";

        /// <summary>
        /// The dictionary is taken once per folder, from the culture that is current when the
        /// folder is built.
        /// </summary>
        LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				// Raises PropertyChanged only on a real change.
				if (isExpanded != value)
				{
					isExpanded = value;
					OnPropertyChanged("IsExpanded");
				}
			}
		}

        public string DisplayName
		{
			// Returns null while Name is null or empty, even if a translation exists; otherwise
			// the "Text" entry for Path, or Name when that entry is empty. Example: Name "Sales"
			// with no translation gives "Sales".
			get {
                if (!string.IsNullOrEmpty(Name))
				{
					var key = Path;
					var translation = dictionary.Translate<string>(key, "Text");
					if (!string.IsNullOrEmpty(translation))
						return translation;
					return Name;
				}
				return null;
			}
		}
        public string Description
        {
            // Same lookup as DisplayName but for the "Description" entry, so an untranslated
            // folder shows its Name as description.
            get {
                if (!string.IsNullOrEmpty(Name)) {
                    var key = Path;
                    var translation = dictionary.Translate<string>(key, "Description");
                    if (!string.IsNullOrEmpty(translation))
                        return translation;
                    return Name;
                }
                return null; 
            }
        }
        public string Name
		{
			get;
			set;
		}

        public bool IsSearchResult
        {
            get { return isSearchResult; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                isSearchResult = value;
                OnPropertyChanged("IsSearchResult");
            }
        }

		public ObservableCollection<object> Members { get; set; }

		#region INPC

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}
		#endregion
    }

	/// <summary>
	/// Leaf node whose DisplayName and Description are plain settable values with no translation;
	/// only IsSelected notifies.
	/// </summary>
	public class DCCode : INotifyPropertyChanged
	{

	    public string ObjectType = "Code";

		private bool isSelected = false;

		public string DisplayName { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Path { get; set; }
        public bool IsDefault { get; set; }
        

		public bool IsSelected
		{
			
			get { return isSelected; }
			// Raises PropertyChanged on every set, even when the value is unchanged.
			set
			{
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}


		#region INPC

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}
		#endregion


    }
}
