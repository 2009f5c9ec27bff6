/*
 * Values start at 1, so the default value 0 names no member.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public enum eFilterManualySelection
    {
        No = 1,
        YesOnRegularFilter = 2,
        YesOnInxFilter = 3
    }
}
