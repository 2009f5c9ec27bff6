using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    /// <summary>
    /// Data Sms.
    /// </summary>
    public interface ISmsMessage
    {
        /// <summary>
        /// Media Type.
        /// </summary>
        string MediaType { get; set; }

        /// <summary>
        /// Content of the line.
        /// </summary>
        string Content { get; set; }

        /// <summary>
        /// images of the content.
        /// </summary>
        IDictionary<string, byte[]> ImagesContent { get; set; }

        /// <summary>
        /// Date of the message.
        /// </summary>
        DateTime Date { get; set; }

        /// <summary>
        /// Party type of the message.
        /// </summary>
        SmsMessagePartyType PartyType { get; set; }
        
        /// <summary>
        /// Agent id of the message.
        /// </summary>
        string PartyId { get; set; }

        /// <summary>
        /// Nick name of the agent who send the message.
        /// </summary>
        string NickName { get; set; }

        /// <summary>
        /// Type of message.
        /// </summary>
        SmsMessageType Type { get; set; }

        /// <summary>
        /// Message thread id.
        /// </summary>
        string ThreadId { get; set; }
    }
}
