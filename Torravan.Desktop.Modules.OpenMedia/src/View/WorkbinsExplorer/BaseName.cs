/*
 * Base tree node for the workbins explorer, holding an id, display text, a count comment and UI
 * state, and raising PropertyChanged for bindings. Display is translated through the language
 * dictionary when DicoDisplayId is set and falls back to the stored text otherwise. The text
 * setters notify on every assignment, while the boolean state setters notify only on a change.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    using System;
    using System.ComponentModel;
    
    public class BaseName : IBaseName, INotifyPropertyChanged
    {
        private string _Id;

        /// <summary>
        /// Dictionary key for the display text; when it is null, Display returns the stored text
        /// untranslated.
        /// </summary>
        private string _DicoDisplayId;

        /// <summary>
        /// Protected so that derived nodes can override Display and still share the stored text.
        /// </summary>
        protected string _Display;

        private string _Comment;

        private string _ParentGroupDisplay;
        #region INPC Public Methods
        /// <summary>
        /// Occurs when a welt data property changes value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="name">name value is modified and a PropertyChanged event is raised</param>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        public string Id
        {
            get
            {
                return _Id;
            }

            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        public string DicoDisplayId
        {
            get
            {
                return _DicoDisplayId;
            }

            set
            {
                
                _DicoDisplayId = value;
                // Raises "Display" rather than "DicoDisplayId" because the key changes what
                // Display returns. Assigning the same key again is how the view model forces a
                // re-translation after a culture change.
                OnPropertyChanged("Display");
            }
        }

        public virtual string Display
        {
            get
            {
                // Translate the string if something to translate
                if (_DicoDisplayId != null)
                {
                    LanguageDictionary Dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    // Translates with the current culture each time the getter runs; if the result
                    // is null or empty, the stored _Display is returned instead.
                    string tmp = Dico.Translate(DicoDisplayId, "String", "", typeof(string)) as string;
                    if (!String.IsNullOrEmpty(tmp))
                    {
                        return tmp;
                    }
                }

                return _Display;
            }

            set
            {
                _Display = value;
                OnPropertyChanged("Display");
            }
        }

        public string Comment
        {
            get
            {
                return _Comment;
            }

            set
            {
                _Comment = value;
                OnPropertyChanged("Comment");
            }
        }

        public string ParentGroupDisplay
        {
            get
            {
                return _ParentGroupDisplay;
            }

            set
            {
                _ParentGroupDisplay = value;
                OnPropertyChanged("ParentGroupDisplay");
            }
        }

        /// <summary>
        /// Protected so that Group can change expansion and selection without going through these
        /// setters.
        /// </summary>
        protected bool isExpanded;

        public virtual bool IsExpanded
        {
            get
            { return isExpanded; }
            set
            {
                // Notifies only on a real change, so setting the same state again raises no
                // PropertyChanged.
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        protected bool isSelected;

        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isSelectable;

        public bool IsSelectable
        {
            get { return isSelectable; }
            set
            {
                if (isSelectable != value)
                {
                    isSelectable = value;
                    OnPropertyChanged("IsSelectable");
                }
            }
        }
    }
}
