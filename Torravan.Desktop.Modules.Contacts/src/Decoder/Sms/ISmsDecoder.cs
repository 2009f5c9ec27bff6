using System.Collections.Generic;

using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    /// <summary>
    /// Sms Decoder interface.
    /// </summary>
    public interface ISmsDecoder
    {
        /// <summary>
        /// [Decode] Decodes SMS thanks to text and attributes.
        /// </summary>
        /// <param name="interactionContent">IWInteraction content contiaining text and attributes.</param>
        /// <returns>Collection of message.</returns>
        IList<ISmsMessage> Decode(IIWInteractionContent interactionContent);

        /// <summary>
        /// [Decode] Decodes SMS thanks to text and attributes.
        /// </summary>
        /// <param name="dataInteraction">Data dictionary containing text and attributes.</param>
        /// <returns>Collection of message.</returns>
        IList<ISmsMessage> Decode(IDictionary<string, object> dataInteraction);
    }
}
