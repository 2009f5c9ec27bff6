/*
 * Extends the general notepad view model with the UCS interaction id the notepad belongs to.
 */
using Torravan.Desktop.Modules.Windows.Interactions;


namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    public interface IContactNotepadViewModel : INotepadViewModel
    {
        /// <summary>
        /// Interaction UCS of notepad
        /// </summary>
        string InteractionUCSId { get; set; }
        
    }
}
