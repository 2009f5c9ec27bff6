/*
 * Group node holding the sortable children of one tree branch; it can never stay selected, and
 * changing its expansion also clears its selection field.
 */
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    public class Group : BaseName, IGroup
    {
        private SortableObservableCollection<IChild> _ListChildren;

        public SortableObservableCollection<IChild> ListChildren
        {
            get
            {
                return _ListChildren;
            }

            set
            {
                _ListChildren = value;
                OnPropertyChanged("ListChildren");
            }
        }

        public override bool IsExpanded
        {
            get
            { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    // Clears the selection field directly, without raising an IsSelected
                    // notification.
                    this.isSelected = false;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public override bool IsSelected
        {
            get { return isSelected; }
            set
            {
                   // Ignores the assigned value: the group always stays unselected, and the
                   // notification makes bound controls read back false.
                   isSelected = false;
                    OnPropertyChanged("IsSelected");
            }
        }
    }
}
