/*
 * Defines the abstract BasicChat session-info event, id 101, carrying a session status, a time and
 * a chat transcript as abstract properties that EventSessionInfoData implements. The constructor
 * is internal, so outside code obtains instances through the Create factories. This base answers
 * Name, Id, protocol description, endpoint and protocol id from constants and protected fields.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events{
[Serializable]
public abstract class EventSessionInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance takes the factory's static protocol description when it is constructed.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal EventSessionInfo() {
}

public const string MessageName = "EventSessionInfo";
public const int MessageId = 101;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


public abstract SessionStatus SessionStatus{get; set;}


/// <summary>
/// Time when the event has occured.
/// </summary>
public abstract string OccurredAt{get; set;}


/// <summary>
/// Server version (component name, product version, build, date).
/// </summary>
protected abstract string ServerVersion{get; set;}


public abstract ChatTranscript ChatTranscript{get; set;}

// methods
public static EventSessionInfo Create() {
return new EventSessionInfoData();
}
/// <summary>
/// Sets status, time and transcript; ReferenceId and ServerVersion stay unset until assigned.
/// </summary>
public static EventSessionInfo Create(SessionStatus sessionStatus, string occurredAt, ChatTranscript chatTranscript) {
return new EventSessionInfoData( sessionStatus, occurredAt, chatTranscript);
}
public string Name => MessageName;
public int Id => MessageId;

public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
public override string ToString() {
// Passes true for both flags of the two-argument overload supplied by derived classes.
return ToString(true, true);
}
public virtual Endpoint Endpoint => end_point;

public Commons.Protocols.ProtocolDescription ProtocolDescription => protocolDescr;

public int ProtocolId => protId;

}
}
