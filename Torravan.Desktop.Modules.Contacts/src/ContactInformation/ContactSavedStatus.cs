namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// Result of a save check; on ContactSavingError the exception should be examined.
    /// </summary>
    public enum ContactSavedStatus
    {
        ContactNotModified  = 0, //// Contact has not been modified -- not saved
        ContactSaved        = 1, //// Contact has been saved
        ContactNotSaved     = 2, //// Contact has been modified but not saved by user
        ContactSavingError  = 3, //// Saving error occured ! - You should check exception
    }
}
