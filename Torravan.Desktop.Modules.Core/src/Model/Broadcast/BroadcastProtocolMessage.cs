using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Raw message as delivered by a channel; its custom fields are filtered against the configured
    /// ones when converted.
    /// </summary>
    class BroadcastProtocolMessage : IBroadcastProtocolMessage
    {
        private Dictionary<String, String> customData = new Dictionary<string, string>();

        #region Properties

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        public String Body { get; set;}

        public String MessageType { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority { get; set; }

        public String Sender { get; set; }

        public string Topic {get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; set; }
      
        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public String Subject { get; set; }

        public IDictionary<string,string> CustomData
        {
            get { return customData; }           
        }

        #endregion Properties


    }
}
