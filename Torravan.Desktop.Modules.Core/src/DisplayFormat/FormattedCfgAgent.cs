/*
 * Formats an agent party for display from first name, last name, user name and employee id.
 * FormattedString takes the first non-empty of three values: the base result, then FullName, then
 * UserName. FullName joins the two names through a localized format only when both are present.
 * The constructor subscribes to language changes so that a language switch raises a change for
 * FullName, and Release removes that subscription.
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
    class FormattedCfgAgent : FormattedPartyInformation, IFormattedCfgAgent
    {
        public FormattedCfgAgent(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatAgentDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatAgent;
            this.log = log.CreateChildLogger("FormattedCfgAgent");
            // The event holds a reference to this instance until Release unsubscribes the handler.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }
        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "Agent"; } }

        /// <summary>
        /// Agent first name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Agent last name
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Agent user name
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
                // Examples: FirstName "X" with an empty LastName gives "X". Both names empty gives
                // an empty string, never null. Only when both are set is the translated format
                // used.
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
                return LanguageDictionary.Current.TranslateFormat("Display.Agent.Name.Format.FullName", "String", FirstName, LastName);
            }
        }

        /// <summary>
        /// Formatted string
        /// </summary>
        public override string FormattedString
        {
            get
            {
                string retVal = base.FormattedString;
                if (string.IsNullOrEmpty(retVal))
                {
                    if (!string.IsNullOrEmpty(FullName))
                    {
                        return FullName;
                    }
                    return UserName;
                }
                return retVal;
            }
        }

        public override void Release()
        {
            // Unsubscribes before the base release so that no language change reaches a released
            // instance.
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            base.Release();
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only raises the notification; FullName is recomputed with the new language's format
            // the next time it is read.
            OnPropertyChanged("FullName");
        }
    }
}
