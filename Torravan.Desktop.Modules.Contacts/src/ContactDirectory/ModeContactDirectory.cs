/*
 * Three directory modes numbered 0 to 2; an unset value reads ModeContactDirectoryViewDefault.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public enum ModeContactDirectory 
    {   
        ModeContactDirectoryViewDefault,
        ModeContactDirectoryViewMerge,
        ModeContactDirectoryViewMergeInteraction
	}
}
