/*
 * Holds one settable ConditionFilter string.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public interface IInteractionSearchFilter
    {
        string ConditionFilter { get; set; }
    }
}
