/*
 * Holds a broadcast message as data, with its own custom-data dictionary for each instance. Type
 * and CreateBreadcastMessageItem are virtual so that subclasses can override them.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    public class BroadcastMessage : IBroadcastMessage
    {
        private Dictionary<String, String> customData = new Dictionary<string, string>();

        #region Properties
        public String Id { get; set; }

        public virtual String Type { get { return "BroadcastMessage"; } }

        public virtual bool CreateBreadcastMessageItem { get { return true; } }

        public String Body { get; set; }

        /// <summary>
        /// Flattens Body to one line by turning each CR and LF into a space, so "a\r\nb" gives "a
        /// b". A null body gives "".
        /// </summary>
        public String FewWords
        {
            get
            {
                if (Body != null)
                {
                    String s = Body.Replace('\n', ' ');
                    return s.Replace('\r', ' ');
                }
                return "";
            }
        }

        public String MessageType { get; set; }

        public BroadcastMessagePriority Priority { get; set; }

        public String Sender { get; set; }
        public String Topic {get; set; }
        public DateTime Date { get; set; }

        public String Subject { get; set; }

        /// <summary>
        /// There is no setter, so callers add entries to this instance's dictionary rather than
        /// replace it.
        /// </summary>
        public IDictionary<string, string> CustomData
        {
            get { return customData; }
        }

        #endregion Properties

    }
}
