/*
 * Groups search criteria under one contact attribute field. It holds the field, a multi-group flag
 * and an observable list of criteria, and raises change notifications when any of the three is
 * replaced. A list passed to a constructor is stored as that same instance, so Add and the caller
 * share one collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// To manage a group containing n IAdvancedSearchContact
    /// </summary>
    public class AdvancedSearchContactGroup : IAdvancedSearchContactGroup, INotifyPropertyChanged
    {
        IContactAttributeField _group;
        bool _isMultiGroup;
        /// <summary>
        /// A private auto-property that is used like a field.
        /// </summary>
        ObservableCollection<IAdvancedSearchContact> _groupContent { get; set; }

        /// <summary>
        /// The isonly argument becomes IsMultiGroup.
        /// </summary>
        public AdvancedSearchContactGroup(bool isonly, IContactAttributeField group, ObservableCollection<IAdvancedSearchContact> list)
        {
            _isMultiGroup = isonly;
            _group = group;
            _groupContent = list;
        }

        /// <summary>
        /// IsMultiGroup is set to true.
        /// </summary>
        public AdvancedSearchContactGroup(IContactAttributeField group, ObservableCollection<IAdvancedSearchContact> list)
        {
            _isMultiGroup = true;
            _group = group;
            _groupContent = list;
        }

        /// <summary>
        /// IsMultiGroup keeps its default of false, and the content starts as a new empty
        /// collection.
        /// </summary>
        public AdvancedSearchContactGroup(IContactAttributeField group)
        {
            _group = group;
            _groupContent = new ObservableCollection<IAdvancedSearchContact>();
        }
      
        /// <summary>
        /// Appends to the current content collection; the collection's own CollectionChanged
        /// reports this, and no PropertyChanged is raised.
        /// </summary>
        public void Add(IAdvancedSearchContact c)
        {
            _groupContent.Add(c);
        }

        #region Implementation IAdvancedSearchContactGroup
        public IContactAttributeField Group
        {
            get { return _group; }
            set
            {
                if (_group != value)
                {
                    _group = value;
                    OnPropertyChanged("Group");
                }
            }
        }

        public bool IsMultiGroup
        {
            get { return _isMultiGroup; }
            set
            {
                if (_isMultiGroup != value)
                {
                    _isMultiGroup = value;
                    OnPropertyChanged("IsMultiGroup");
                }
            }
        }

        /// <summary>
        /// Replacing the collection notifies only when a different instance is assigned.
        /// </summary>
        public ObservableCollection<IAdvancedSearchContact> GroupContent
        {
            get { return _groupContent; }
            set
            {
                if (_groupContent != value)
                {
                    _groupContent = value;
                    OnPropertyChanged("GroupContent");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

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
