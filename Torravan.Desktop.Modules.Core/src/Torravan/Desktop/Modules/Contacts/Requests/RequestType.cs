/*
 * Values carry implicit numbers from 0 upward in declared order, so inserting or reordering
 * members changes the number of every member after it. Any code that stores or compares these
 * values as integers would then read a different operation, so new members are safest added at the
 * end.
 */
using Torravan.Desktop.Modules.Contacts.Requests;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Modularity;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Events;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
    /// <summary>
    /// Operations a contact handling response can report.
    /// </summary>
    public enum RequestType
    {
        GetContactAttributes,
        CreateContact,
        UpdateContact,
        DeleteContact,
        MergeContact,
        UnmergeContact,
        MergeThisInteraction,
        SearchOneContactAfterUnmerge,
        AssignContact,
        GetContactAttributesFromContactId,
        GetContactAttributesFromEmailAddress,
        GetContactAttributesWithWatch,
        GetInteractionList,
        LoadContextMenuMoreActionGrid,
        RequestManageCaseInteraction,
        SearchForOneContactToUpdate,
        Undefined,
        UpdateSimpleReferenceProperty
    }
}
