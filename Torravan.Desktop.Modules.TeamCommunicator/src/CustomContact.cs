/*
 * Represents a contact held by the agent rather than by a directory. Names, one number and one
 * address are kept in plain fields that raise PropertyChanged when set. Its id can be derived from
 * those four values through CreateId. The favorites loader also calls CreateId, so the same
 * contact stored twice yields one key. Refreshing media only re-picks the default media, and the
 * display name falls back to first and last names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// A contact the agent entered or reached by number: names, main number and address. Its media
    /// are the ones added to it.
    /// </summary>
    public class CustomContact : ObjectTC, ICustomContactTC
    {
        string firstName;
        string lastName;
        string phoneNumber;
        string emailAddress;

        public CustomContact(string dbid, string levelType, string levelDbid, string category, ListCategory categories, string displayCategory,
                             string recentDateTime, string firstName, string lastName, string phoneNumber, IAgent agent, string emailAddress)
            : this(dbid, levelType, levelDbid, category, recentDateTime, firstName, lastName, phoneNumber, agent)
        {
            if (categories != null)
            {
                Categories = categories;
            }
            if (!string.IsNullOrEmpty(displayCategory))
            {
                DisplayCategory = displayCategory;
            }
            EmailAddress = emailAddress;
        }

        public CustomContact(string dbid, string levelType, string levelDbid, string category,
                             string recentDateTime, string firstName, string lastName, string phoneNumber, IAgent agent)
            : base(dbid, agent)
        {
            // An empty category is skipped as well as a null one.
            if (!string.IsNullOrEmpty(category))
            {
                SetCategorySelection(category, false);
            }
            LevelType = levelType;
            LevelDbid = levelDbid;
            RecentDateTime = recentDateTime;
            FirstName = firstName;
            LastName = lastName;
            PhoneNumber = phoneNumber;
        }

        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        public string EmailAddress
        {
            get { return emailAddress; }
            set
            {
                emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        /// <summary>
        /// The id of a contact given by its values (first name, last name, phone number, e-mail
        /// address, in that order): the same values always give the same id.
        /// </summary>
        public static string CreateId(List<string> values)
        {
            // Joins the values with a newline, hashes the UTF-8 bytes with MD5, and writes the 16
            // hash bytes as 32 upper-case hex digits with BitConverter's dashes removed. The
            // separator keeps ("ab", "c") and ("a", "bc") from producing the same input.
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", values)));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// Gives the contact the id its current values make.
        /// </summary>
        public void SetId()
        {
            // Null fields count as empty. Example: first name "Ann", no last name, number "100"
            // and no address join to "Ann\n\n100\n" before hashing.
            Id = CreateId(new List<string> { FirstName ?? "", LastName ?? "", PhoneNumber ?? "", EmailAddress ?? "" });
        }

        public override void RefreshMediaList()
        {
            // The media list is not rebuilt here; only the default media is chosen again.
            WhatIsDefaultMedia(null);
        }

        public override string GetPrimaryMedia(eMedia mediaType)
        {
            // Voice and SMS both use the single phone number. Media types other than e-mail, voice
            // and SMS give null.
            if (mediaType == eMedia.Email)
            {
                return EmailAddress;
            }
            return mediaType == eMedia.Voice || mediaType == eMedia.Sms ? PhoneNumber : null;
        }

        /// <summary>
        /// The name given, else first and last names.
        /// </summary>
        [ReadOnly(true)]
        public override string DisplayName
        {
            // With no name set, "Ann" and a null last name give "Ann": the trim drops the space
            // left by the missing part.
            get { return string.IsNullOrEmpty(base.DisplayName) ? ((FirstName + " " + LastName).Trim()) : base.DisplayName; }
            set { base.DisplayName = value; }
        }
    }
}
