using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    /// <summary>
    /// Keeps media information entries grouped by media, one observable section per IMedia.
    /// Initialize must come before use and Release after; IsUsed tells whether the manager is in
    /// use at all.
    /// </summary>
    public interface IMediaInformationManager
    {
        /// <summary>
        /// Adds the media information.
        /// </summary>
        /// <param name="mediaInformation">The media information.</param>
        void AddMediaInformation(MediaInformation mediaInformation);

        /// <summary>
        /// Gets the or create section.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <returns></returns>
        ObservableCollection<MediaInformation> GetOrCreateSection(IMedia media);

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Publishes the specified information.
        /// </summary>
        /// <param name="mediaInformation">The media information.</param>
        void Publish(MediaInformation mediaInformation);

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is used; otherwise, <c>false</c>.</value>
        bool IsUsed { get; }
       
    }
}
