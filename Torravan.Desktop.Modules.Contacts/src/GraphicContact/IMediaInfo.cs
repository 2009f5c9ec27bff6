using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.GraphicContact
{
    /// <summary>
    /// One media entry of a contact, with its name, value and type.
    /// </summary>
    public interface IMediaInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes the specified media name.
        /// </summary>
        /// <param name="mediaName">Name of the media.</param>
        /// <param name="media">The media.</param>
        /// <param name="mediaType">Type of the media.</param>
        void InitMediaInfo(string mediaName, string media, eMedia mediaType);

        string MediaName { get; set; }

        string Media { get; set; }

        eMedia MediaType { get; set; }

        /// <summary>
        /// Attribute details for this media entry.
        /// </summary>
        object AttributeInfo { get; set; }  
    }
}
