/*
 * Provides a contact attribute value whose DisplayName is translated from DictionaryKey and
 * DictionaryTarget. It refreshes when either key changes, and on any change in
 * LanguageContext.Instance. It is wired the same way as the business attribute "None" value, but
 * keeps the sortable and searchable flags of its base.
 */
#region

using System.ComponentModel;

using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class ContactAttributeValueNone : ContactAttributeValue, IContactAttributeValueNone
	{
		#region Members

		private string dictionaryTargetValue;
		private string dictionaryKeyValue;

		#endregion

		#region Constructors and Destructor

		public ContactAttributeValueNone()
		{
			// This self-subscription makes the DictionaryKey and DictionaryTarget setters trigger
			// RefreshDisplayName.
			PropertyChanged += BusinessAttributeValueNone_PropertyChanged;

			// The weak subscription does not keep this object alive. The empty property name means
			// every language-context property change triggers a refresh.
			PropertyChangedEventManager.AddHandler( LanguageContext.Instance, Instance_PropertyChanged, string.Empty );
		}

		~ContactAttributeValueNone()
		{
			PropertyChanged -= BusinessAttributeValueNone_PropertyChanged;
		}

		#endregion

		#region Private methods

		private void RefreshDisplayName()
		{
			// Both keys must be non-empty. Otherwise the current DisplayName is left untouched.
			if (!string.IsNullOrEmpty( DictionaryKey ) && !string.IsNullOrEmpty( DictionaryTarget ))
			{
				// The resulting "DisplayName" notification is filtered out below, so there is no
				// recursion.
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

		#region IContactAttributeValueNone Members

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
