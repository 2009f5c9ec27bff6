/*
 * Defines a notepad payload of interaction id, text and owner, which is published through a
 * composite WPF event.
 */
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    class ContactNotepad
    {
        public string InteractionId { get; set; }
        public string Text { get; set; }

        public object Owner { get; set; }
    }
    class ContactNotepadEvent : CompositeWpfEvent<ContactNotepad>
    {
    }
}
