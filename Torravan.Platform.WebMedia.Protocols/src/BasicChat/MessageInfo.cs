using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat{
/// <summary>
/// Abstract record for a chat message. The internal constructor means instances come only from
/// Create.
/// </summary>
[Serializable]
public abstract class MessageInfo : AbstractMessageBase, IComplexClass{
internal MessageInfo() {
}

/// <summary>
/// Protocol name of this record. The Name property returns it.
/// </summary>
public const string MessageName = "MessageInfo";

/// <summary>
/// Identifier that is assigned to user tech system which provides user interaction with client-server.
/// </summary>
public abstract string UserId{get; set;}


/// <summary>
/// Time in second including time zone.
/// </summary>
public abstract int TimeShift{get; set;}


/// <summary>
/// Display area where this text message should be shown on emulator.
/// </summary>
public abstract Visibility Visibility{get; set;}


/// <summary>
/// Message to be submitted
/// </summary>
public abstract MessageText MessageText{get; set;}


/// <summary>
/// A unique identifier, that servers will actually use to track each protocol event.
/// </summary>
public abstract int EventId{get; set;}


/// <summary>
/// The identifier of destinated message receiver.
/// </summary>
public abstract string ReceiverId{get; set;}

// methods
public static MessageInfo Create() {
return new MessageInfoData();
}
/// <summary>
/// Leaves EventId and ReceiverId unset. Use the longer overload for an addressed, tracked message.
/// </summary>
public static MessageInfo Create(string userId, int timeShift, Visibility visibility, MessageText messageText) {
return new MessageInfoData( userId, timeShift, visibility, messageText);
}
public static MessageInfo Create(string userId, int timeShift, Visibility visibility, MessageText messageText, int eventId, string receiverId) {
return new MessageInfoData( userId, timeShift, visibility, messageText, eventId, receiverId);
}
/// <summary>
/// Reports the fixed MessageName.
/// </summary>
public string Name => MessageName;

/// <summary>
/// Gives name-based access to attributes, for use by generic codecs.
/// </summary>
public abstract object this[string name] {get; set;}
public abstract bool Contains(string name);
public abstract string ToString(bool hide, bool truncate);
/// <summary>
/// The default text form passes hide=true and truncate=true, so output is always masked and
/// shortened.
/// </summary>
public override string ToString() {
return ToString(true, true);
}
}
}
