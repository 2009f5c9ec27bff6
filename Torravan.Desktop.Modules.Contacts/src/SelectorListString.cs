/*
 * Provides bindable selectors that pair a current selection with an observable list of choices,
 * one over contact attribute fields and one over plain strings. Callers fill them through an Init
 * overload or SetListChoice, and each change to Selection or ListChoice is announced through
 * PropertyChanged so a bound view can refresh. Nothing checks that Selection is one of the
 * choices, and SetListChoice keeps the previous selection across a refill.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Contacts
{
    public interface ISelectorListString : INotifyPropertyChanged
    {
        void Init(IContactAttributeField oSelection, IContactAttributeField[] listChoice);
        void Init(IContactAttributeField oSelection);
        void Init(int idElemnt, IContactAttributeField[] listChoice);
        void Init(IContactAttributeField oSelection, List<IContactAttributeField> listChoice);
        IContactAttributeField Selection { get; set; }

        /// <summary>
        /// Return "Description: Value of the selection";
        /// </summary>
        string PropertiesNameSelectionDescription { get; }

        void SetListChoice(List<IContactAttributeField> listChoice);
        ObservableCollection<IContactAttributeField> ListChoice { get; set; }
    }

    public class SelectorListString : ISelectorListString
    {
        public SelectorListString()
        {

        }

        /// <summary>
        /// Backing list for ListChoice, starting empty so the Init overloads and SetListChoice can
        /// clear and fill it without a null check until a caller assigns ListChoice.
        /// </summary>
        private ObservableCollection<IContactAttributeField> _listStrings = new ObservableCollection<IContactAttributeField>();

        /// <summary>
        /// Sets the selection first, then replaces the choices with the array in order; the array
        /// must not be null, since its Length is read.
        /// </summary>
        public void Init(IContactAttributeField oSelection, IContactAttributeField[] listChoice)
        {
            Selection = oSelection;
            int j = 0;
            _listStrings.Clear();
            while (j < listChoice.Length)
            {
                _listStrings.Add(listChoice[j++]);
            }
        }

        public void Init(IContactAttributeField oSelection)
        {
            Selection = oSelection;
        }

        /// <summary>
        /// Makes the choice at idElemnt the selection only when that index is inside the array,
        /// then replaces the list either way; for example, idElemnt 3 with a two-item array keeps
        /// the old selection but still loads both items, while a negative index throws.
        /// </summary>
        public void Init(int idElemnt, IContactAttributeField[] listChoice)
        {
            if (idElemnt < listChoice.Length)
            {
                Selection = listChoice[idElemnt];
            }
            int j = 0;
            _listStrings.Clear();
            while (j < listChoice.Length)
            {
                _listStrings.Add(listChoice[j++]);
            }
        }

        /// <summary>
        /// Unlike SetListChoice, a null or empty list returns early and leaves the existing choices
        /// in place, so only the selection changes.
        /// </summary>
        public void Init(IContactAttributeField oSelection, List<IContactAttributeField> listChoice)
        {
            Selection = oSelection;
            if (listChoice == null || listChoice.Count == 0)
                return;
            _listStrings.Clear();
            foreach (IContactAttributeField element in listChoice)
            {
                _listStrings.Add(element);
            }
        }

        /// <summary>
        /// Return "Description: Value of the selection";
        /// </summary>
        public string PropertiesNameSelectionDescription
        {
            // Translates the format under the given key, falling back to "Description: {0}", then
            // inserts the selection's DisplayName, so a field shown as Email gives "Description:
            // Email" with the fallback; Selection must be set first.
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.DescriptionComboBox", "Name", "Description: {0}", typeof(string)), Selection.DisplayName);

            }
        }

        private IContactAttributeField selection; //Description

        public IContactAttributeField Selection
        {
            get
            {
                return selection;
            }
            set
            {
                // Also raises the description change, because PropertiesNameSelectionDescription
                // is computed from Selection and has no setter of its own; both events fire on
                // every assignment, even of the same value.
                selection = value;
                OnPropertyChanged("Selection");
                OnPropertyChanged("PropertiesNameSelectionDescription");
            }
        }

        public void SetListChoice(List<IContactAttributeField> listChoice)
        {
            // Saves the selection before clearing; a null or empty list leaves the choices empty
            // and skips the reassignment below.
            IContactAttributeField oSelection = Selection;
            ListChoice.Clear();
            if (listChoice == null || listChoice.Count == 0)
                return;
            foreach (IContactAttributeField element in listChoice)
            {
                ListChoice.Add(element);
            }
            // Reassigning the saved value raises Selection after the new items are in place, so
            // bound views see the selection together with the refilled list.
            Selection = oSelection;
        }

        public ObservableCollection<IContactAttributeField> ListChoice
        {
            get
            {
                return _listStrings;
            }
            set
            {
                // Replaces the backing collection itself, so later Init and SetListChoice calls
                // fill the new instance, not the old one.
                _listStrings = value;
                OnPropertyChanged("ListChoice");
            }
        }

        /// <summary>
        /// Send a event when a property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
	    
        protected void OnPropertyChanged(string name)
        {
            // Skips raising when nothing is subscribed, since invoking a null delegate would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    }

    public interface ISelectorListStr : INotifyPropertyChanged
    {
        void Init(string oSelection, string[] listChoice);
        void Init(string oSelection);
        void Init(int idElemnt, string[] listChoice);
        void Init(string oSelection, List<string> listChoice);
        string Selection { get; set; }
        void SetListChoice(List<string> listChoice);
        ObservableCollection<string> ListChoice { get; set; }
    }

    /// <summary>
    /// Behaves like SelectorListString but over plain strings and without a description property,
    /// so Selection announces only itself.
    /// </summary>
    public class SelectorListStr : ISelectorListStr
    {
        public SelectorListStr()
        {

        }

        private ObservableCollection<string> _listStrings = new ObservableCollection<string>();

        public void Init(string oSelection, string[] listChoice)
        {
            Selection = oSelection;
            int j = 0;
            _listStrings.Clear();
            while (j < listChoice.Length)
            {
                _listStrings.Add(listChoice[j++]);
            }
        }

        public void Init(string oSelection)
        {
            Selection = oSelection;
        }


        public void Init(int idElemnt, string[] listChoice)
        {
            if (idElemnt < listChoice.Length)
            {
                Selection = listChoice[idElemnt];
            }
            int j = 0;
            _listStrings.Clear();
            while (j < listChoice.Length)
            {
                _listStrings.Add(listChoice[j++]);
            }
        }

        public void Init(string oSelection, List<string> listChoice)
        {
            Selection = oSelection;
            // A null or empty list keeps the current choices, whereas SetListChoice would empty
            // them.
            if(listChoice == null || listChoice.Count == 0)
                return;
            _listStrings.Clear();
            foreach (string element in listChoice)
            {
                _listStrings.Add(element);
            }
        }

        private string selection; //Description

        public string Selection
        {
            get
            {
                return selection;
            }
            set
            {
                selection = value;
                OnPropertyChanged("Selection");
            }
        }

        public void SetListChoice(List<string> listChoice)
        {
            string oSelection = Selection;
            ListChoice.Clear();
            if (listChoice == null || listChoice.Count == 0)
                return;
            foreach (string element in listChoice)
            {
                ListChoice.Add(element);
            }
            // Raised again after refilling so bindings see the kept selection against the new
            // items.
            Selection = oSelection;
        }


        public ObservableCollection<string> ListChoice
        {
            get
            {
                return _listStrings;
            }
            set
            {
                _listStrings = value;
                OnPropertyChanged("ListChoice");
            }
        }


        /// <summary>
        /// Send a event when a property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
	    
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

        }

    }
}
