/*
 * Defines a node in a tree of contact history items: each node points to its Parent and holds
 * Children in a sortable observable collection, plus expansion and selection flags for the tree
 * display. A node carries its own, parent, thread, contact and owner ids along with the subject,
 * type, sender, status, date and media fields of an interaction. IsThread and IsInteraction let
 * callers tell a thread node from an interaction node.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public interface IInteractionItemViewModel
    {
        SortableObservableCollection<IInteractionItemViewModel> Children { get; set; }
        bool HasDummyChild { get; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        IInteractionItemViewModel Parent { get; set; }

        string ParentId { get; set; }
        string ThreadId { get; set; }
        string Inx_Id { get; set; }
        string Contact_Id { get; set; }
        string Subject { get; set; }
        string Type { get; set; }     //// c_msgtype
        string Inx_from { get; set; }   //// c_from
        string Inx_status { get; set; }    //// state
        string Inx_date { get; set; }    //// c_date
        DateTime SortDate { get; set; }	//// Date used for sorting
        string MediaType { get; set; }    //// mediaType
        string BoundType { get; set; }
        string OwnerId { get; set; }

        InxFromType InxFromType { get; set; }

        IDictionary<string, string> BaseInteractionAttributes { get; set; }

        IIWInteraction TheBaseInteraction { get; set; }
        

        bool IsThread();
        bool IsInteraction();

        void ExpandParent();
    }
}
