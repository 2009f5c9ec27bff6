using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat{
/// <summary>
/// Abstract record for a re-enter notification. Instances come only from the Create overloads
/// below, because the constructor is internal.
/// </summary>
[Serializable]
public abstract class ReenterInfo : AbstractMessageBase, IComplexClass{
internal ReenterInfo() {
}

/// <summary>
/// Protocol name of this record. The Name property returns it.
/// </summary>
public const string MessageName = "ReenterInfo";

/// <summary>
/// Identifier that is assigned to user tech system which provides user interaction with client-server
/// </summary>
public abstract string UserId{get; set;}


/// <summary>
/// Time in second including time zone
/// </summary>
public abstract int TimeShift{get; set;}


/// <summary>
/// Display area where this text message should be shown on emulator
/// </summary>
public abstract Visibility Visibility{get; set;}


/// <summary>
/// Status record for the agent side of the session.
/// </summary>
public abstract UserStatus Agents{get; set;}


/// <summary>
/// Status record for the client side of the session.
/// </summary>
public abstract UserStatus Clients{get; set;}


public abstract MessageText MessageText{get; set;}


/// <summary>
/// A unique identifier, that servers will actually use to track each protocol event.
/// </summary>
public abstract int EventId{get; set;}

// methods
public static ReenterInfo Create() {
return new ReenterInfoData();
}
/// <summary>
/// Leaves EventId unset. Use the overload below when the event must carry a tracking identifier.
/// </summary>
public static ReenterInfo Create(string userId, int timeShift, Visibility visibility, UserStatus agents, UserStatus clients, MessageText messageText) {
return new ReenterInfoData( userId, timeShift, visibility, agents, clients, messageText);
}
public static ReenterInfo Create(string userId, int timeShift, Visibility visibility, UserStatus agents, UserStatus clients, MessageText messageText, int eventId) {
return new ReenterInfoData( userId, timeShift, visibility, agents, clients, messageText, eventId);
}
/// <summary>
/// Reports the fixed MessageName, whichever concrete data class is behind the instance.
/// </summary>
public string Name => MessageName;

/// <summary>
/// Reads or writes an attribute by its name, so generic codecs can reach fields without the typed
/// properties.
/// </summary>
public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
/// <summary>
/// The hide and truncate flags are passed on to the concrete formatter.
/// </summary>
public abstract string ToString(bool hide, bool truncate);
/// <summary>
/// The default text form always hides and truncates. Call ToString(false, false) to get the full
/// values.
/// </summary>
public override string ToString() {
return ToString(true, true);
}
}
}
