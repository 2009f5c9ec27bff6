/*
 * Contract for a directory contact entry. It covers name, phone, email and photo, video and chat
 * flags, a flag for updates from UCS, clearing of phone numbers and email addresses, the linked
 * data contacts, and custom attributes set by name.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IContactTC : IObjectTC
    {
        string ContactType { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string PhoneNumber { get; set; }

        string EmailAddress { get; set; }

        string Photo { get; set; }

        bool Video { get; set; }

        bool Chat { get; set; }
        
        bool IsUpdatedFromUCS { get; set; }

        void ClearPhoneNumbers();
        void ClearEmailAddresses();

        IList<ITeamCommunicatorDataContact> TeamComDataContacts { get; }

        void SetCustomContactAttribute(string name, string value);
    }
}
