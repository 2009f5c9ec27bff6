/*
 * Holds the state behind a callback scheduling view: callback types from a resolved
 * IGMECallbackTypeManager, the system time zones, and a phone number picker. Phone numbers come
 * from the interaction (a contact stored in its user data, plus the GMS_Customer_Number attached
 * data) or from a contact-load event, and these arrivals rerun LoadPhoneNumbers. That method
 * rebuilds PhoneNumbers, the display-to-raw number dictionary, the selection and the combo list
 * AvailablePhonesOrNewNumber. Initialize must run before numbers can be listed, because AddPhone
 * adds nothing while PhoneNumbers is null. Destroy unhooks the user-data listener and empties the
 * collections, and GetPhoneNumberToCallback turns the final choice into the number to dial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Collections.Specialized;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
	public class NewCallbackViewModel : INewCallbackViewModel, INotifyPropertyChanged
	{
		#region Constructors

		public NewCallbackViewModel(IUnityContainer container, ILogger log)
		{
			this.container = container;
			// The flag read here decides whether the combo list ends with a separator and the "new
			// number" entry, and whether NewNumber can be returned as the callback number.
			this.log = log.CreateChildLogger("NewCallbackViewModel");
			// Local is the default until InitializeAvailableTimeZones runs and sets it again.
			this.selectedTimeZone = TimeZoneInfo.Local;
			this.isNewNumberEnabled = GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleOnNewNumber"];
		}

		#endregion

		#region Public Attributes

		public object Context { get; set; }

		public bool Rescheduled
		{
			get
			{
		    return this.rescheduled;
			}
			set
			{
				if (value != this.rescheduled)
				{
					this.rescheduled = value;
					this.OnPropertyChanged("Rescheduled");
				}
			}
		}

		public DateTime DateTimeToScheduleCallback
		{
			get
			{
				return this.dateTimeToScheduleCallback;
			}
			set
			{
				if (value != this.dateTimeToScheduleCallback)
				{
					this.dateTimeToScheduleCallback = value;
					this.OnPropertyChanged("DateTimeToScheduleCallback");
				}
			}
		}

    #endregion

    #region Data Binding

    public IList<IGMECallbackType> CallbackTypes
		{
			get
			{
				return this.callbackTypes;
			}
			set
			{
				if (value != this.callbackTypes)
				{
					this.callbackTypes = value;
					this.OnPropertyChanged("CallbackTypes");
				}
			}
		}

		public IGMECallbackType SelectedCallbackType
		{
			get
			{
				return this.selectedCallbackType;
			}
			set
			{
				if (value != this.selectedCallbackType)
				{
					this.selectedCallbackType = value;
					this.OnPropertyChanged("SelectedCallbackType");
				}
			}
		}

		public ReadOnlyCollection<TimeZoneInfo> AvailableTimeZones
		{
			get
			{
				return this.availableTimeZones;
			}
			set
			{
				if (value != this.availableTimeZones)
				{
					this.availableTimeZones = value;
					this.OnPropertyChanged("AvailableTimeZones");
				}
			}
		}

		public TimeZoneInfo SelectedTimeZone
		{
			get
			{
				return this.selectedTimeZone;
			}
			set
			{
				if (value != this.selectedTimeZone)
				{
					this.selectedTimeZone = value;
					this.OnPropertyChanged("SelectedTimeZone");
				}
			}
		}

		public bool NoDateSelected
		{
			get
			{
		        return this.noDateSelected;
			}
			set
			{
				if (value != this.noDateSelected)
				{
					this.noDateSelected = value;
					this.OnPropertyChanged("NoDateSelected");
				}
			}
		}

		public bool NoSlotsToDisplay
		{
			get
			{
				return this.noSlotsToDisplay;
			}
			set
			{
				if (value != this.noSlotsToDisplay)
				{
					this.noSlotsToDisplay = value;
					this.OnPropertyChanged("NoSlotsToDisplay");
				}
			}
		}

		public IInteraction Interaction
		{
			get
			{
				return this.interaction;
			}
			set
			{
				if (this.interaction != value)
				{
					this.interaction = value;
					// The contact and callback number are pulled from the new interaction before
					// listeners hear of the change, so Interaction bindings see lists that are
					// already rebuilt.
					UpdateFromInteraction();
					this.OnPropertyChanged("Interaction");
				}
			}
		}

		public IIWContact Contact
		{
			get
			{
				return this.contact;
			}
			set
			{
				if (value != this.contact)
				{
					this.contact = value;
					this.OnPropertyChanged("Contact");
				}
        // The phone list is rebuilt on every assignment, even when the same contact is set again
        // and no change event is raised.
        log.Debug("[.GMECallback.Reschedule.] Contact updated calls LoadPhoneNumbers!");
				this.LoadPhoneNumbers();
			}
		}

		public string ContactId
		{
			get
			{
				return this.contactId;
			}
			set
			{
				if (value != this.contactId)
				{
					this.contactId = value;
					this.OnPropertyChanged("ContactId");
				}
			}
		}


		public ObservableCollection<string> PhoneNumbers
		{
			get
			{
				return this.phoneNumbers;
			}
			set
			{
				if (value != this.phoneNumbers)
				{
					this.phoneNumbers = value;
					this.OnPropertyChanged("PhoneNumbers");
				}
			}
		}

		public ObservableCollection<object> AvailablePhonesOrNewNumber
		{
			get
			{
				return this.availablePhonesOrNewNumber;
			}
			set
			{
				if (value != this.availablePhonesOrNewNumber)
				{
					this.availablePhonesOrNewNumber = value;
					this.OnPropertyChanged("AvailablePhonesOrNewNumber");
				}
			}
		}

    public string SelectedPhoneNumber
    {
      get
      {
        return this.selectedPhoneNumber;
      }
      set
      {
        if (value != this.selectedPhoneNumber)
        {
          this.selectedPhoneNumber = value;
          this.OnPropertyChanged("SelectedPhoneNumber");
        }
      }
    }

    public bool IsNewNumberEnabled
    {
      get
      {
        return this.isNewNumberEnabled;
      }
      set
      {
        if (value != this.isNewNumberEnabled)
        {
          this.isNewNumberEnabled = value;
          this.OnPropertyChanged("IsNewNumberEnabled");
        }
      }
    }

    public bool AddNewNumber
    {
      get
      {
        return this.addNewNumber;
      }
      set
      {
        if (value != this.addNewNumber)
        {
          this.addNewNumber = value;
          this.OnPropertyChanged("AddNewNumber");
        }
      }
    }

    public string NewNumber
    {
      get
      {
        return this.newNumber;
      }
      set
      {
        if (value != this.newNumber)
        {
          this.newNumber = value;
          this.OnPropertyChanged("NewNumber");
        }
      }
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Order matters: InitializePhoneNumbers creates PhoneNumbers, which must exist before
    /// LoadPhoneNumbers can add any number.
    /// </summary>
    public void Initialize()
		{
			this.InitializeCallbackTypes();
			this.InitializeAvailableTimeZones();
			this.InitializePhoneNumbers();
		}

		public void Destroy()
		{
			// Removing a handler that was never attached has no effect, so this is harmless when
			// UpdateFromInteraction found the contact at once and never subscribed.
			if (this.Interaction != null && this.Interaction.UserData != null)
			{
				((INotifyCollectionChanged)this.Interaction.UserData).CollectionChanged -= this.InteractionUserData_CollectionChanged;
			}
			this.CleanCallbackTypes();
			this.CleanPhoneNumbers();
		}

		public void SetContextCallbackType(IGMECallbackType contextCallbackType)
		{
		}

		public void SetContextPhoneNumbers(ObservableCollection<string> contextPhoneNumbers)
		{
		}

		public void SetContextPhoneNumber(string contextPhoneNumber)
		{
      log.Debug("[.GMECallback.Reschedule.] SetContextPhoneNumber... ");
      // A null or empty number is ignored, which keeps any number stored earlier and skips the
      // rebuild.
      if (!String.IsNullOrEmpty(contextPhoneNumber)) {
        callbackContextPhoneNumber = contextPhoneNumber;
        LoadPhoneNumbers();
      }
		}

    /// <summary>
    /// If the translation lookup yields null, the English fallback text is used; the same string is
    /// both a combo entry and the SelectedPhoneNumber value that marks the new-number choice.
    /// </summary>
    public static string ADD_NEW_NUMBER_LABEL = LanguageDictionary.Current.Translate<string>("GMECallback.RescheduleControl.AddNewNumber", "Content") ?? "New Phone Number...";

    public void UpdateFromLoadContactActionEventHandler(string phoneNumber,  string idContact, List<string> contactPhoneNumbers) {
      // Nothing is stored without a phone number, so the contact id and number list are dropped
      // too; the list is used by tryToAddContactsPhoneNumbers only while Contact is null.
      if (!String.IsNullOrEmpty(phoneNumber)) {
        this.callbackContextPhoneNumber = phoneNumber;
        this.callbackContextPhoneNumbers = contactPhoneNumbers;
        this.ContactId = idContact;
        LoadPhoneNumbers();
      }

    }

    public void UpdateFromLoadInteractionActionEventHandler(IInteraction anInteraction) {
      this.Interaction = anInteraction;
    }

    public string GetPhoneNumberToCallback()
    {
      log.Debug("[.GMECallback.Reschedule.] GetPhoneNumberToCallback...");
      // NewNumber is used only when the option allows it and the user chose it; otherwise the
      // selection is mapped back through the dictionary.
      if (this.IsNewNumberEnabled && this.AddNewNumber) {
        log.Debug("[.GMECallback.Reschedule.] GetPhoneNumberToCallback... NEW Number : " + this.NewNumber);
        return this.NewNumber;
      }
       else
       {
          // Contact numbers are shown as "Description - number", so a selection of "Mobile -
          // 12345" returns "12345"; numbers added straight from the callback context are not in
          // the dictionary and are returned as shown.
          if (this.phoneNumbersDictionary.ContainsKey(SelectedPhoneNumber)) {
          log.Debug("[.GMECallback.Reschedule.] GetPhoneNumberToCallback... Selected Number : " + this.phoneNumbersDictionary[this.SelectedPhoneNumber]);
            return this.phoneNumbersDictionary[this.SelectedPhoneNumber];
          }
          log.Debug("[.GMECallback.Reschedule.] GetPhoneNumberToCallback... Selected Number : " + this.SelectedPhoneNumber);
          return this.SelectedPhoneNumber;
       }
    }
    #endregion Public Methods
    #region Implementation of INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion Implementation of INotifyPropertyChanged

		#region Private Attributes

		private readonly IUnityContainer container;
		private readonly ILogger log;

		private bool rescheduled;
		private DateTime dateTimeToScheduleCallback;

		private IList<IGMECallbackType> callbackTypes;
		private IGMECallbackType selectedCallbackType;

		private ReadOnlyCollection<TimeZoneInfo> availableTimeZones;
		private TimeZoneInfo selectedTimeZone;

		private bool noDateSelected;
		private bool noSlotsToDisplay;

		private IInteraction interaction;
		private IIWContact contact;
    private string contactId;
    /// <summary>
    /// Maps each displayed entry in PhoneNumbers to the raw number to dial; it is cleared and
    /// refilled with PhoneNumbers on each LoadPhoneNumbers.
    /// </summary>
    private Dictionary<string,string> phoneNumbersDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Number from the callback context; LoadPhoneNumbers selects it, adding it to the list when no
    /// contact entry carries it.
    /// </summary>
    private string callbackContextPhoneNumber = "";
    private ObservableCollection<string> phoneNumbers;
    private ObservableCollection<object> availablePhonesOrNewNumber;
    private string selectedPhoneNumber;
    private bool isNewNumberEnabled;
    private bool addNewNumber;
    private string newNumber;
    /// <summary>
    /// Guards the clear-and-refill of AvailablePhonesOrNewNumber in
    /// UpdateAvailablePhonesOrNewNumber.
    /// </summary>
    private object lockAvailablePhonesOrNewNumber = new object();

		#endregion Private Attributes

		#region Private Methods

		private void InitializeCallbackTypes()
		{
			// The response holds the list and a default index; the list it returns becomes
			// CallbackTypes as is, so CleanCallbackTypes later empties that same list.
			IGMECallbackTypeResponse callbackTypesResponse = this.container.Resolve<IGMECallbackTypeManager>().GetGMECallbackTypes();
			this.CallbackTypes = new List<IGMECallbackType>();
			this.CallbackTypes = callbackTypesResponse.GMECallbackTypes;
      if (callbackTypesResponse.GMECallbackTypes != null && callbackTypesResponse.GMECallbackTypes.Count > 0) {
        // A default index inside the list picks that type, so index 2 with three types picks the
        // third; 0, a negative index or one past the end falls back to the first type.
        if (callbackTypesResponse.DefaultIndex > 0 && callbackTypesResponse.DefaultIndex < callbackTypesResponse.GMECallbackTypes.Count) {
          this.SelectedCallbackType = callbackTypesResponse.GMECallbackTypes[callbackTypesResponse.DefaultIndex];
        } else {
          this.SelectedCallbackType = callbackTypesResponse.GMECallbackTypes[0];
        }
      }
		}

		private void CleanCallbackTypes()
		{
			if (this.CallbackTypes != null)
			{
				foreach (IGMECallbackType cbType in this.CallbackTypes)
				{
					if (cbType.BusinessContextData != null)
					{
						// Business context data of each type is emptied before the list itself,
						// and the property is then set to null, which notifies the view.
						cbType.BusinessContextData.Clear();
					}
				}
				this.CallbackTypes.Clear();
			}
			this.CallbackTypes = null;
		}

    void InitializeAvailableTimeZones() {
      this.AvailableTimeZones = TimeZoneInfo.GetSystemTimeZones();
      this.SelectedTimeZone = TimeZoneInfo.Local;
    }

    void UpdateFromInteraction()
    {
      log.Debug("[.GMECallback.Reschedule.] " + interaction + " updateFromInteraction... ");
      if (Interaction != null) {
        // When the contact is already in the user data it is taken at once; otherwise a listener
        // waits for a later "Contact.Object" entry, but only if user data exists to listen to.
        if (!this.SearchContactInInteractionUserData()) {

          if (Interaction.UserData == null) {
            log.Debug("[.GMECallback.Reschedule.] " + interaction + " updateFromInteraction... Interaction.IsCallFromGMECallback()... Interaction.UserData == NULL !!");
          } else if (!Interaction.UserData.ContainsKey("Contact.Object")) {
            log.Debug("[.GMECallback.Reschedule.] " + interaction + " updateFromInteraction... Interaction.IsCallFromGMECallback()... !Interaction.UserData.ContainsKey(InteractionUserData.ContactObject) !!");
            ((INotifyCollectionChanged)Interaction.UserData).CollectionChanged += this.InteractionUserData_CollectionChanged;
          }

        }
        // The callback number attached to the interaction becomes the context number;
        // SetContextPhoneNumber ignores it when it is missing or not a string.
        var cbPhoneNumberFromAttachedData = Interaction.GetAttachedData("GMS_Customer_Number") as string;
        log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... get GME Callback phone number in attached data returns " + cbPhoneNumberFromAttachedData);
        this.SetContextPhoneNumber( cbPhoneNumberFromAttachedData );

      }
    }

    /// <summary>
    /// Pull the contact stored into the userdata (instantiated contact)
    /// </summary>
    public bool SearchContactInInteractionUserData()
    {
      if (Interaction != null && this.Interaction.UserData != null && this.Interaction.UserData.ContainsKey("Contact.Object")) {
        log.Debug("[.GMECallback.Reschedule.] " + interaction + " SearchContactInInteractionUserData... Interaction.UserData != null) && (Interaction.UserData.ContainsKey(InteractionUserData.ContactObject)");
        // Only a value that really is an IIWContact is accepted; setting Contact then reloads the
        // phone numbers.
        if (this.Interaction.UserData["Contact.Object"] is IIWContact contact)
        {
          Contact = contact;
          return true;
        }
      }
      return false;
    }

    private void InteractionUserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      log.Debug("[.GMECallback.Reschedule.] " + interaction + " InteractionUserData_CollectionChanged... ");
      // Only added or replaced entries can bring a contact; each new item is cast to
      // KeyValuePair<string, object>, so the user data is taken to hold entries of that type.
      if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
      {
        foreach (var item in e.NewItems)
        {
          var keyValuePair = (KeyValuePair<string, object>)item;
          if ("Contact.Object".Equals(keyValuePair.Key))
          {
            log.Debug("[.GMECallback.Reschedule.] " + interaction + " InteractionUserData_CollectionChanged... callsSearchContactInInteractionUserData ! ");
            this.SearchContactInInteractionUserDataUpdated();
            // One match is enough, since the search reads the contact from the user data itself
            // rather than from the event item.
            break;
          }
        }
      }
    }

    delegate void SearchContactInInteractionUserDataUpdatedDelegate();
    private void SearchContactInInteractionUserDataUpdated()
    {
      // With no WPF application there is no dispatcher to run on, so the update is dropped.
      if (Application.Current == null)
      {
        return;
      }
      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        // Events from a worker thread are posted back to the UI thread at Send priority, because
        // the search sets Contact and so rebuilds collections bound to the view.
        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SearchContactInInteractionUserDataUpdatedDelegate(SearchContactInInteractionUserDataUpdated));
        return;
      }
      this.SearchContactInInteractionUserData();
    }


    private void InitializePhoneNumbers()
    {
      if (this.PhoneNumbers == null)
      {
        PhoneNumbers = new ObservableCollection<string>();
      }
      // The numbers are reloaded only when the last LoadPhoneNumbers found no "PhoneNumber" entry
      // on the contact.
      if (!contactPhoneNumbersFound)
      {
        this.LoadPhoneNumbers();
      }
    }

    private void CleanPhoneNumbers()
    {
      if (this.PhoneNumbers != null)
      {
        this.PhoneNumbers.Clear();
      }
      if (this.AvailablePhonesOrNewNumber != null) {
        this.AvailablePhonesOrNewNumber.Clear();
      }
      if (this.phoneNumbersDictionary != null) {
        this.phoneNumbersDictionary.Clear();
      }
    }

    bool contactPhoneNumbersFound = false;
    List<string> callbackContextPhoneNumbers;
		/// <summary>
		/// Load phone numbers from the contact and the callback context
		/// </summary>
		private void LoadPhoneNumbers()
    {
      log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... ");
      // The dictionary and PhoneNumbers are cleared together, so each key added below goes into
      // both; this keeps AddPhone's duplicate check in step with the dictionary keys.
      if (this.phoneNumbersDictionary != null) {
        this.phoneNumbersDictionary.Clear();
      }
      if (this.PhoneNumbers != null) {
        this.PhoneNumbers.Clear();
      }
      this.contactPhoneNumbersFound = false;
      this.tryToAddContactsPhoneNumbers();
      // The selection rule runs in order: a context number already on the contact, then the
      // context number added on its own, then the first contact number, and last the new-number
      // entry.
      if (this.phoneNumbersDictionary.ContainsValue(callbackContextPhoneNumber)) {
        log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... current CbPhoneNumber already added... just Select it");
        // The loop does not stop at the first match, so when two entries share the context number
        // the last one enumerated is selected.
        foreach (KeyValuePair<string, string> keyAndValue in phoneNumbersDictionary) {
          if (keyAndValue.Value == callbackContextPhoneNumber)
            this.SelectedPhoneNumber = keyAndValue.Key;
        }
      } else if (!String.IsNullOrEmpty(callbackContextPhoneNumber)) {
        log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... CbPhoneNumber is not null nor empty so Add and Select it");
        this.SelectedPhoneNumber = callbackContextPhoneNumber;
        // This number goes into PhoneNumbers but not into the dictionary, so
        // GetPhoneNumberToCallback returns it unchanged.
        AddPhone(SelectedPhoneNumber);
        }


      else if (this.phoneNumbersDictionary.Count >= 1) {
        log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... CbPhoneNumber is null or empty so select first number in the list");
        foreach (KeyValuePair<string, string> keyAndValue in phoneNumbersDictionary) {
          this.SelectedPhoneNumber = keyAndValue.Key;
          break;
        }
      } else {
        log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... phoneNumbersDictionary... no number... try to select AddNewNumber in CB !!");
        // With no number at all, the new-number mode is switched on and its label is selected so
        // the user can type one.
        this.AddNewNumber = true;
        this.SelectedPhoneNumber = ADD_NEW_NUMBER_LABEL;
      }

      // The combo list is rebuilt only after the selection is set, and both notifications are
      // raised even when the properties kept the same values.
      this.UpdateAvailablePhonesOrNewNumber();
      this.OnPropertyChanged("AvailablePhonesOrNewNumber");

      this.OnPropertyChanged("SelectedPhoneNumber");


    }

    private void tryToAddContactsPhoneNumbers() {
      log.Debug("[.GMECallback.Reschedule.]  tryToAddContactsPhoneNumbers... ");

      // Numbers come from the contact when there is one; the event's number list is used only
      // without a contact.
      if (this.Contact != null) {
        log.Debug("[.GMECallback.Reschedule.]  tryToAddContactsPhoneNumbers...Contact != null...");
        if (this.Contact.ListDataContact != null) {
          log.Debug("[.GMECallback.Reschedule.]  tryToAddContactsPhoneNumbers...Contact != null... Contact.ListDataContact != null...");
          string keyWithNumber;
          foreach (IDataContact dataContact in this.Contact.ListDataContact) {
            // Any "PhoneNumber" data entry sets the flag, even one that adds no numbers.
            if (dataContact.Name.CompareTo("PhoneNumber") == 0) {
              contactPhoneNumbersFound = true;
              log.Debug("[.GMECallback.Reschedule.]  tryToAddContactsPhoneNumbers... contactPhoneNumbersFound = true");

              if (dataContact.attributeInfo != null) {
                foreach (IContactAttributeInfo attributeInfo in dataContact.attributeInfo) {
                  if (attributeInfo.Value != null) {
                    keyWithNumber = attributeInfo.Value.ToString();
                    if (!String.IsNullOrEmpty(attributeInfo.Description)) {
                      // The description is put in front of the number, so "Home" and "12345" are
                      // shown as "Home - 12345".
                      keyWithNumber = attributeInfo.Description + " - " + keyWithNumber;
                    }

                    // AddPhone refuses duplicates, so the same display text appearing twice never
                    // reaches Dictionary.Add a second time.
                    if (AddPhone((keyWithNumber))) {
                      log.Debug("[.GMECallback.Reschedule.] tryToAddContactsPhoneNumbers... addPhone " + keyWithNumber);
                      this.phoneNumbersDictionary.Add(keyWithNumber, attributeInfo.Value.ToString());
                    }
                  }
                  }
              }
                
            }
          }
        }
      } else if (callbackContextPhoneNumbers != null && callbackContextPhoneNumbers.Count > 1) {
        foreach (String phoneNumner in callbackContextPhoneNumbers) {
          if (AddPhone(phoneNumner)) {
            log.Debug("[.GMECallback.Reschedule.] tryToAddContactsPhoneNumbers... addPhone " + phoneNumner);
            this.phoneNumbersDictionary.Add(phoneNumner, phoneNumner);
          }
        }
       
      } else {
        log.Debug("[.GMECallback.Reschedule.]  tryToAddContactsPhoneNumbers...Contact == null...");
      }
    }

    private bool AddPhone(string phoneNumber)
    {
      if (phoneNumber == null)
      {
        return false;
      }
      // A number that is already listed, or a list that does not exist yet, gives false, and
      // callers then leave the dictionary alone.
      if (this.PhoneNumbers != null && !this.PhoneNumbers.Contains(phoneNumber))
      {
        this.PhoneNumbers.Add(phoneNumber);
        log.Debug("[.GMECallback.Reschedule.]  addPhone... " + phoneNumber);
        return true;
      }
      return false;
    }

    private void UpdateAvailablePhonesOrNewNumber()
    {
      log.Debug("[.GMECallback.Reschedule.] UpdateAvailablePhonesOrNewNumber... ");
      if (this.PhoneNumbers == null )
      {
       log.Debug("[.GMECallback.Reschedule.] UpdateAvailablePhonesOrNewNumber... PhoneNumbers == null... Return !!");
        return;
      }
      // The existing collection is cleared and refilled instead of replaced, so a view bound to it
      // sees the changes in the same instance.
      lock (this.lockAvailablePhonesOrNewNumber)
      {
        if (this.AvailablePhonesOrNewNumber == null)
        {
          AvailablePhonesOrNewNumber = new ObservableCollection<object>();
        }
        else
        {
          this.AvailablePhonesOrNewNumber.Clear();
        }
        foreach (string phoneNumber in this.PhoneNumbers)
        {
          log.Debug("[.GMECallback.Reschedule.] UpdateAvailablePhonesOrNewNumber... AvailablePhonesOrNewNumber.Add " + phoneNumber);
          AvailablePhonesOrNewNumber.Add(phoneNumber);
        }
        if (this.IsNewNumberEnabled)
        {
          // The separator is a disabled ComboBoxItem one pixel tall with a gray background, so it
          // draws a line that cannot be selected between the numbers and the new-number entry.
          var separator = new ComboBoxItem() {
            IsEnabled = false,
            Height = 1,
            Margin = new Thickness(0, 2, 0, 2),
            Background = System.Windows.Media.Brushes.LightGray
          };
          log.Debug("[.GMECallback.Reschedule.] UpdateAvailablePhonesOrNewNumber... AvailablePhonesOrNewNumber.Add Separator AND NEW NUMBER");
          AvailablePhonesOrNewNumber.Add(separator);
          AvailablePhonesOrNewNumber.Add(ADD_NEW_NUMBER_LABEL);
        }
      }
    }


    #endregion Private Methods
  }
}
