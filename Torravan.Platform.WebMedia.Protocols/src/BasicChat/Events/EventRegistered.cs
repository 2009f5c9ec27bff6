/*
 * Defines the abstract BasicChat registration event, id 100, whose fields are abstract properties
 * that EventRegisteredData implements. Because the constructor is internal, code outside the
 * assembly creates instances through Create. This base answers the protocol description, endpoint
 * and protocol id from protected fields.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events{
[Serializable]
public abstract class EventRegistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
/// <summary>
/// Internal, so only classes in this assembly can derive from it.
/// </summary>
internal EventRegistered() {
}

public const string MessageName = "EventRegistered";
public const int MessageId = 100;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


/// <summary>
/// Time when the event has occured.
/// </summary>
public abstract string OccurredAt{get; set;}


public abstract string UserId{get; set;}


/// <summary>
/// Server version (component name, product version, build, date).
/// </summary>
protected abstract string ServerVersion{get; set;}

// methods
public static EventRegistered Create() {
return new EventRegisteredData();
}
/// <summary>
/// Only occurredAt and userId are passed; ReferenceId and ServerVersion are left for separate
/// assignment.
/// </summary>
public static EventRegistered Create(string occurredAt, string userId) {
return new EventRegisteredData( occurredAt, userId);
}
public string Name => MessageName;
public int Id => MessageId;

public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
public override string ToString() {
return ToString(true, true);
}
/// <summary>
/// Virtual, so a derived class can report an endpoint other than the end_point field.
/// </summary>
public virtual Endpoint Endpoint => end_point;

public Commons.Protocols.ProtocolDescription ProtocolDescription => protocolDescr;

public int ProtocolId => protId;

}
}
