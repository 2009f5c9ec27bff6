/*
 * Three comparisons numbered 0 to 2; StartWith is the default value.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public enum OperatorComparator
    {
        StartWith,
        Contain,
        Equal
    }
}
