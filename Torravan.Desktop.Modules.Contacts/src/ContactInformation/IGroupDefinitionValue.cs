using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Common;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// A named group of definition values, such as the values of one media type.
    /// </summary>
    public interface IGroupDefinitionValue : INotifyPropertyChanged
    {
        /// <summary>
        /// Name of group
        /// </summary>
        string NameGroup       { get; set; }

        /// <summary>
        /// Displayed name of group
        /// </summary>
        string DisplayNameGroup { get; set; }

        /// <summary>
        /// Collection of definition value
        /// </summary>
        ObservableCollection<IDefinitionValue> ListDefinitionValue { get; }

        /// <summary>
        /// Add value of definition in list of definition value
        /// </summary>
        /// <param name="definitionValue">definition value</param>
        void AddListDefinitionValue(IDefinitionValue definitionValue);

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IGroupDefinitionValue" /> is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        bool Initialized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mandatory; otherwise, <c>false</c>.
        /// </value>
        bool Mandatory{ get; set; }

        /// <summary>
        /// Gets the command add remove.
        /// </summary>
        /// <value>The command add remove.</value>
        List<CommandAction>  CommandAddRemove { get; }

        /// <summary>
        /// Gets or sets the default command add remove.
        /// </summary>
        /// <value>The default command add remove.</value>
        CommandAction DefaultCommandAddRemove { get; set; }

        /// <summary>
        /// Initialize and add this group definition value.
        /// </summary>
        /// <param name="nameGroup">Name of group.</param>
        /// <param name="displayNameGroup">Displayed name of group.</param>
        /// <param name="initialized">If set to <c>true</c> if initialized.</param>
        void Init(string nameGroup, string displayNameGroup, bool initialized);
        
        /// <summary>
        /// Add a media to the group definition value.
        /// </summary>
        /// <param name="nameDefinition">Name of the definition.</param>
        /// <param name="objectValue">Value associated to the definition value.</param>
        /// <returns>Information to add</returns>
        IDefinitionValue AddToMedia(string nameDefinition, object objectValue);
    }   
}
