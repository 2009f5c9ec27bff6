/*
 * Abstract view of the first remote party in call history, exposing its first-transfer home
 * location and original DN as strings and by name through the indexer; Create returns a
 * FirstRemotePartyData, and only this assembly can subclass because the constructor is internal.
 */
namespace Torravan.Platform.Voice.Protocols.TServer {
  using System;

  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Protocols.Internal.Custom;

  [Serializable]
  public abstract class FirstRemoteParty : AbstractMessageBase,
    IComplexClass {
    public const string MessageName = "FirstRemoteParty";
    public abstract string FirstTransferHomeLocation { get; set; }
    public abstract string FirstTransferOrigDN { get; set; }
    public abstract object this[string name] { get; set;}
    public abstract bool Contains(string name);
    public abstract string ToString(bool hide, bool truncate);

    // This constructor is for internal implementation only
    internal FirstRemoteParty() { }

    public static FirstRemoteParty Create() {
      return new FirstRemotePartyData();
    }

    public static FirstRemoteParty Create(
        string firstTransferHomeLocation,
        string firstTransferOrigDN) {
      return new FirstRemotePartyData(firstTransferHomeLocation, firstTransferOrigDN);
    }

    /// <summary>
    /// Name is always the constant MessageName, whatever the concrete type.
    /// </summary>
    public string Name { get{ return MessageName; } }
    public override string ToString() { return ToString(true, true); }
  }
}
