/*
 * Declares the contact search requests, quick search and sorted list, each reporting into a
 * response object and each paired with a cache release call. It also declares the three-state
 * IndexPropertyValue that IndexContactProperty gets and sets.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
    /// <summary>
    /// Unknown is 0, True and Enabled share 1, and False and Disabled share 2. Because names share
    /// values, Enum.ToString may print either name, so compare by value.
    /// </summary>
    public enum IndexPropertyValue
    {
        Unknown,
        True,
        False,
        // The standard responses module reads the same states under these names.
        Enabled = True,
        Disabled = False
    }

    public interface IContactRequests : INotifyPropertyChanged
    {
        void SetRequestProperties(bool ContactCount, bool RestrictedTPrimaryAttributes);
        bool isUCSConnectionOpened();
        bool GetContactAttributesSynchronous(string[] attributesToReturn, IContactHandlingResponse contactHandlingResponse);
        bool QuickSearchContact(string searchCriteria, string[] attributesToSearch, IContactRequestResponse contactRequestResponse);
        /// <summary>
        /// This second overload adds a Preload flag; both overloads report through
        /// contactRequestResponse.
        /// </summary>
        bool QuickSearchContact(string searchCriteria, string[] attributesToSearch, IContactRequestResponse contactRequestResponse, bool Preload);
        bool QuickSearchContactReleaseCache(string callerId);
        bool GetContactList(string sortCriteria, bool sortAscending, string searchCriteria, string[] attributesToSearch, string[] attributesToReturn, IContactRequestResponse contactRequestResponse);
        bool GetContactListReleaseCache(IContactRequestResponse contactRequestResponse);
        IndexPropertyValue IndexContactProperty { set; get; }
    }
}
