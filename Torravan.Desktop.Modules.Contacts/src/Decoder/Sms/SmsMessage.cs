namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class wich represents a SMS message
    /// </summary>
    class SmsMessage : ISmsMessage
    {
        #region ISmsMessage Members

        /// <summary>
        /// Gets or sets media type of interaction.
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// Gets or sets content of interaction.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets images content of interaction.
        /// </summary>
        public IDictionary<string, byte[]> ImagesContent { get; set; }

        /// <summary>
        /// Gets or sets date of interaction.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets party type of interaction.
        /// </summary>
        public SmsMessagePartyType PartyType { get; set; }

        /// <summary>
        /// Gets or sets party Id of interaction.
        /// </summary>
        public string PartyId { get; set; }

        /// <summary>
        /// Gets or sets nick name of interaction.
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// Gets or sets type of interaction.
        /// </summary>
        public SmsMessageType Type { get; set; }

        /// <summary>
        /// Gets or sets thread id of interaction.
        /// </summary>
        public string ThreadId { get; set; }
        #endregion
    }
}
