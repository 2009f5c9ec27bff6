/*
 * Defines the abstract BasicChat error event, id 102, whose fields are abstract properties that
 * EventErrorData implements. Because the constructor is internal, code outside the assembly gets
 * instances through Create. Name, Id, protocol description, endpoint and protocol id are all
 * answered by this base from constants and protected fields.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events{
[Serializable]
public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport{

protected Endpoint end_point;
/// <summary>
/// Every instance takes the factory's static protocol description when it is constructed.
/// </summary>
protected ProtocolDescription protocolDescr = BasicChatProtocolFactory.protocolDescription;
protected int protId;
internal EventError() {
}

public const string MessageName = "EventError";
public const int MessageId = 102;

/// <summary>
/// Client specified data to identify every message instance
/// </summary>
public abstract int ReferenceId{get; set;}


/// <summary>
/// Time when the event has occured.
/// </summary>
public abstract string OccurredAt{get; set;}


public abstract string ErrorId{get; set;}


/// <summary>
/// Server version (component name, product version, build, date).
/// </summary>
protected abstract string ServerVersion{get; set;}


public abstract Description Description{get; set;}

// methods
public static EventError Create() {
return new EventErrorData();
}
/// <summary>
/// ReferenceId and ServerVersion are not among the arguments and must be assigned separately.
/// </summary>
public static EventError Create(string occurredAt, string errorId, Description description) {
return new EventErrorData( occurredAt, errorId, description);
}
public string Name => MessageName;
public int Id => MessageId;

public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
public override string ToString() {
// The parameterless form passes true for both flags of the overload that derived classes
// implement.
return ToString(true, true);
}
public virtual Endpoint Endpoint => end_point;

public Commons.Protocols.ProtocolDescription ProtocolDescription => protocolDescr;

public int ProtocolId => protId;

}
}
