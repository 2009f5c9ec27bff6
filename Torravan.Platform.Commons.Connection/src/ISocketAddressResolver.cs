using System;
using System.Collections.Generic;
using System.Net;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Custom name resolution for client connections: gives the addresses to try for a host.
  /// </summary>
  public interface ISocketAddressResolver
  {
    List<IPEndPoint> Resolve(IAddressResolutionRequest request);
  }

  /// <summary>
  /// What a resolver is asked: the host and port, the resolver parameters set on the channel, the
  /// string attributes of the connection context (by name), and the limits of the lookup.
  /// </summary>
  public interface IAddressResolutionRequest
  {
    string Host { get; }
    int Port { get; }
    IDictionary<string, object> Parameters { get; }
    string this[string name] { get; }
    Logging.ILogger Logger { get; }
    ICancellationToken CancellationToken { get; }
    TimeSpan? TimeOut { get; }
  }
}
