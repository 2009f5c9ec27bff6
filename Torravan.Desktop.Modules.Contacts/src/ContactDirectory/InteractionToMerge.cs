/*
 * Stores the ID of an interaction to merge alongside the contact ID it had before the merge. Init
 * sets both in one call, and the setters are also public.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class InteractionToMerge : IInteractionToMerge
    {
        #region Implementation of IInteractionToMerge

        public string InteractionIdToMerge { get; set; }
        public string ContactIdBeforeMerge { get; set; }

        public void Init(string interactionID, string contactIDBeforeMerge)
        {
            InteractionIdToMerge = interactionID;
            ContactIdBeforeMerge = contactIDBeforeMerge;
        }

        #endregion
    }
}
