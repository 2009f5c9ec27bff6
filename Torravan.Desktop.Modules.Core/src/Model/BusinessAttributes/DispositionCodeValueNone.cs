/*
 * Provides a disposition code value whose DisplayName is translated from DictionaryKey and
 * DictionaryTarget. Unlike the other "None" values, it subscribes in Initialize rather than in the
 * constructor, so it does not refresh until Initialize is called. Its handler on
 * LanguageContext.Instance is an ordinary strong subscription. Release removes both handlers, so
 * each Initialize should be paired with exactly one Release. Calling Initialize twice adds each
 * handler twice.
 */
#region

using System.ComponentModel;

using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class DispositionCodeValueNone : DispositionCodeValue, IDispositionCodeValueNone
	{
		#region Members

		private string dictionaryTargetValue;
		private string dictionaryKeyValue;

		#endregion

		#region Constructors and Destructor

		public DispositionCodeValueNone()
		{
		}

		public override void Initialize()
		{
			PropertyChanged += BusinessAttributeValueNone_PropertyChanged;
			// A direct event subscription: the language context keeps this object reachable until
			// Release removes the handler.
			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
		}


		public override void Release()
		{
			PropertyChanged -= BusinessAttributeValueNone_PropertyChanged;
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
		}

		#endregion

		#region Private methods

		private void RefreshDisplayName()
		{
			// Needs both keys non-empty. Otherwise DisplayName is left as it is.
			if (!string.IsNullOrEmpty( DictionaryKey ) && !string.IsNullOrEmpty( DictionaryTarget ))
			{
				// The "DisplayName" change this raises is ignored by the filter below.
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

		#region IDispositionCodeValueNone Members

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
