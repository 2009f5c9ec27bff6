/*
 * Represents an agent in a chat for display, with nickname, first and last name, user name and
 * employee id. FullName joins the first and last names through the localized agent name format
 * only when both are present. Otherwise it returns whichever name exists, or an empty string. The
 * constructor subscribes to language changes so FullName listeners are notified after a switch,
 * and Release removes that subscription.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedChatAgentParty : FormattedPartyInformation, IFormattedChatAgentParty
    {
        public FormattedChatAgentParty(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatChatAgentDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatChatAgent;
            this.log = log.CreateChildLogger("FormattedChatAgentParty");
            // The event keeps a reference to this instance until Release unsubscribes the handler.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }
        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "ChatAgent"; } }

        /// <summary>
        /// Agent's nickname
        /// </summary>
        public string Nickname { get; set; }
        
        /// <summary>
        /// Agent first name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Agent last name
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Agent username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Agent Employee Id
        /// </summary>
        public string EmployeeId { get; set; }

        public string FullName
        {
            get
            {
                // Example: an empty FirstName with LastName "Y" gives "Y", and both empty gives an
                // empty string, never null.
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
                // Uses the same translation key as the agent formatter, so both render a full name
                // the same way.
                return LanguageDictionary.Current.TranslateFormat("Display.Agent.Name.Format.FullName", "String", FirstName, LastName);
            }
        }

        public override void Release()
        {
            // Unsubscribes before the base release so that a released instance gets no further
            // language notifications.
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            base.Release();
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only signals the change; the new text is produced the next time FullName is read.
            OnPropertyChanged("FullName");
        }
    }
}
