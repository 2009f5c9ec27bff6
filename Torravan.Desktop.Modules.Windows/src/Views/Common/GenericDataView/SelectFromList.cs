/*
 * Wraps a dictionary of id-to-display-name pairs and a selected id, so a selector can bind either
 * to the id or to the text shown. Setting SelectedId, or setting Selected, raises notifications
 * for the properties that depend on it. The display name and the selected pair are looked up in
 * List on every read. Replacing List raises no notification, so bindings are not told about it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    /// <summary>
    /// Element to encapsulate a selector to provide two binding, DisplayName and Data
    /// </summary>
    public class SelectFromList : ISelectFromList, INotifyPropertyChanged
    {
        private Dictionary<string, string> list; 
        public Dictionary<string, string> List
        {
            get
            {
                return list;
            }


            set
            {
                list = value;
            }
        }

        public string SelectedId
        {
            get
            {
                return _SelectedId;
            }
            set
            {
                _SelectedId = value;

                // SelectedDisplayName is computed from SelectedId and has no setter, so its
                // notification is raised here.
                OnPropertyChanged("SelectedId");
                OnPropertyChanged("SelectedDisplayName");
            }
        }
        private string _SelectedId;

        public string SelectedDisplayName
        {
            get
            {
		        if(SelectedId == null)
                {
                    return null;
                }
                string displayName;
                // An id that is not a key in List gives null rather than an exception.
                if (List.TryGetValue(SelectedId, out displayName))
                {
                    return displayName;
                }
                return null;
            }
        }

        public KeyValuePair<string, string> Selected
        {
            get
            {
		        // A linear scan by key. When nothing matches, it returns the default pair, whose
		        // key and value are both null.
		        foreach(var elem in List)
                {
			        if(elem.Key == SelectedId)
                    {
				        return elem;
			        }
                }
                return default(KeyValuePair<string, string>);
            }
            set
            {
		        // Only the key is kept. The value of the assigned pair is ignored, and later reads
		        // take the value from List.
		        SelectedId = value.Key;
                OnPropertyChanged("Selected");
            }
        }
        
        /// <summary>
        /// Returns the selected id, or null when nothing is selected.
        /// </summary>
        public override string ToString()
        {
            if(SelectedId == null)
            {
		        return null;
            }
            return SelectedId.ToString();
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
