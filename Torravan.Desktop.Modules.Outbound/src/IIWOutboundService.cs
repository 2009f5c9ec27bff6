using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Outbound
{
    /// <summary>
    /// Outbound service. Initialize before use and Release when done. Fields can be set up per
    /// campaign or per chain record. Multimedia registration and unregistration take the same
    /// channel and place pair. PushPreviewMediaTypes lists the media types handled as push preview.
    /// </summary>
    public interface IIWOutboundService
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        void InitializeFields(ICampaign campaign);

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        /// <param name="chainRecord">The chain record.</param>
        void InitializeFields(IChainRecord chainRecord);

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Registers the multimedia.
        /// </summary>
        /// <param name="multimediaChannel">The multimedia channel.</param>
        /// <param name="place">The place.</param>
        void RegisterMultimedia(IClientChannel multimediaChannel, IDevice place);

        /// <summary>
        /// Unregisters the multimedia.
        /// </summary>
        /// <param name="multimediaChannel">The multimedia channel.</param>
        /// <param name="place">The place.</param>
        void UnregisterMultimedia(IClientChannel multimediaChannel, IDevice place);

        /// <summary>
        /// Gets the push preview media types.
        /// </summary>
        /// <value>The push preview media types.</value>
        IList<string> PushPreviewMediaTypes { get; }
    }
}
