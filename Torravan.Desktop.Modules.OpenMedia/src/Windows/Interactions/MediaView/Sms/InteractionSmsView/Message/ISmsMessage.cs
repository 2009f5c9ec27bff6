/*
 * Describes one SMS message: its text, image bytes keyed by string, a date, the sending party and
 * a message kind. Each message also serves as an IComparer of messages.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message
{
    public interface ISmsMessage : IComparer<ISmsMessage>
    {
        string         Content       { get; set; }
        IDictionary<string, byte[]> ImagesContent { get; set; }
        DateTime       Date          { get; set; }
        ISmsMessageParty Party         { get; set; }
        SmsMessageType Type          { get; set; }
    }

    public interface ISmsMessageParty
    {
        string NickName { get; set; }
        SmsMessagePartyType PartyType { get; set; }
    }

    public enum SmsMessagePartyType
    {
        /// <summary>
        /// Unknown is 0, so an uninitialised party type reads as Unknown.
        /// </summary>
        Unknown = 0,
        Agent = 1,
        OtherAgent = 2,
        Client = 3,
        System = 4,
    }

    public enum SmsMessageType
    {
        /// <summary>
        /// Message is 0, so an uninitialised message type reads as an ordinary message.
        /// </summary>
        Message = 0,
        System = 1,
        JoinInProgress = 2,
        ResetJoin = 3,
    }
}
