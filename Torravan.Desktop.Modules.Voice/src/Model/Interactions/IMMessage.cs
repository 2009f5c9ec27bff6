/*
 * Plain mutable data holders for the core instant-message interfaces: a message carries its text,
 * timestamp, content type, message type and sending party, and a party carries a nickname and
 * party type.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System;


namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    internal class IMMessage : IIMMessage
    {
        public string Content
        {
            get;set;
        }
        public DateTime Date
        {
            get;set;
        }
        public string ContentType
        {
            get;set;
        }
        public IIMMessageParty Party
        {
            get;set;
        }
        public IMMessageType Type
        {
            get;set;
        }
    }

    internal class IMMessageParty : IIMMessageParty
    {
        public string NickName
        {
            get;set;
        }
        public IMPartyType PartyType
        {
            get;set;
        }
    }
}
