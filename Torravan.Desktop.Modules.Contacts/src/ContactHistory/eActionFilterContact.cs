/*
 * Lists the media filters for history: all interactions, or one media kind.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public enum eActionFilterContact
    {
        ShowAllInteractions = 0,
        ShowPhoneCalls = 1,
        ShowEmails = 2,
        ShowChats     = 3,
        ShowSms       = 4,
        ShowOpenMedia = 5
    }
}
