/*
 * Display-format object for team communicator entries, registered under the key
 * "FormattedObjecTC", whose default format string refers to its own DisplayName property.
 */
using System.ComponentModel;

using Microsoft.Practices;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Contact;

using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.TeamCommunicator.DisplayFormat
{
    class FormattedObjecTC : FormattedObject
    {
        public FormattedObjecTC(IConfigManager configManager)
            : base(configManager)
        {

            // Both strings start empty rather than null.
            OptionId = "";

            DisplayName = "";

            DefaultOptionFormat = "$FormattedObjecTC.DisplayName$";
        }

        public override string Key
        {
            get
            {
                return "FormattedObjecTC";
            }
        }

        string displayName;
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                // Change notification is raised only when the name really changes, so assigning
                // the same value again does not trigger it.
                if (value != displayName)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }
    }
}
