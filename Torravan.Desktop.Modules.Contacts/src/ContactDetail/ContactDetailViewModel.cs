/*
 * View model for the contact detail panel. It supplies a translated header and an optional
 * translated error message. Load and Unload must be called as a pair. Load subscribes to the
 * global LanguageContext, and Unload unsubscribes; while subscribed, culture or dictionary changes
 * re-raise Header and ErrorMessage so bindings re-read them in the new language. The error text is
 * stored as a translation key, target and arguments rather than as a finished string, so it can be
 * retranslated.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	/// <summary>
	/// Viewmodel of ContactDetail view.
	/// </summary>
	public class ContactDetailViewModel : IContactDetailViewModel, INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
        private bool showErrorMessage;
		private string uid, target;
		private object[] parameters;

		/// <summary>
		/// Constructor of ContactDetailViewModel.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="log"></param>
        public ContactDetailViewModel(IUnityContainer container, ILogger log)
		{
			this.log = log.CreateChildLogger("ContactDetailViewModel");
			this.log.Debug("ContactDetailViewModel()");

			this.container = container;

		}
		/// <summary>
		/// Called to initialize the viewModel
		/// </summary>
		public void Load()
		{
			// The LanguageContext singleton holds a reference to this handler until Unload removes
			// it.
			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
		}
		/// <summary>
		/// Called when the viewmodel should unload
		/// </summary>
		public void Unload()
		{
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
		}
		/// <summary>
		/// Translated header of the panel.
		/// </summary>
		public string Header
		{
			get
			{
				// Translated on every read, returning "Detail" when the key has no entry for the
				// current culture.
				var vli = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
				return vli.Translate("Contacts.ContactHistoryView.HeaderContactDetail", "Text", "Detail", typeof(string)) as string;
			}
		}
        public bool ShowErrorMessage
        {
            get
            {
                return showErrorMessage;
            }
            set
            {
                // Raises the change notification only when the value actually changes, so repeated
                // sets do not refresh bindings.
                if (value != showErrorMessage)
                {
                    showErrorMessage = value;
                    OnPropertyChanged("ShowErrorMessage");
                }
            }
        }
        /// <summary>
        /// Permet de changer le message a afficher si showErrorMessage est activé
        /// </summary>
		public void SetErrorMessage(string uid, string target, object[] parameters)
		{
			// Only the key, target and arguments are stored; the text itself is produced in the
			// ErrorMessage getter.
			this.uid = uid;
			this.target = target;
			this.parameters = parameters; 

			OnPropertyChanged("ErrorMessage");
		}

		public string ErrorMessage
		{
			get
			{
				// Returns an empty string until both uid and target are non-empty, for example
				// before SetErrorMessage is first called.
				if (!string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(target))
					return LanguageDictionary.Current.TranslateFormat(uid, target,  parameters );

				return "";			
			}
		}

		#region events
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region eventhandlers
		void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only culture or dictionary switches affect translated text, so other LanguageContext
			// property changes are ignored.
			if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
			{
                OnPropertyChanged("Header");
                OnPropertyChanged("ErrorMessage");
			}
		}
		#endregion
	}
}
