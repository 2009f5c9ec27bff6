/*
 * Holds a contact menu-action enum and a constant logger name string.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    enum ActionMenuContact { MarkDone, MergeContact, UndoMergeContact, Condition };

    static class ContactHandlingConst
    {
        public const string RequestLoggerName = "Request";

    }
}
