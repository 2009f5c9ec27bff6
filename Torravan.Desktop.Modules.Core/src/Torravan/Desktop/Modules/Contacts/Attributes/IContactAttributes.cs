using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
	/// <summary>
	/// Interface to manage contact (original naming - 'business') attributes.
	/// </summary>
    public interface IContactAttributes
    {
        /// <summary>
        /// Each getter returning fields has a matching getter returning their FieldName values in
        /// the same order.
        /// </summary>
        IContactAttributeField[] GetValidDirectoryDisplayedColumns();
        string[] GetValidDirectoryDisplayedColumnsFieldNames();
		IContactAttributeField[] GetValidDirectorySearchAttributes();
        string[] GetValidDirectorySearchAttributesFieldNames();
		IContactAttributeField[] GetValidDirectoryAdvancedDefaultSearchAttributes();
        string[] GetValidDirectoryAdvancedDefaultSearchAttributesFieldNames();
		IContactAttributeField[] GetValidDisplayedAttributes();
        string[] GetValidDisplayedAttributesFieldNames();
		IContactAttributeField[] GetValidMandatoryAttributes();
        string[] GetValidMandatoryAttributesFieldNames();
		IContactAttributeField[] GetValidAdditionalGroupInformation();
        string[] GetValidAdditionalGroupInformationFieldNames();

        IContactAttributeField[] GetValidDirectorySearchTypes();
        string[] GetValidDirectorySearchTypesFieldNames();

        /// <summary>
		/// This method sould be called to initialize the attribute at the start of the application.
		/// </summary>
		void LoadContactAttributes();

		/// <summary>
		/// This method allow the search on some attributes. The user can specify the default search.
		/// </summary>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		bool IsValidSearchableAttribute(string attributeName);

        /// <summary>
        /// Maps a stored description of the named attribute to its displayed text.
        /// </summary>
        string GetDisplayNameOfDescription(string attributeName, string descritpion);
    }
}
