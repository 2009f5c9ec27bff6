/*
 * Holds one directory contact. Names and the main number and address live on a formatted
 * configuration object resolved from the container, while every number and address added is kept
 * in de-duplicated lists. SetPhoneNumber and SetEmailAddress feed those lists and, for the primary
 * value, the configuration object. RefreshMediaList then turns the lists into voice and SMS media
 * per number and e-mail media per address. The Clear methods reset both a list and its main value,
 * so a contact is rebuilt by clearing, setting again, then refreshing media.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// A contact of the contact directory: its names, every phone number and e-mail address it
    /// was given (PhoneNumber and EmailAddress are the main ones) and its shared attributes.
    /// </summary>
    public class Contact : ObjectTC, IContactTC
    {
        /// <summary>
        /// Used as DisplayObject. The first name, last name, main number and main address are
        /// stored on it, so DisplayName formats them.
        /// </summary>
        public IFormattedCfgContact cfgContact;

        /// <summary>
        /// Kept in insertion order, with no duplicates and no null or empty entries.
        /// RefreshMediaList walks them in this order.
        /// </summary>
        private readonly List<string> phoneNumbers = new List<string>();
        private readonly List<string> emailAddresses = new List<string>();
        private readonly List<ITeamCommunicatorDataContact> teamComDataContacts = new List<ITeamCommunicatorDataContact>();

        public Contact(IUnityContainer container, string id, IAgent agent)
            : base(id, agent)
        {
            cfgContact = container.Resolve<IFormattedCfgContact>();
            DisplayObject = cfgContact;
            cfgContact.Id = id;
        }

        /// <summary>
        /// A null categories list or an empty display category leaves the base values as they are.
        /// </summary>
        public Contact(IUnityContainer container, string id, IAgent agent, ListCategory categories, string displayCategory)
            : this(container, id, agent)
        {
            if (categories != null)
            {
                Categories = categories;
            }
            if (!string.IsNullOrEmpty(displayCategory))
            {
                DisplayCategory = displayCategory;
            }
        }

        public string ContactType { get; set; }

        public string FirstName
        {
            get { return cfgContact.FirstName; }
            set
            {
                cfgContact.FirstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return cfgContact.LastName; }
            set
            {
                cfgContact.LastName = value;
                OnPropertyChanged("LastName");
            }
        }

        /// <summary>
        /// The main number; setting one also adds it to the contact's numbers.
        /// </summary>
        public string PhoneNumber
        {
            get { return cfgContact.PhoneNumber; }
            // Same as SetPhoneNumber(value, true): the value becomes the main number and is
            // appended to the list if new.
            set { SetPhoneNumber(value, true); }
        }

        /// <summary>
        /// The main address; setting one also adds it to the contact's addresses.
        /// </summary>
        public string EmailAddress
        {
            get { return cfgContact.EmailAddress; }
            // Same as SetEmailAddress(value, true).
            set { SetEmailAddress(value, true); }
        }

        public string Photo { get; set; }

        public bool Video { get; set; }

        public bool Chat { get; set; }

        public bool IsUpdatedFromUCS { get; set; }

        public IList<ITeamCommunicatorDataContact> TeamComDataContacts
        {
            get { return teamComDataContacts; }
        }

        /// <summary>
        /// Adds a number; the primary one becomes PhoneNumber.
        /// </summary>
        public void SetPhoneNumber(string phoneNumber, bool isPrimary)
        {
            // Set skips null and empty values, so a null primary clears PhoneNumber on the
            // configuration object yet leaves the list unchanged. Example: SetPhoneNumber("100",
            // true) then SetPhoneNumber("200", false) gives the list 100, 200 with PhoneNumber
            // still 100.
            Set(phoneNumbers, phoneNumber);
            if (isPrimary)
            {
                cfgContact.PhoneNumber = phoneNumber;
                OnPropertyChanged("PhoneNumber");
            }
        }

        /// <summary>
        /// Adds an address; the primary one becomes EmailAddress.
        /// </summary>
        public void SetEmailAddress(string emailAddress, bool isPrimary)
        {
            // Same rules as SetPhoneNumber, applied to the address list and EmailAddress.
            Set(emailAddresses, emailAddress);
            if (isPrimary)
            {
                cfgContact.EmailAddress = emailAddress;
                OnPropertyChanged("EmailAddress");
            }
        }

        private static void Set(List<string> values, string value)
        {
            // List.Contains compares strings exactly, so "100" given twice is kept once, while
            // "100" and " 100" are kept as separate entries.
            if (!string.IsNullOrEmpty(value) && !values.Contains(value))
            {
                values.Add(value);
            }
        }

        public void ClearPhoneNumbers()
        {
            // Unlike the setters, this raises no PropertyChanged for PhoneNumber.
            phoneNumbers.Clear();
            cfgContact.PhoneNumber = null;
        }

        public void ClearEmailAddresses()
        {
            // Likewise raises no PropertyChanged for EmailAddress.
            emailAddresses.Clear();
            cfgContact.EmailAddress = null;
        }

        public void SetCustomContactAttribute(string name, string value)
        {
            cfgContact.SetCustomContactAttribute(name, value);
        }

        /// <summary>
        /// Rebuilds the media from the numbers (voice and SMS) and the addresses (e-mail).
        /// </summary>
        public override void RefreshMediaList()
        {
            // Each number yields two media, voice then SMS. Numbers A and B give Voice A, Sms A,
            // Voice B, Sms B, followed by one e-mail media per address.
            listMedias.Clear();
            foreach (string phoneNumber in phoneNumbers)
            {
                AddMedia(eMedia.Voice, "PhoneNumber", phoneNumber);
                AddMedia(eMedia.Sms, "Sms", phoneNumber);
            }
            foreach (string emailAddress in emailAddresses)
            {
                AddMedia(eMedia.Email, "EmailAddress", emailAddress);
            }
            WhatIsDefaultMedia(null);
        }

        public override string GetPrimaryMedia(eMedia mediaType)
        {
            // Only voice, SMS and e-mail have a primary value here. Any other media type gives
            // null.
            if (mediaType == eMedia.Email)
            {
                return EmailAddress;
            }
            return mediaType == eMedia.Voice || mediaType == eMedia.Sms ? PhoneNumber : null;
        }

        [ReadOnly(true)]
        public override string DisplayName
        {
            // Formatted by the configuration object from the values set on it. The setter goes to
            // the base and is not read back here.
            get { return cfgContact.FormattedString; }
            set { base.DisplayName = value; }
        }
    }
}
