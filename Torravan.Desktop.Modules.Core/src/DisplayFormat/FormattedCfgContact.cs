/*
 * Formats a contact for display from first and last name, phone number and email address, and
 * stores extra attributes in the base UserData. FullName applies a localized format only when both
 * names are present. SetCustomContactAttribute writes each attribute under a key prefixed with
 * CustomContactAttribute, so all such entries share one prefix in UserData.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgContact : FormattedObject, IFormattedCfgContact
    {
        /// <summary>
        /// Prefix for the UserData keys written by SetCustomContactAttribute.
        /// </summary>
        public const string CustomContactAttribute = "CustomContactAttribute";
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="log">Reference to ILogger implementation</param>
        public FormattedCfgContact(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatContactDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatContact;
            this.log = log.CreateChildLogger("FormattedCfgContact");
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get {return "Contact"; } }


        /// <summary>
        /// Contact first name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Contact last name
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Contact full name
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(FirstName))
                {
                    return "";
                }
                else if (string.IsNullOrEmpty(LastName))
                {
                    return FirstName;
                }
                else if (string.IsNullOrEmpty(FirstName))
                {
                    return LastName;
                }
                // The third argument is the fallback when the dictionary has no entry. With that
                // default, FirstName "X" and LastName "Y" give "X Y".
                var temp = LanguageDictionary.Current.Translate("Display.Contact.Name.Format.FullName", "String", "{0} {1}", typeof(string)) as string;
                // If the translation is not a string, an empty name is returned instead of
                // formatting.
                if (temp != null)
                {
                    return string.Format(temp, FirstName, LastName);
                }
                else
                {
                    return "";
                }
            }
        }

        public string PhoneNumber { get; set; }

        public string EmailAddress { get; set; }

        public void SetCustomContactAttribute(string key, string value)
        {
            // An empty or null key is ignored and nothing is written.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            else
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Null becomes empty, so the stored value is never null.
                    value = string.Empty;
                }
                // Example: key "Tier" is stored as "CustomContactAttribute.Tier", replacing any
                // earlier value under that key.
                UserData[string.Format("{0}.{1}", CustomContactAttribute, key)] = value;
            }
        }
    }
}
