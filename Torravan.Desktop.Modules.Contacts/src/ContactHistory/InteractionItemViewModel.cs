/*
 * Models one node in a tree of interactions, either a thread or a single interaction, which are
 * told apart by the Type string. Each node carries its record fields, a Parent link and a Children
 * collection. Setters store a value and raise PropertyChanged only when it differs, so repeating
 * an assignment triggers nothing. Expansion flows upward: setting IsExpanded to true, or calling
 * ExpandParent, opens ancestors toward the root. A Children collection assigned as a whole is
 * ordered by SortDate through the date comparer.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public class InteractionItemViewModel : IInteractionItemViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// One comparer instance is reused for every sort of Children. It orders items by SortDate,
        /// earliest first.
        /// </summary>
        private InteractionItemViewModelDateComparer dateComparer = new InteractionItemViewModelDateComparer();
        SortableObservableCollection<IInteractionItemViewModel> children = new SortableObservableCollection<IInteractionItemViewModel>();
        public SortableObservableCollection<IInteractionItemViewModel> Children
        {
            get
            {
                // Recreates an empty collection if the field became null, so this getter never
                // hands back null.
                if (this.children == null)
                    this.children = new SortableObservableCollection<IInteractionItemViewModel>();
                return this.children;
            }
            set
            {
                // This is a reference comparison, so assigning the same collection instance again
                // neither sorts it nor notifies listeners.
                if (this.children != value)
                {
                    this.children = value;
                    // Sorting is skipped for zero or one item because order can't change. For
                    // example, three children with SortDates T3, T1 and T2 are reordered to T1,
                    // T2, T3 before the Children change is announced.
                    if (this.children.Count > 1)
                        this.children.Sort(dateComparer);
                    OnPropertyChanged("Children");
                }
            }
        }

        private bool hasDummyChild;
        public bool HasDummyChild
        {
            get { return this.hasDummyChild; }
        }

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            // When the parent is also an InteractionItemViewModel, its setter repeats the upward
            // step. So for child C under thread T under root R, setting C.IsExpanded to true also
            // sets T, then R. Setting false leaves ancestors as they are.
            set
            {
                // Only a real change raises the event, but the upward step below runs on every
                // assignment of true, even a repeated one.
                if( value != this.isExpanded )
                {
                this.isExpanded = value;
                OnPropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (this.isExpanded && this.Parent != null)
                    this.Parent.IsExpanded = true;
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }


        private IInteractionItemViewModel parent;
        public IInteractionItemViewModel Parent
        {
            get { return this.parent; }
            set
            {
                // Compared by reference on the interface, so only a different parent object raises
                // the event.
                if (value != this.parent)
                {
                    this.parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        /// <summary>
        /// String fields start as empty strings rather than null, so comparisons and calls such as
        /// type.Equals work before any value is assigned.
        /// </summary>
        private string parentid = "";
        public string ParentId
        {
            get { return this.parentid; }
            set
            {
                if (value != this.parentid)
                {
                    this.parentid = value;
                    OnPropertyChanged("ParentId");
                }
            }
        }

        private string threadid = "";
        public string ThreadId
        {
            get { return this.threadid; }
            set
            {
                if (value != this.threadid)
                {
                    this.threadid = value;
                    OnPropertyChanged("ThreadId");
                }
            }
        }

        private string inx_id = "";
        public string Inx_Id
        {
            get { return this.inx_id; }
            set
            {
                if (value != this.inx_id)
                {
                    this.inx_id = value;
                    OnPropertyChanged("Inx_Id");
                }
            }
        }

        private string contact_id = "";
        public string Contact_Id
        {
            get { return this.contact_id; }
            set
            {
                if (value != this.contact_id)
                {
                    this.contact_id = value;
                    OnPropertyChanged("Contact_Id");
                }
            }
        }

        private string subject = "";
        public string Subject
        {
            get { return this.subject; }
            set
            {
                if (value != this.subject)
                {
                    this.subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }

        private string type = "";
        public string Type
        {
            get { return this.type; }
            set
            {
                if (value != this.type)
                {
                    this.type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        private string inx_from = "";
        public string Inx_from
        {
            get { return this.inx_from; }
            set
            {
                if (value != this.inx_from)
                {
                    this.inx_from = value;
                    OnPropertyChanged("Inx_from");
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours this is an auto-property, so changing it raises no PropertyChanged
        /// and bindings won't see the update.
        /// </summary>
        public InxFromType InxFromType { get; set; }

        private string inx_status = "";
        public string Inx_status
        {
            get { return this.inx_status; }
            set
            {
                if (value != this.inx_status)
                {
                    this.inx_status = value;
                    OnPropertyChanged("Inx_status");
                }
            }
        }

        /// <summary>
        /// This is stored only as text. The date comparer orders Children by SortDate, not by this
        /// string.
        /// </summary>
        private string inx_date = "";
        public string Inx_date
        {
            get { return this.inx_date; }
            set
            {
                if (value != this.inx_date)
                {
                    this.inx_date = value;
                    OnPropertyChanged("Inx_date");
                }
            }
        }

        /// <summary>
        /// This is the sort key for InteractionItemViewModelDateComparer. An unset DateTime holds
        /// its minimum value, so items never given a SortDate sort first.
        /// </summary>
        private DateTime sortDate;
        public DateTime SortDate
        {
            get { return this.sortDate; }
            set
            {
                if (value != this.sortDate)
                {
                    this.sortDate = value;
                    OnPropertyChanged("SortDate");
                }
            }
        }

        private string mediaType = "";
        public string MediaType
        {
            get { return this.mediaType; }
            set
            {
                if (value != this.mediaType)
                {
                    this.mediaType = value;
                    OnPropertyChanged("MediaType");
                }
            }
        }

        private string boundType = "";
        public string BoundType
        {
            get { return this.boundType; }
            set
            {
                if (value != this.boundType)
                {
                    this.boundType = value;
                    OnPropertyChanged("BoundType");
                }
            }
        }

        private string ownerId = "";
        public string OwnerId
        {
            get { return this.ownerId; }
            set
            {
                if (value != this.ownerId)
                {
                    this.ownerId = value;
                    OnPropertyChanged("OwnerId");
                }
            }
        }

        private IDictionary<string, string> baseInteractionAttributes;
        public IDictionary<string, string> BaseInteractionAttributes
        {
            get { return this.baseInteractionAttributes; }
            set
            {
                // Compared by reference, so assigning a different dictionary with identical
                // entries still raises the event. Editing entries inside the current dictionary
                // raises nothing.
                if (value != this.baseInteractionAttributes)
                {
                    this.baseInteractionAttributes = value;
                    OnPropertyChanged("BaseInteractionAttributes");
                }
            }
        }

        private IIWInteraction theBaseInteraction;
        public IIWInteraction TheBaseInteraction
        {
            get { return this.theBaseInteraction; }
            set
            {
                if (value != this.theBaseInteraction)
                {
                    this.theBaseInteraction = value;
                    OnPropertyChanged("TheBaseInteraction");
                }
            }
        }

        private string content = "";
        public string Content
        {
            get { return this.content; }
            set
            {
                if (value != this.content)
                {
                    this.content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        /// <summary>
        /// This is a case-sensitive exact match on Type, and only "ChildInteraction" counts. With a
        /// Type of "" or any other text, both this method and IsThread return false.
        /// </summary>
        public bool IsInteraction()
        {
            if (type.Equals("ChildInteraction"))
                return true;
            else
                return false;

        }

        /// <summary>
        /// A thread node is one whose Type is exactly "ParentInteraction". Type holds a single
        /// value, so a node is never both a thread and an interaction.
        /// </summary>
        public bool IsThread()
        {
            if (type.Equals("ParentInteraction"))
                return true;
            else
                return false;

        }




        #region INotifyPropertyChanged Members

        /// <summary>
        /// The method is protected, so derived classes can raise change notifications using the
        /// same exact property names.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged Members

        /// <summary>
        /// Expand all the way up to the root.
        /// </summary>
        public void ExpandParent()
        {
            // A root node has no parent, so there is nothing to expand.
            if (Parent == null)
                return;
            // Only ancestors are opened, and this node's own IsExpanded stays as it is. The
            // parent's setter carries the expansion further up.
            this.Parent.IsExpanded = true;
        }
    }
}
