namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// A definition value chosen from a list of values.
    /// </summary>
    public interface IPropertyEnum : IDefinitionValue
    {
        /// <summary>
        /// Specific Definition Value.
        /// Initializes the check definition value.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">The value check.</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        /// <param name="IdUnic">The Id unic.</param>
        void Init(string nameDefinition, object objectValue, bool readOnly, string IdUnic, string groupName);
    }
}
