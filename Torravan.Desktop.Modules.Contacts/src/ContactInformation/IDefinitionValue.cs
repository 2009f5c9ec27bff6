using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// IDefinitionValue
    /// </summary>
    public interface IDefinitionValue : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes the specified definition value.
        /// </summary>
        /// <param name="nameDefinition">The definition value.</param>
        void Init(string nameDefinition, string displayFromBusinessAttribut, object objectValue, bool readOnly, string idUnic, string groupName, bool isAttribut, string attributeId, string description);
        /// <summary>
        /// InitDescription and InitObjectValue set a value without a full Init.
        /// </summary>
        void InitDescription(string valueStr);
        void InitObjectValue(object valueStr);

        /// <summary>
        /// A field of a contact definition; the Initial* properties hold the loaded values so that
        /// edits can be detected.
        /// </summary>
        string NameDefinition { get; set; }

        string IdUnic         { get; set; }
        bool IsAttribut       { get; set; }
        string AttributeId    { get; set; }

        bool IsDescription             { get; set; }
        string InitialDescription      { get; set; }
        string Description             { get; set; }

        string InitialDisplayDefinition { get; set; }
        string DisplayDefinition        { get; set; }

        /// <summary>
        /// ObjectValue is compared with InitialObjectValue to tell whether the field changed.
        /// </summary>
        object InitialObjectValue       { get; set; }
        object ObjectValue              { get; set; }

        bool ReadOnly { get; set; }
        bool HideDefinition { get; set; }
        bool EditDefinition { get; set; }

        /// <summary>
        /// Whether the user may delete this field.
        /// </summary>
        bool CanSuppressField { get; set; }
        /// <summary>
        /// The field may appear only once.
        /// </summary>
        bool OnlyOnceFieldExisting { get; set; }

        string GroupName { get; set; }

        bool Mandatory{ get; set; }

        /// <summary>
        /// Clears the value of the object.
        /// </summary>
        void ClearObjectValue();
        /// <summary>
        /// Determines whether [is allways value initial].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is allways value initial]; otherwise, <c>false</c>.
        /// </returns>
        bool IsAllwaysValueInitial();
    }
}
