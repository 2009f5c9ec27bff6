/*
 * Declares one advanced filter: an interaction attribute, filter names, a condition and an
 * expression.
 */
namespace Torravan.Desktop.Modules.Contacts.Filter
{
    public interface IAdvancedFilterMediaType
    {
		string InxAttribute { get; set; }
		string FilterName { get; set; }
		string FilterDisplayName { get; set; }
        string Condition { get; set; }
        string Expression { get; set; }
    }
}
