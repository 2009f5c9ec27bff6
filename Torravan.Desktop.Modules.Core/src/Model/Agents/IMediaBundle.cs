namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    using System.Collections.Generic;

    /// <summary>
    /// Named bundle of media with auto-ready settings and an identity.
    /// </summary>
    public interface IMediaBundle
    {
        IList<IMedia> Medias { get; }
        /// <summary>
        /// Gets the media based on the channel.
        /// </summary>
        /// <returns>IMedia that has the channel</returns>
        IMedia GetMedia(string capacity);

        string Name { get; set; }

        void AddMedia(IMedia media);

        void Initialize();

        void Release();


        /// <summary>
        /// Auto-ready flag and not-ready reason for the bundle.
        /// </summary>
        bool IsAutoReady { get; }
        string AutoNotReadyReason { get; }

        string Identity { get; set; }
    }
}
