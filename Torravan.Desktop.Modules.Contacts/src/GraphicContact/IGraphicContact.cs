/*
 * Declares a bindable contact for display that wraps an IIWContact with an id, names, and
 * read-only phone, email and display name, and keeps media lists per eMedia kind. Media are added
 * with removed and added values plus attribute info, then queried per kind or for the primary
 * entry, and the default media can be set or changed. RefreshPhoneNumber and RefreshEmailAddress
 * pair with the read-only PhoneNumber and EmailAddress.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Torravan.Desktop.Modules.Contacts.IWContact;


namespace Torravan.Desktop.Modules.Contacts.GraphicContact
{
    public interface IGraphicContact : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets Default media.
        /// </summary>
        MediaInfo DefaultMedia { get; }

        /// <summary>
        /// Identifier contact.
        /// </summary>
        string Id{ get; set; }

        /// <summary>
        /// The IWContact with all information about contact.
        /// </summary>
        IIWContact WContact { get; set; }

        string FirstName { get; set; }
        string LastName { get; set; }
        string PhoneNumber { get; }
        string EmailAddress { get; }
        string DisplayName { get; }
		bool Enabled { get; set; }

        void ClearMedia();
        void ClearMediaOnly();

        void AddMedia(eMedia mediaType, string mediaName, string mediaRemoved, string mediaAdded,
            ObservableCollection<IContactAttributeInfo> attributInfo);

        ObservableCollection<MediaInfo> GetOnlyListMedia(eMedia mediaType);

        string GetMediaPrimary(eMedia mediaType);

        MediaInfo GetMediaInfoPrimary(eMedia mediaType);

        MediaInfo SetNewDefaultMedia(string strValueNumber, eMedia mediaType);

        MediaInfo ChangeDefaultMedia(eMedia mediaType, string mediaValue);

        void RefreshPhoneNumber();
        void RefreshEmailAddress();

        void SetCustomContactAttribute(string name, string value);
        void Destroy();
    }
}
