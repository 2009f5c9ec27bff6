using System.Windows;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// A definition value of type string, which can have a primary choice.
    /// </summary>
    public interface IPropertyString : IDefinitionValue
    {
        IPrimary PrimaryChoice { get; set; }

        /// <summary>
        /// Generalement True, mais peu arrivé, ObjectValue sert de titre et la valeur en Media est elle Editable
        /// </summary>
        /// <value><c>true</c> if [switch label and edit value]; otherwise, <c>false</c>.</value>
        bool SwitchLabelAndEditValue { get; set; }
        /// <summary>
        /// Maximum length allowed for the edited value.
        /// </summary>
        int  ObjectValueMaxLenght { get; set; } 

        void Init(string nameDefinition, object objectValue, bool readOnly, string IdUnic, string groupName);

        /// <summary>
        /// The overload with value and description lists fills a selectable list.
        /// </summary>
        void Init(string nameDefinition, string displayFromBusinessAttribut, object objectValue, bool readOnly, string idUnic, string groupName, bool isAttribut, string attributeId, string description, object valueList, object descriptionList);
    }
}
