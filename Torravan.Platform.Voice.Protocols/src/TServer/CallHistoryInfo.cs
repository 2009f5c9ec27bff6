/*
 * Declares the shape of call-history data, a first and a last remote party plus name-keyed access,
 * while the concrete object comes from the Create factories; the internal constructor keeps
 * subclasses inside this assembly.
 */
namespace Torravan.Platform.Voice.Protocols.TServer {
  using System;

  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Protocols.Internal.Custom;

  [Serializable]
  public abstract class CallHistoryInfo : AbstractMessageBase,
    IComplexClass {
    public const string MessageName = "CallHistoryInfo";
    public abstract FirstRemoteParty FirstParty { get; set; }
    public abstract LastRemoteParty LastParty { get; set; }
    public abstract object this[string name] { get; set;}
    public abstract bool Contains(string name);
    public abstract string ToString(bool hide, bool truncate);

    // This constructor is for internal implementation only
    internal CallHistoryInfo() { }

    public static CallHistoryInfo Create() {
      return new CallHistoryInfoData();
    }

    /// <summary>
    /// Hands both parties straight to the CallHistoryInfoData constructor.
    /// </summary>
    public static CallHistoryInfo Create(
        FirstRemoteParty firstParty,
        LastRemoteParty lastParty) {
      return new CallHistoryInfoData(firstParty, lastParty);
    }

    public string Name { get{ return MessageName; } }
    /// <summary>
    /// The parameterless ToString passes true for both hide and truncate.
    /// </summary>
    public override string ToString() { return ToString(true, true); }
  }
}
