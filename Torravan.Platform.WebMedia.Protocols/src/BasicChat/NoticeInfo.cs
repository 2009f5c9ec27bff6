using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.BasicChat{
/// <summary>
/// Abstract record for a notice. The internal constructor means instances come only from Create.
/// </summary>
[Serializable]
public abstract class NoticeInfo : AbstractMessageBase, IComplexClass{
internal NoticeInfo() {
}

/// <summary>
/// Protocol name of this record. The Name property returns it.
/// </summary>
public const string MessageName = "NoticeInfo";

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
/// Notice content record. It is separate from MessageText, so a notice can carry both.
/// </summary>
public abstract NoticeText NoticeText{get; set;}


public abstract MessageText MessageText{get; set;}


/// <summary>
/// Application name-value pairs sent along with the notice.
/// </summary>
public abstract KeyValueCollection UserData{get; set;}


/// <summary>
/// A unique identifier, that servers will actually use to track each protocol event.
/// </summary>
public abstract int EventId{get; set;}


/// <summary>
/// The identifier of destinated message receiver.
/// </summary>
public abstract string ReceiverId{get; set;}

// methods
public static NoticeInfo Create() {
return new NoticeInfoData();
}
/// <summary>
/// Leaves EventId and ReceiverId unset. Pass them through the eight-argument overload when they are
/// needed.
/// </summary>
public static NoticeInfo Create(string userId, int timeShift, Visibility visibility, NoticeText noticeText, MessageText messageText, KeyValueCollection userData) {
return new NoticeInfoData( userId, timeShift, visibility, noticeText, messageText, userData);
}
public static NoticeInfo Create(string userId, int timeShift, Visibility visibility, NoticeText noticeText, MessageText messageText, KeyValueCollection userData, int eventId, string receiverId) {
return new NoticeInfoData( userId, timeShift, visibility, noticeText, messageText, userData, eventId, receiverId);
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
/// The default text form always hides and truncates. Call ToString(false, false) to get the full
/// values.
/// </summary>
public override string ToString() {
return ToString(true, true);
}
}
}
