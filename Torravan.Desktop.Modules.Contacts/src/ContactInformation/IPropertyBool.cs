using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// A definition value of type boolean.
    /// </summary>
    public interface IPropertyBool : IDefinitionValue
    {
        /// <summary>
        /// Initializes the definition value.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">The name value.</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        /// <param name="IdUnic">The Id unic.</param>
        void Init(string nameDefinition, object objectValue, bool readOnly, string IdUnic, string groupName);
    }
}
