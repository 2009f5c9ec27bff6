using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Class used to display list of string with a valid selection and a list of choice
    /// Mainly used in a case of a combobox with a string list
    /// </summary>
    public class SelectorListString : INotifyPropertyChanged     
    {
        #region Members
        private string selection;
        private ObservableCollection<string> _listStrings = new ObservableCollection<string>();
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor, need a valid string selection and a valid list of strings
        /// </summary>
        /// <param name="selection">string selection</param>
        /// <param name="listChoice">list of strings</param>
        public SelectorListString(string selection, string[] listChoice)
        {
            
            // listChoice must not be null. The selection is kept as given even when it is not one
            // of the choices.
            Selection = selection;
            for (int i = 0; i < listChoice.Length; i++)
            {
                _listStrings.Add(listChoice[i]);
            }
        }

        /// <summary>
        /// Construction just with a selection
        /// </summary>
        /// <param name="selection"> selection</param>
        public SelectorListString(string selection)
        {
            Selection = selection;
        }

        /// <summary>
        /// Construction using the index of the selection and a list of string
        /// </summary>
        /// <param name="idElement">index on the list</param>
        /// <param name="listChoice">list of string</param>
        public SelectorListString(int idElement, string[] listChoice)
        {          
            // An index at or past the end leaves Selection null while the full list is still
            // loaded; a negative index throws.
            if (idElement < listChoice.Length)
            {
                Selection = listChoice[idElement];
            }
            for (int i = 0; i < listChoice.Length; i++)
            {
                _listStrings.Add(listChoice[i]);
            }
        }

        /// <summary>
        /// Construction using a selection and a list of string
        /// </summary>
        /// <param name="selection">selected string</param>
        /// <param name="listChoice">list of string</param>
        public SelectorListString(string selection, List<string> listChoice)
        {
            Selection = selection;           
            // A null or empty list leaves ListChoice empty but still keeps the selection.
            if (listChoice == null || listChoice.Count == 0)
            {
                return;
            }
            else
            {
                foreach (string value in listChoice)
                {
                    _listStrings.Add(value);
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Selected string
        /// </summary>
        public string Selection
        {
            get
            {
                return selection;
            }
            // Setting the selection raises PropertyChanged, as does assigning a new ListChoice.
            set
            {
                selection = value;
                OnPropertyChanged("Selection");
            }
        }

        /// <summary>
        /// Setting a list choice with merging the selected string
        /// </summary>
        /// <param name="listChoice"> the list to inject</param>
        public void SetListChoice(List<string> listChoice)
        {
            // The selection is captured first and written back after reloading, so it survives the
            // reload even when it is not among the new choices.
            string currentValue = this.Selection;
            // The existing collection is cleared rather than replaced, so views bound to it keep
            // the same instance and are notified of the change.
            this.ListChoice.Clear();
            if (listChoice == null || listChoice.Count == 0)
            {
                return;
            }
            else
            {
                // Sorts the caller's list in place, so the list passed in is reordered as well.
                listChoice.Sort(); ;                
                foreach (string value in listChoice)
                {
                    this.ListChoice.Add(value);
                }                
                this.Selection = currentValue;
            }       
        }       

        /// <summary>
        /// List choice
        /// </summary>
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

        #endregion
        #region PropertyChanged implementation

        /// <summary>
        /// Handles the PropertyChanged events
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
