using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
	/// <summary>
	/// Interface for field description.
	/// </summary>
    public interface IContactAttributeField
    {
		/// <summary>
		/// Name of the field (internal name).
		/// </summary>
		string FieldName { get; set; }

		/// <summary>
		/// Displayed name of the field.
		/// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Holds an untyped extra value; implementations decide its content.
        /// </summary>
        object ExtendedField { get; set; }
		/// <summary>
		/// Maximum length of the filed.
		/// </summary>
		int FieldMaxLength { get; set; }

        bool IsSortable { get; set; }

        /// <summary>
        /// Enumerated values offered for the field, read together with IsEnum.
        /// </summary>
        IBusinessAttributeValue[] possibleValues { get; set; }

        IBusinessAttributeValue[] possibleDescriptions { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Display and search types are set separately and may differ.
        /// </summary>
        AttributeDisplayType DisplayType { get; set; }

        bool IsEnum { get; set; }

        AttributeSearchType SearchType { get; set; }
    }
}
