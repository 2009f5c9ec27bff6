using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;

namespace Torravan.Platform.ApplicationBlocks.Commons.Protocols
{
  /// <summary>
  /// How a protocol keeps its server: alone, or switching to a backup.
  /// </summary>
  public enum FaultToleranceMode
  {
    None,
    WarmStandby
  }

  /// <summary>
  /// What the protocol manager needs to make and connect one protocol, under a unique name.
  /// </summary>
  public abstract class ProtocolConfiguration
  {
    protected ProtocolConfiguration(string name)
    {
      Name = name;
    }

    public string Name { get; set; }
    public Uri Uri { get; set; }
    public Uri WarmStandbyUri { get; set; }
    public short? WarmStandbyAttempts { get; set; }
    public int? WarmStandbyTimeout { get; set; }
    public FaultToleranceMode? FaultTolerance { get; set; }
    public bool? UseAddp { get; set; }
    public int? AddpClientTimeout { get; set; }
    public int? AddpServerTimeout { get; set; }
    public string AddpTrace { get; set; }

    /// <summary>
    /// A new protocol for the endpoint.
    /// </summary>
    protected internal abstract ClientChannel CreateProtocol(Endpoint endpoint);

    /// <summary>
    /// The protocol at Uri, with ADDP set when asked for.
    /// </summary>
    internal ClientChannel Build()
    {
      if (Uri == null) throw new ArgumentNullException("Uri", "Protocol configuration " + Name + " has no Uri");
      var options = new KeyValueCollection();
      if (UseAddp == true)
      {
        options["protocol"] = "addp";
        if (AddpClientTimeout.HasValue) options["addp-timeout"] = AddpClientTimeout.Value.ToString();
        if (AddpServerTimeout.HasValue) options["addp-remote-timeout"] = AddpServerTimeout.Value.ToString();
        if (AddpTrace != null) options["addp-trace"] = AddpTrace;
      }
      return CreateProtocol(new Endpoint(Name, Uri.Host, Uri.Port, new KeyValueConfiguration(options)));
    }
  }

  /// <summary>
  /// Configuration of a telephony server protocol.
  /// </summary>
  public class TServerConfiguration : ProtocolConfiguration
  {
    public TServerConfiguration(string name) : base(name) { }

    protected internal override ClientChannel CreateProtocol(Endpoint endpoint)
    {
      return new TServerProtocol(endpoint);
    }
  }
}
