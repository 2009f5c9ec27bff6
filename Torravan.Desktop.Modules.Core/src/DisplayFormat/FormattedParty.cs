/*
 * Display format for a party, with the default format "$Party.DisplayName$" and a DisplayName that
 * falls back to a translated placeholder when empty. Because it derives from
 * FormattedPartyInformation, it can also be linked to an interaction whose attached data it
 * mirrors into UserData. The language-context subscription made here is removed in Release.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Exceptions;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	class FormattedParty : FormattedPartyInformation, IFormattedParty
	{
		public FormattedParty(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
			DefaultOptionFormat = "$Party.DisplayName$";
			OptionId = CoreOptions.Default.FormatParty;
			this.log = log.CreateChildLogger("FormattedParty");
			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
		}

		private string displayName;
		public String DisplayName
		{
			get
			{
				// Null and "" both show the translated placeholder instead of a blank.
				if (String.IsNullOrEmpty(displayName))
				{
					return LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
				}
				return displayName;
			}
			set
			{
				// Raises a notification only when the name actually changes.
				if (value != displayName)
				{
					displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}	

		public override string Key
		{
			get
			{
				return "Party";
			}
		}

		/// <summary>
		/// Re-announces DisplayName on a language change so the placeholder is translated again.
		/// </summary>
		void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("DisplayName");
		}

		public override void Release()
		{
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
			// The base Release also unlinks any related interaction.
			base.Release();
		}
	}
}
