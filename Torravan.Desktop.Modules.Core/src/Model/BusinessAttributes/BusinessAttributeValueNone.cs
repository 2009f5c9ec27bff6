/*
 * Provides a business attribute value whose DisplayName is a localized string, looked up from
 * DictionaryKey and DictionaryTarget. The lookup reruns when either key changes, through the
 * instance's own PropertyChanged. It also reruns whenever LanguageContext.Instance reports any
 * property change. A DisplayName set directly is overwritten at the next refresh, once both keys
 * are set.
 */
#region

using System.ComponentModel;

using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class BusinessAttributeValueNone : BusinessAttributeValue, IBusinessAttributeValueNone
	{
		#region Members

		private string dictionaryTargetValue;
		private string dictionaryKeyValue;

		#endregion

		#region Constructors and Destructor

		public BusinessAttributeValueNone()
		{
			// This self-subscription is what makes the DictionaryKey and DictionaryTarget setters
			// trigger a refresh.
			PropertyChanged += BusinessAttributeValueNone_PropertyChanged;

			// Uses the WPF weak event manager, so the language context does not keep this object
			// alive. The empty property name listens to every property change.
			PropertyChangedEventManager.AddHandler( LanguageContext.Instance, Instance_PropertyChanged, string.Empty );
		}

		~BusinessAttributeValueNone()
		{
			PropertyChanged -= BusinessAttributeValueNone_PropertyChanged;
		}

		#endregion

		#region Private methods

		private void RefreshDisplayName()
		{
			// If either key is null or empty, DisplayName keeps its current value.
			if (!string.IsNullOrEmpty( DictionaryKey ) && !string.IsNullOrEmpty( DictionaryTarget ))
			{
				// Setting DisplayName raises "DisplayName", which the handler below ignores, so no
				// refresh loop occurs.
				DisplayName = LanguageDictionary.Current.Translate<string>( DictionaryKey, DictionaryTarget );
			}
		}

		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RefreshDisplayName();
		}

		private void BusinessAttributeValueNone_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ("DictionaryKey".Equals( e.PropertyName ) || "DictionaryTarget".Equals( e.PropertyName ))
			{
				RefreshDisplayName();
			}
		}

		#endregion

		#region IBusinessAttributeValueNone Members

		public string DictionaryKey
		{
			get { return dictionaryKeyValue; }
			set
			{
				if (value != dictionaryKeyValue)
				{
					dictionaryKeyValue = value;
					OnPropertyChanged( "DictionaryKey" );
				}
			}
		}

		public string DictionaryTarget
		{
			get { return dictionaryTargetValue; }
			set
			{
				if (value != dictionaryTargetValue)
				{
					dictionaryTargetValue = value;
					OnPropertyChanged( "DictionaryTarget" );
				}
			}
		}

		#endregion
	}
}
