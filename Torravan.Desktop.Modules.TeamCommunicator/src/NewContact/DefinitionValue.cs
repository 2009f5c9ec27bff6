using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator.NewContact
{
    /// <summary>
    /// DefinitionValue is the definition of the Name/Value, with the possibility of displaying the Name.
    /// Modify the property DisplayDefinition if you want to change the Display.
    /// </summary>
    public class DefinitionValue : IEquatable<DefinitionValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionValue"/> class.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">The object value.</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public DefinitionValue(string nameDefinition, object objectValue, bool readOnly)
        {
            // The name is both the key Equals compares and the suffix of the translation key used
            // for the label.
            NameDefinition = nameDefinition;
            ObjectValue = objectValue;
            ReadOnly = readOnly;
        }

        /// <summary>
        /// Gets or sets the name definition.
        /// </summary>
        /// <value>The name definition.</value>
        public virtual String NameDefinition { get; set; }

        /// <summary>
        /// Gets the display definition for the localization of the name
        /// </summary>
        /// <value>The definition definition.</value>
        public virtual String DisplayDefinition 
        {
            get
            {

                // The dictionary is fetched on every read, so the label follows the culture that
                // is current when it is read, not the one at construction.
                LanguageDictionary localized = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                // The key is the fixed prefix plus the name, e.g. "Phone" becomes
                // "TeamCommunicator.NewContact.Phone"; the name itself is passed as the default
                // text.
                string resultat = localized.Translate("TeamCommunicator.NewContact." + NameDefinition, "Text", NameDefinition, typeof(string)) as string;
                // A missing or blank translation falls back to the raw name, so the label is empty
                // only when the name is.
                if (string.IsNullOrEmpty(resultat))
                {
                    resultat = NameDefinition;
                }

                return resultat;
            }
        }

        /// <summary>
        /// Gets or sets the object value.
        /// </summary>
        /// <value>The object value.</value>
        public virtual Object ObjectValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [attribute read only].
        /// </summary>
        /// <value><c>true</c> if [attribute read only]; otherwise, <c>false</c>.</value>
        public virtual bool ReadOnly { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="definitionValue">The definition value.</param>
        /// <returns></returns>
        /// <remarks>Implementation of the generic interface
        /// <see cref="IEquatable{T}"/>
        /// It is used to determine the use of a property into the list collection.
        /// </remarks>
        public virtual bool Equals(DefinitionValue definitionValue)
        {
            // Only the name is compared; value and read-only flag are ignored, so two entries with
            // the same name count as equal, which is what Contains in Remove relies on.
            return NameDefinition == definitionValue.NameDefinition;
        }
    }

    /// <summary>
    /// PropertyListObject is used for the collection of object in the object.
    /// </summary>
    public class PropertyListObject : DefinitionValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyListObject"/> class.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">The object value.</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public PropertyListObject(String nameDefinition, Object objectValue, bool readOnly)
            : base(nameDefinition, objectValue, readOnly)
        {
        }

        /// <summary>
        /// Adds the specified definition value.
        /// </summary>
        /// <param name="definitionValue">The definition value.</param>
        public void Add(DefinitionValue definitionValue)
        {
            // The inner collection is created lazily on the first add.
            if (ObjectValue == null)
            {
                ObjectValue = new Collection<DefinitionValue>();
            }
            // If ObjectValue holds anything other than a Collection of DefinitionValue, the add is
            // skipped without error.
            Collection<DefinitionValue> list = ObjectValue as Collection<DefinitionValue>;
            if (list != null)
            {
                list.Add(definitionValue);
            }
        }

        /// <summary>
        /// Removes the specified definition value.
        /// </summary>
        /// <param name="definitionValue">The definition value.</param>
        public void Remove(DefinitionValue definitionValue)
        {
            if (ObjectValue == null)
            {
                return;
            }
            Collection<DefinitionValue> list = ObjectValue as Collection<DefinitionValue>;
            // Contains matches by name through Equals, while the loop below matches by reference,
            // so only the very same instance is removed.
            if (list != null && list.Contains(definitionValue))
            {
                foreach (DefinitionValue currentDefinitionValue in list)
                {
                    if (currentDefinitionValue == definitionValue)
                    {
                        list.Remove(currentDefinitionValue);
                        // Stop right after removing; enumerating a collection after it has been
                        // modified throws InvalidOperationException.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// PropertyString is used for the conversion of the data in the Edit View.
    /// </summary>
    public class PropertyString : DefinitionValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyString"/> class.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">The object value.</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public PropertyString(String nameDefinition, String objectValue, bool readOnly)
            : base(nameDefinition, objectValue, readOnly)
        {
        }
    }

    /// <summary>
    /// PropertyBool is used for the conversion of the data in the Edit View.
    /// </summary>
    public class PropertyBool : DefinitionValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBool"/> class.
        /// </summary>
        /// <param name="nameDefinition">The name definition.</param>
        /// <param name="objectValue">if set to <c>true</c> [object value].</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public PropertyBool(String nameDefinition, Boolean objectValue, bool readOnly)
            : base(nameDefinition, objectValue, readOnly)
        {
        }
    }

    /// <summary>
    /// PropertyEnum use an enum as Object Value. It is used for the conversion of the data in the Edit View.
    /// </summary>
    public class PropertyEnum : DefinitionValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEnum"/> class.
        /// </summary>
        /// <param name="DisplayDefinition">The display definition.</param>
        /// <param name="ObjectValue">The object value.</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public PropertyEnum(String DisplayDefinition, object ObjectValue, bool readOnly)
            : base(DisplayDefinition, ObjectValue, readOnly)
        {
        }
    }

    /// <summary>
    /// PropertyComboBoxListString use an SelectorListString as Object Value. It is used for the conversion of the data in the Edit View.
    /// </summary>
    public class PropertyComboBoxListString : DefinitionValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyComboBoxListString"/> class.
        /// </summary>
        /// <param name="DisplayDefinition">The display definition.</param>
        /// <param name="ObjectValue">The object value.</param>
        /// <param name="readOnly">The Attribut is readOnly or not</param>
        public PropertyComboBoxListString(String DisplayDefinition,SelectorListString ObjectValue, bool readOnly)
            : base(DisplayDefinition, ObjectValue, readOnly)
        {
        }
    }
}
