/*
 * Builds a menu item that shows a monitored interaction's media, a customer display name and a
 * running duration, and raises PropertyChanged so bindings follow those three values. The main
 * constructor takes the name from the interaction's user data, then from a static cache keyed by
 * contact id, then from the "GetContactUCS" command chain, and finally from a localized
 * "unidentified" text. A System.Threading.Timer adds one second to Duration each second. The
 * Unloaded and Loaded handlers dispose and recreate that timer, using _stoppedAt to add back the
 * time that passed while the item was not loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Timer = System.Threading.Timer;

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions.TeamCommunicator
{
    public partial class MonitorCurrentInteractionMenuItem : MenuItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Static cache shared by every instance, mapping a contact id to the name resolved for it,
        /// so each id is looked up through the command at most once per process.
        /// </summary>
        private static Dictionary<string, string> contactNames = new Dictionary<string, string>();

        /// <summary>
        /// Attribute names passed to the contact command as "ContactAttributes"; the loop in the
        /// constructor reads the same four names from the returned contact.
        /// </summary>
        private static readonly IList<string> CONTACT_ATTRIBUTES = new List<string> {
			"LastName",
			"FirstName",
			"PhoneNumber",
            "EmailAddress"
		};

        #region private members

        /// <summary>
        /// Null while the item is unloaded; the Loaded handler uses null to know the timer must be
        /// rebuilt.
        /// </summary>
        private Timer _durationTimer;
        /// <summary>
        /// Time of the last unload, later used to add the missed seconds to Duration.
        /// </summary>
        private DateTime _stoppedAt;
        private string _media;
        private string _contactName;
        private TimeSpan _duration;

        #endregion

        /// <summary>
        /// Lightweight variant: it shows the unidentified text, hides the duration panel and starts
        /// no timer or Loaded/Unloaded handling.
        /// </summary>
        public MonitorCurrentInteractionMenuItem(string media)
        {
            InitializeComponent();

            Media = media;
            ContactName = LanguageDictionary.Current.Translate<string>("TeamLead.Customer.Unidentified", "Text");
            StackPanelDuration.Visibility = Visibility.Collapsed;
        }

        #region ctor

        /// <summary>
        /// When UserData is null, no name lookup or fallback runs, so ContactName stays null; the
        /// duration and media are set either way.
        /// </summary>
        public MonitorCurrentInteractionMenuItem(IMonitoredInteraction monitoredInteraction, IUnityContainer container)
        {
            InitializeComponent();

            KeyValueCollection kvc = monitoredInteraction.UserData;
            if(kvc != null)
            {
                string firstName = "";
                string lastName = "";
                if(kvc.ContainsKey("FirstName"))
                {
                    firstName = kvc["FirstName"] as string;
                }
                if(kvc.ContainsKey("LastName"))
                {
                    lastName = kvc["LastName"] as string;
                }
                // First and last name are joined with a space; a lone first or last name is used
                // as is.
                if(!string.IsNullOrEmpty(firstName))
                {
                    if(!string.IsNullOrEmpty(lastName))
                    {
                        ContactName = firstName + " " + lastName;
                    }
                    else
                    {
                        ContactName = firstName;
                    }
                }
                else if(!string.IsNullOrEmpty(lastName))
                {
                    ContactName = lastName;
                }

                // Reached only when user data gave no name, so firstName and lastName are null or
                // empty when reused below.
                if(string.IsNullOrEmpty(ContactName))
                {
                    string contactId = monitoredInteraction.ContactId;
                    // The id from UserData is used only when the interaction's ContactId is null;
                    // an empty string from the interaction is kept and skips the lookup.
                    if(contactId == null && kvc.ContainsKey("ContactId"))
                    {
                        contactId = kvc["ContactId"] as string;
                    }
                    if(!string.IsNullOrEmpty(contactId))
                    {
                        if(contactNames.ContainsKey(contactId))
                        {
                            ContactName = contactNames[contactId];
                        }
                        else
                        {
                            // The dictionary is both input and output: the command reads
                            // CommandParameter and ContactAttributes and is expected to add an
                            // "IWContact" entry.
                            IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("GetContactUCS");
                            if(command != null)
                            {
                                var dic = new Dictionary<string, object>();
                                dic.Add("CommandParameter", contactId);
                                dic.Add("ContactAttributes", CONTACT_ATTRIBUTES);
                                command.Execute(dic);
                                if(dic.ContainsKey("IWContact"))
                                {
                                    var contact = dic["IWContact"] as IIWContact;
                                    string phone = "";
                                    string email = "";
                                    if(contact != null)
                                    {
                                        var listDataContact = contact.ListDataContact;
                                        if(listDataContact != null)
                                        {
                                            // If an attribute name repeats, the last item's
                                            // PrimaryValue wins.
                                            foreach(var item in listDataContact)
                                            {
                                                if(item.Name == "FirstName")
                                                {
                                                    firstName = item.PrimaryValue;
                                                }
                                                else if(item.Name == "LastName")
                                                {
                                                    lastName = item.PrimaryValue;
                                                }
                                                else if(item.Name == "PhoneNumber")
                                                {
                                                    phone = item.PrimaryValue;
                                                }
                                                else if(item.Name == "EmailAddress")
                                                {
                                                    email = item.PrimaryValue;
                                                }
                                            }
                                        }

                                        // Priority is full name, first name, last name, phone,
                                        // then email; for example, no names and phone "555" gives
                                        // "555".
                                        if(!string.IsNullOrEmpty(firstName))
                                        {
                                            if(!string.IsNullOrEmpty(lastName))
                                            {
                                                ContactName = firstName + " " + lastName;
                                            }
                                            else
                                            {
                                                ContactName = firstName;
                                            }
                                        }
                                        else if(!string.IsNullOrEmpty(lastName))
                                        {
                                            ContactName = lastName;
                                        }
                                        else if(!string.IsNullOrEmpty(phone))
                                        {
                                            ContactName = phone;
                                        }
                                        else if(!string.IsNullOrEmpty(email))
                                        {
                                            ContactName = email;
                                        }
                                    }
                                    // Stored even when no name was found, so later items with this
                                    // id read the empty value from the cache and fall to the
                                    // unidentified text below.
                                    contactNames[contactId] = _contactName;
                                }
                            }
                        }
                    }
                }

                // Covers every path inside the user-data block that ended without a name.
                if(string.IsNullOrEmpty(ContactName))
                {
                    ContactName = LanguageDictionary.Current.Translate<string>("TeamLead.Customer.Unidentified", "Text");
                }
            }
            StackPanelDuration.Visibility = Visibility.Visible;
            // Example: InitialDuration 30 s and ReceivedDate 45 s ago gives a starting Duration of
            // 75 s.
            Duration = monitoredInteraction.InitialDuration + (DateTime.Now - monitoredInteraction.ReceivedDate);
            Media = monitoredInteraction.MediaType;

            _durationTimer = new Timer(dispatcherTimer_Tick);
            // Due time zero makes the first tick fire at once, so the first second is added right
            // after construction.
            _durationTimer.Change(new TimeSpan(0), new TimeSpan(0, 0, 1));
            // The Loaded handler finds this timer non-null on the first load and does nothing; it
            // only acts after an unload.
            Loaded += MonitorCurrentInteractionMenuItem_Loaded;
            Unloaded += MonitorCurrentInteractionMenuItem_Unloaded;
        }

        #endregion

        /// <summary>
        /// Called by the timer on a thread-pool thread; each call adds exactly one second,
        /// regardless of how late the tick arrives.
        /// </summary>
        public void dispatcherTimer_Tick(object stateObject)
        {
            Duration = Duration.Add(new TimeSpan(0, 0, 1));
        }

        /// <summary>
        /// Guarded by the null check so a second Unloaded without a Loaded keeps the first stop
        /// time.
        /// </summary>
        private void MonitorCurrentInteractionMenuItem_Unloaded(object sender, RoutedEventArgs e)
        {
            if(_durationTimer != null)
            {
                _durationTimer.Dispose();
                _durationTimer = null;
                _stoppedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs only after an unload has cleared the timer.
        /// </summary>
        private void MonitorCurrentInteractionMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            if(_durationTimer == null)
            {
                // Example: Duration 75 s and an unload 20 s ago gives 95 s; the new timer then
                // waits one second before its first tick.
                Duration = Duration + (DateTime.Now - _stoppedAt);
                _durationTimer = new Timer(dispatcherTimer_Tick);
                _durationTimer.Change(new TimeSpan(0, 0, 1), new TimeSpan(0, 0, 1));
            }
        }

        #region properties

        public string Media
        {
            get { return _media; }
            private set
            {
                // Notifies only on a real change, so setting the same media twice raises nothing.
                if(_media != value)
                {
                    _media = value;
                    OnPropertyChanged("Media");
                }
            }
        }

        public string ContactName
        {
            get { return _contactName; }
            private set
            {
                // Ordinal string comparison; assigning the same name again raises no event.
                if(_contactName != value)
                {
                    _contactName = value;
                    OnPropertyChanged("ContactName");
                }
            }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            private set
            {
                // Each timer tick changes the value, so each tick raises one Duration
                // notification.
                if(value != _duration)
                {
                    _duration = value;
                    OnPropertyChanged("Duration");
                }
            }
        }

        #endregion

        #region PropertyChanged notification

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            // The handler is copied to a local so a subscriber leaving between the null check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
