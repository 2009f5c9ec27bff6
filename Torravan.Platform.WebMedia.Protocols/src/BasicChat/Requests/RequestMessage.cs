using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests{
/// <summary>
/// Client request to post a chat message into a session, identified by MessageId 3.
/// </summary>
[Serializable]
public abstract class RequestMessage : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance shares the BasicChat protocol description.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal RequestMessage() {
}

public const string MessageName = "RequestMessage";
/// <summary>
/// Wire identifier. It must stay unique among BasicChat messages.
/// </summary>
public const int MessageId = 3;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


/// <summary>
/// Identifier that is assigned to user tech system which provides user interaction with client-server
/// </summary>
public abstract string SessionId{get; set;}


/// <summary>
/// Display area where this text message should be shown on emulator
/// </summary>
public abstract Visibility Visibility{get; set;}


/// <summary>
/// Message to be submitted
/// </summary>
public abstract MessageText MessageText{get; set;}

// methods
public static RequestMessage Create() {
return new RequestMessageData();
}
public static RequestMessage Create(string sessionId, Visibility visibility, MessageText messageText) {
return new RequestMessageData( sessionId, visibility, messageText);
}
/// <summary>
/// Leaves MessageText unset, so the request carries no body until one is assigned.
/// </summary>
public static RequestMessage Create(string sessionId, Visibility visibility) {
return new RequestMessageData( sessionId, visibility);
}
/// <summary>
/// Name and Id are constants for this message type.
/// </summary>
public string Name => MessageName;
public int Id => MessageId;

public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
/// <summary>
/// The default text form always hides and truncates.
/// </summary>
public override string ToString() {
return ToString(true, true);
}
public virtual Endpoint Endpoint => end_point;

public Commons.Protocols.ProtocolDescription ProtocolDescription => protocolDescr;

/// <summary>
/// Returns protId as stored. It is 0 unless a derived class sets it.
/// </summary>
public int ProtocolId => protId;

}
}
