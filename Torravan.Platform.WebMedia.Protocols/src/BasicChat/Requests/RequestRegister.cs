using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests{
/// <summary>
/// Client request to register a user. It must be the first request of this protocol, identified by
/// MessageId 0.
/// </summary>
[Serializable]
public abstract class RequestRegister : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

/// <summary>
/// Endpoint associated with this message. It is unset here, and Endpoint returns it as it stands.
/// </summary>
protected Endpoint end_point;
/// <summary>
/// Every instance shares the BasicChat protocol description, so codecs can resolve this message
/// type.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal RequestRegister() {
}

public const string MessageName = "RequestRegister";
/// <summary>
/// Wire identifier for this request. It must stay unique among BasicChat messages, because requests
/// use 0 to 4 and events 100 and up.
/// </summary>
public const int MessageId = 0;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


/// <summary>
/// Name of the person as presented to the application.
/// </summary>
public abstract string UserNickname{get; set;}


/// <summary>
/// Person type key name.
/// </summary>
public abstract UserType UserType{get; set;}


/// <summary>
/// Persons employee identifier.
/// </summary>
public abstract string PersonId{get; set;}


/// <summary>
/// Time zone offset.
/// </summary>
public abstract int TimeZoneOffset{get; set;}


/// <summary>
/// Additional information for the agent or clients administrator, optionally submitted by the clients web server(s).
/// </summary>
public abstract KeyValueCollection UserData{get; set;}


/// <summary>
/// Client version.
/// </summary>
protected abstract string ClientVersion{get; set;}


/// <summary>
/// Identifier that is assigned to client or agent contact person who joins ongoing session
/// </summary>
public abstract string UserId{get; set;}

// methods
public static RequestRegister Create() {
return new RequestRegisterData();
}
/// <summary>
/// Leaves UserId unset. Use the longer overload when re-registering a known user.
/// </summary>
public static RequestRegister Create(string userNickname, UserType userType, string personId, int timeZoneOffset, KeyValueCollection userData) {
return new RequestRegisterData( userNickname, userType, personId, timeZoneOffset, userData);
}
public static RequestRegister Create(string userNickname, UserType userType, string personId, int timeZoneOffset, KeyValueCollection userData, string userId) {
return new RequestRegisterData( userNickname, userType, personId, timeZoneOffset, userData, userId);
}
/// <summary>
/// Name and Id are constants, so one lookup on either finds this message type.
/// </summary>
public string Name => MessageName;
public int Id => MessageId;

public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
/// <summary>
/// The default text form always hides and truncates. Call ToString(false, false) to get the full
/// values.
/// </summary>
public override string ToString() {
return ToString(true, true);
}
/// <summary>
/// Virtual, so derived classes may supply the endpoint in another way.
/// </summary>
public virtual Endpoint Endpoint => end_point;

public Commons.Protocols.ProtocolDescription ProtocolDescription => protocolDescr;

/// <summary>
/// Returns protId as stored. It is 0 unless a derived class sets it.
/// </summary>
public int ProtocolId => protId;

}
}
