using System;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.ApplicationBlocks.WarmStandby
{
  /// <summary>
  /// A protocol's primary and backup endpoints, the milliseconds to wait before trying again
  /// after both failed, and how many such rounds to try.
  /// </summary>
  public class WarmStandbyConfiguration
  {
    public WarmStandbyConfiguration(Endpoint activeEndpoint, Endpoint standbyEndpoint)
    {
      ActiveEndpoint = activeEndpoint;
      StandbyEndpoint = standbyEndpoint;
      Timeout = 10000;
      Attempts = 1;
    }

    public Endpoint ActiveEndpoint { get; set; }

    public Endpoint StandbyEndpoint { get; set; }

    public int Timeout { get; set; }

    public short Attempts { get; set; }
  }

  /// <summary>
  /// Once started, opens a protocol and switches it to its backup endpoint when the primary is
  /// lost, and back, by the configuration applied to it; after Attempts rounds that opened
  /// neither it stops trying.
  /// </summary>
  public class WarmStandbyService : AbstractLogEnabled
  {
    private readonly ClientChannel channel;
    private WarmStandbyConfiguration configuration;

    public WarmStandbyService(ClientChannel channel)
    {
      this.channel = channel;
    }

    public void ApplyConfiguration(WarmStandbyConfiguration configuration)
    {
      this.configuration = configuration;
    }

    public void StartMonitoring()
    {
      var endpoints = configuration.StandbyEndpoint == null ? new[] { configuration.ActiveEndpoint } : new[] { configuration.ActiveEndpoint, configuration.StandbyEndpoint };
      var standby = new Standby.WarmStandby(channel.Endpoint.Name, channel, endpoints);
      standby.EnableLogging(Logger);
      standby.Configuration.RetryDelay = new[] { configuration.Timeout };
      standby.AllEndpointsTriedUnsuccessfully += (sender, e) =>
      {
        if (((Standby.WSAllTriedUnsuccessfullyEvent)e).RetryNumber + 1 >= configuration.Attempts) standby.Close();
      };
      standby.AutoRestore();
    }
  }
}
