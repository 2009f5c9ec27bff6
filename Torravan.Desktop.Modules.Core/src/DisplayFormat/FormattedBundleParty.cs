/*
 * Display-format object for a party within a bundle, with the default format
 * "$Party.DisplayName$". It exposes a DisplayName that falls back to a translated placeholder when
 * no name is set. It listens to the UI language context so bindings re-read that placeholder when
 * the language switches, and it must be released to drop that subscription.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Exceptions;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	class FormattedBundleParty : FormattedObject, IFormattedBundleParty
	{
		public FormattedBundleParty(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
			// This template refers back to this object's own DisplayName property.
			DefaultOptionFormat = "$Party.DisplayName$";
			OptionId = CoreOptions.Default.FormatParty;
			this.log = log.CreateChildLogger("FormattedBundleParty");

			// The static LanguageContext keeps this object reachable until Release removes the
			// handler.
			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
		}

		private string displayName;
		public String DisplayName
		{
			get
			{
				// Covers both null and "" so an unnamed party still shows text in the current
				// language.
				if (String.IsNullOrEmpty(displayName))
				{
					return LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
				}
				return displayName;
			}
			set
			{
				// Setting the same name again raises no change notification.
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
		/// Any language-context change may alter the fallback text, so DisplayName is re-announced
		/// whatever the property name is.
		/// </summary>
		void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("DisplayName");
		}

		public override void Release()
		{
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
			base.Release();
		}
	}
}
