/*
 * Holds the description of one contact attribute as a plain settable object. It carries the field
 * and display names, a length limit, a sort flag, display and search types, and optional arrays of
 * possible values and descriptions. The constructor sets the defaults, and ToString returns the
 * display name so the object can be shown directly in lists.
 */
namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    using Torravan.Desktop.Modules.Contacts;
    using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

    public class ContactAttributeField : IContactAttributeField
    {
        #region PROPERTIES
        public string FieldName { get; set; }
        public string DisplayName { get; set; }
        public object ExtendedField { get; set; }
        public int FieldMaxLength { get; set; }
        public bool IsSortable { get; set; }

        public IBusinessAttributeValue[] possibleValues { get; set; }
        public IBusinessAttributeValue[] possibleDescriptions { get; set; }

        public string Description { get; set; }
        public AttributeDisplayType DisplayType { get; set; }

        private bool isEnum;
        public bool IsEnum
        {
            get { return isEnum; }
            set { isEnum = value; }
        }

        private AttributeSearchType searchType;
        public AttributeSearchType SearchType
        {
            get 
            { 
                return searchType; 
            }
            set { searchType = value; }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public ContactAttributeField()
        {
            // Each new field starts with the length limit read from ContactsOptions.Default;
            // callers may override it afterwards through FieldMaxLength.
            this.FieldMaxLength = ContactsOptions.Default.ContactAttributeFieldDefaultMaxLength;
            IsSortable = false;
            ExtendedField = null;
            this.isEnum = false;
            this.searchType = AttributeSearchType.NORMAL;
        }
        #endregion CONSTRUCTORS

        #region METHODS
        public override string ToString()
        {
            // Returns null when DisplayName was never set.
            return DisplayName;
        } 
        #endregion METHODS
    }
}
