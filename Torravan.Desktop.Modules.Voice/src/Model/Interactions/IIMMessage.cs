/*
 * Model of one entry in an IM conversation: its content and content type, its time, its sender,
 * and whether it is a regular or a system message.
 */
using System;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    public interface IIMMessage
    {
        String Content { get; set; }
        String ContentType { get; set; }
        DateTime Date { get; set; }
        IIMMessageParty Party { get; set; }
        IMMessageType Type { get; set; }
    }

    public interface IIMMessageParty
    {
        String NickName { get; set; }
        IMPartyType PartyType { get; set; }
    }

    public enum IMMessageType
    {
        Message,
        System,
    }

    public enum IMPartyType
    {
        /// <summary>
        /// Unknown is first and therefore the default, and Agent and OtherAgent are distinct
        /// values.
        /// </summary>
        Unknown,
        Agent,
        OtherAgent,       
        Client,
        System
    }
}
