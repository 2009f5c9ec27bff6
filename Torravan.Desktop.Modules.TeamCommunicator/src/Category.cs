using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Class used to display a category with handling the corporate field
    /// </summary>
    public class Category : INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// Key is the category name and Value the corporate flag. ListCategory compares whole
        /// pairs, so the same name with the other flag counts as a separate category.
        /// </summary>
        private KeyValuePair<string, bool> selection;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor, need a valid selection made of a category name and its corporate flag
        /// </summary>
        /// <param name="selection">string selection</param>
        public Category(KeyValuePair<string, bool> selection)
        {
            Selection = selection;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Selected string
        /// </summary>
        public KeyValuePair<string, bool> Selection
        {
            get
            {
                return selection;
            }
            // No PropertyChanged is raised here, so a bound view is not told when the pair is
            // replaced.
            set
            {
                selection = value;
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
