using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests{
/// <summary>
/// Client request to release a participant from a session, identified by MessageId 2.
/// </summary>
[Serializable]
public abstract class RequestReleaseParty : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance shares the BasicChat protocol description.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal RequestReleaseParty() {
}

public const string MessageName = "RequestReleaseParty";
/// <summary>
/// Wire identifier. It must stay unique among BasicChat messages.
/// </summary>
public const int MessageId = 2;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


/// <summary>
/// Identifier that is assigned to user tech system which provides user interaction with client-server
/// </summary>
public abstract string SessionId{get; set;}


/// <summary>
/// The identifier of released participant.
/// </summary>
public abstract string UserId{get; set;}


/// <summary>
/// Action to be performed after the release.
/// </summary>
public abstract Action AfterAction{get; set;}


/// <summary>
/// Name will be send when user leaving
/// </summary>
public abstract MessageText MessageText{get; set;}

// methods
public static RequestReleaseParty Create() {
return new RequestReleasePartyData();
}
/// <summary>
/// The full form names who is released, what happens next, and the leaving text.
/// </summary>
public static RequestReleaseParty Create(string sessionId, string userId, Action afterAction, MessageText messageText) {
return new RequestReleasePartyData( sessionId, userId, afterAction, messageText);
}
/// <summary>
/// Sets only the session. UserId, AfterAction and MessageText stay unset.
/// </summary>
public static RequestReleaseParty Create(string sessionId) {
return new RequestReleasePartyData( sessionId);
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
