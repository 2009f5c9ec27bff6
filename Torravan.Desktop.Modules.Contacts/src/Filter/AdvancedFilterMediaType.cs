/*
 * Plain settable holder for one advanced filter's attribute, names, condition and expression,
 * without any logic.
 */
namespace Torravan.Desktop.Modules.Contacts.Filter
{
    public class AdvancedFilterMediaType : IAdvancedFilterMediaType
    {
        public string InxAttribute { get; set; }
        public string FilterName { get; set; }
        public string FilterDisplayName { get; set; }
        public string Condition { get; set; }
        public string Expression { get; set; }
    }
}
