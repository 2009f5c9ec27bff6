/*
 * Chooses whether a merge applies to contacts or interactions.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactMerge
{
    public enum MergeMode
    {
        Contact = 0,
        Interaction = 1,
    };
}
