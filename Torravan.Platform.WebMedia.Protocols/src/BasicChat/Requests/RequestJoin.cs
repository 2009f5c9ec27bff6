using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests{
/// <summary>
/// Client request to join a session, identified by MessageId 1. It can target an existing session
/// or a queue.
/// </summary>
[Serializable]
public abstract class RequestJoin : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance shares the BasicChat protocol description.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal RequestJoin() {
}

public const string MessageName = "RequestJoin";
/// <summary>
/// Wire identifier. It must stay unique among BasicChat messages.
/// </summary>
public const int MessageId = 1;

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
/// A queue on which to force new activity interactions with an agent to create.
/// </summary>
public abstract string QueueKey{get; set;}


/// <summary>
/// A subject for resulting new activity interactions.
/// </summary>
public abstract string Subject{get; set;}


/// <summary>
/// Message to be submitted
/// </summary>
public abstract MessageText MessageText{get; set;}


/// <summary>
/// Specific data format determined by application, contents a number of name-value pairs
/// </summary>
public abstract KeyValueCollection UserData{get; set;}


/// <summary>
/// Number of events starting from most recent (used only for reenter chat session)
/// </summary>
public abstract int FromPosition{get; set;}

// methods
public static RequestJoin Create() {
return new RequestJoinData();
}
/// <summary>
/// Joins an existing session by its identifier. QueueKey and Subject stay unset.
/// </summary>
public static RequestJoin Create(string sessionId, Visibility visibility, MessageText messageText) {
return new RequestJoinData( sessionId, visibility, messageText);
}
/// <summary>
/// Starts a new interaction through a queue instead of a session identifier. SessionId stays unset.
/// </summary>
public static RequestJoin Create(Visibility visibility, string queueKey, string subject, MessageText messageText) {
return new RequestJoinData( visibility, queueKey, subject, messageText);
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
