/*
 * Holds an interaction id and the contact id it had before a merge, settable one by one or both
 * through Init.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public interface IInteractionToMerge
    {
        void Init(string interactionID, string contactIDBeforeMerge);
        string InteractionIdToMerge { get; set; }
        string ContactIdBeforeMerge { get; set; }
    }
}
