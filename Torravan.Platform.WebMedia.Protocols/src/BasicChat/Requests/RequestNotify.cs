using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests{
/// <summary>
/// Client request to send a notice into a session, identified by MessageId 4.
/// </summary>
[Serializable]
public abstract class RequestNotify : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance shares the BasicChat protocol description.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal RequestNotify() {
}

public const string MessageName = "RequestNotify";
/// <summary>
/// Wire identifier. It is the last of the request range before events start at 100.
/// </summary>
public const int MessageId = 4;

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
/// Notice content record. It is sent alongside any MessageText.
/// </summary>
public abstract NoticeText NoticeText{get; set;}


/// <summary>
/// Message to be submitted
/// </summary>
public abstract MessageText MessageText{get; set;}


/// <summary>
/// Specific data format determined by application, contents a number of name-value pairs
/// </summary>
public abstract KeyValueCollection UserData{get; set;}

// methods
public static RequestNotify Create() {
return new RequestNotifyData();
}
/// <summary>
/// The full form sets the notice, the message and the user data together.
/// </summary>
public static RequestNotify Create(string sessionId, Visibility visibility, NoticeText noticeText, MessageText messageText, KeyValueCollection userData) {
return new RequestNotifyData( sessionId, visibility, noticeText, messageText, userData);
}
/// <summary>
/// Sets only session and visibility. NoticeText, MessageText and UserData stay unset.
/// </summary>
public static RequestNotify Create(string sessionId, Visibility visibility) {
return new RequestNotifyData( sessionId, visibility);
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
