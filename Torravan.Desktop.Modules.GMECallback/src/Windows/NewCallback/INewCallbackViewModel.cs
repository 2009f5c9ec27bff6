using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
    /// <summary>
    /// Context is untyped, so implementations must check its runtime type before use.
    /// </summary>
    public interface INewCallbackViewModel
    {
        object          Context { get; set; }

        bool            Rescheduled { get; set; }
        /// <summary>
        /// A DateTime carries no time zone, only its Kind, so this value has to be read together
        /// with SelectedTimeZone.
        /// </summary>
        DateTime        DateTimeToScheduleCallback { get; set; }

        IList<IGMECallbackType> CallbackTypes { get; set; }
        IGMECallbackType        SelectedCallbackType { get; set; }

        /// <summary>
        /// ReadOnlyCollection&lt;TimeZoneInfo&gt; is the type TimeZoneInfo.GetSystemTimeZones
        /// returns.
        /// </summary>
        ReadOnlyCollection<TimeZoneInfo>    AvailableTimeZones { get; set; }
        TimeZoneInfo                        SelectedTimeZone { get; set; }

        bool            NoDateSelected { get; set; }
        bool            NoSlotsToDisplay { get; set; }

        IInteraction    Interaction { get; set; }
        IIWContact      Contact { get; set; }
        string          ContactId { get; set; }
        // Contains the numbers that come from the Context and the numbers found in the contact.
        // if it characterizes a number it's a good phone #.
        ObservableCollection<string> PhoneNumbers { get; set; }
        // Contains numbers of PhoneNumbers, so the combo can be bound on it.  Then when the "Add number"
        // button is clicked a new item, new number, NewNumberEntry is added.
        ObservableCollection<object> AvailablePhonesOrNewNumber { get; set; }
        // Bound to the combo-box. 
        string          SelectedPhoneNumber { get; set; }
        // True if the combo entry is NewNumberEntry.
        bool            IsNewNumberEnabled { get; set; }
        // True when the "Add number" button is clicked.
        bool            AddNewNumber { get; set; }
        // Contains the phone number the agent has entered in the new Number text box.
        String          NewNumber { get; set; }

        void Initialize();
        void Destroy();
		void SetContextCallbackType(IGMECallbackType contectCallbackType);
		void SetContextPhoneNumbers(ObservableCollection<string> contextPhoneNumbers);
		void SetContextPhoneNumber(string contextPhoneNumber);
        /// <summary>
        /// The contact's phone numbers arrive as a List&lt;string&gt;, separately from the single
        /// phone number passed alongside them.
        /// </summary>
        void UpdateFromLoadContactActionEventHandler(string phoneNumber, 
                                                    string contactId, 
                                                    List<string> contactPhoneNumbers);
        void UpdateFromLoadInteractionActionEventHandler(IInteraction interaction);

        string GetPhoneNumberToCallback();

    }
}
