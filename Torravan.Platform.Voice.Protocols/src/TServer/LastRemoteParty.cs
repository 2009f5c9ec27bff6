/*
 * Mirror of FirstRemoteParty for the last remote party: two last-transfer strings, a name indexer
 * and Contains, all abstract, with Create building a LastRemotePartyData from none or both
 * strings.
 */
namespace Torravan.Platform.Voice.Protocols.TServer {
  using System;

  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Protocols.Internal.Custom;

  [Serializable]
  public abstract class LastRemoteParty : AbstractMessageBase,
    IComplexClass {
    public const string MessageName = "LastRemoteParty";
    public abstract string LastTransferHomeLocation { get; set; }
    public abstract string LastTransferOrigDN { get; set; }
    public abstract object this[string name] { get; set;}
    public abstract bool Contains(string name);
    public abstract string ToString(bool hide, bool truncate);

    // This constructor is for internal implementation only
    internal LastRemoteParty() { }

    public static LastRemoteParty Create() {
      return new LastRemotePartyData();
    }

    public static LastRemoteParty Create(
        string lastTransferHomeLocation,
        string lastTransferOrigDN) {
      return new LastRemotePartyData(lastTransferHomeLocation, lastTransferOrigDN);
    }

    public string Name { get{ return MessageName; } }
    /// <summary>
    /// Printing without arguments delegates to ToString(true, true), passing true for both hide and
    /// truncate to the concrete class.
    /// </summary>
    public override string ToString() { return ToString(true, true); }
  }
}
