/*
 * Not is 0, And is 1 and Or is 2, so an unset value reads Not.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public enum SearchCriteriaCombine
    {
        Not,
        And,
        Or
    }
}
