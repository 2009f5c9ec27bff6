/*
 * Holds the drag-and-drop settings: which drag and drop effects are allowed, a read-only flag and
 * a temporary folder path. Each property keeps its value in a private field, and each setter
 * raises PropertyChanged with the property's own name, so bound listeners see every change.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager
{
    /// <summary>
    /// Class for attached properties for drag and drop
    /// </summary>
    public class AttributesDragDrop : IAttributesDragDrop
    {
        #region class members
        /// <summary>
        /// DragDropEffects is a flags enumeration, so each of these fields can hold several effects
        /// combined, such as Copy and Move together.
        /// </summary>
        DragDropEffects _AllowDrag;
        DragDropEffects _AllowDrop;

        bool _ReadOnly;

        string _TempFolder;
        #endregion

        #region properties
        /// <summary>
        /// Type of DragAction
        /// </summary>
        public DragDropEffects AllowDrag
        {
            get
            {
                return _AllowDrag;
            }
            set
            {
                _AllowDrag = value;
                // The notification is raised on every assignment, even when the new value equals
                // the old one, so listeners may be called with no real change.
                OnPropertyChanged("AllowDrag");
            }
        }
        /// <summary>
        /// Type of DropAction
        /// </summary>
        public DragDropEffects AllowDrop
        {
            get
            {
                return _AllowDrop;
            }
            set
            {
                _AllowDrop = value;
                OnPropertyChanged("AllowDrop");
            }
        }

        /// <summary>
        /// Read only
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                _ReadOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }
        
        /// <summary>
        /// Temporary file folder for all kind of the drag and drop operation
        /// </summary>
        public string TempFolder
        {
            get
            {
                return _TempFolder;
            }
            set
            {
                _TempFolder = value;
                OnPropertyChanged("TempFolder");
            }
        }         
        #endregion
        
        #region accessors

        #region INotifyPropertyChanged

        /// <summary>
        /// Raised by OnPropertyChanged with the name of the property that was just set.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region private methods      
       
        protected void OnPropertyChanged(string name)
        {
            // When no handler is attached the event is null, and the check skips raising it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion
        #endregion     
    }
}
