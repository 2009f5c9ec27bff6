using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Listens on a host and port for a server. The selector thread accepts the incoming sockets and
  /// hands them to <see cref="HandleConnection"/>, which wraps each one (after the TLS handshake
  /// when TLS is on) in a server-side connection that is not yet reading, and raises
  /// NewConnection with it. Accept failures are raised through Error.
  /// </summary>
  public class ConnectionAcceptor : AbstractLogEnabled, IDisposable
  {
    private const int HandshakeTimeout = 30000;

    private readonly TlsServerSupport tlsProperties;
    private readonly object sync = new object();
    private string host;
    private int port;
    private Socket listener;
    private SelectorManager selector;
    private volatile bool accepting;

    public event EventHandler NewConnection;
    public event EventHandler Error;

    public ConnectionAcceptor(TlsServerSupport tlsProperties)
    {
      this.tlsProperties = tlsProperties ?? new TlsServerSupport();
      this.tlsProperties.SetAcceptor(this);
    }

    public TlsServerSupport TlsProperties
    {
      get { return tlsProperties; }
    }

    public bool IsAccepting
    {
      get { return accepting; }
    }

    /// <summary>
    /// The address the listening socket is bound to, or null when it is not listening.
    /// </summary>
    public EndPoint LocalEndPoint
    {
      get
      {
        Socket s = listener;
        try
        {
          return s == null ? null : s.LocalEndPoint;
        }
        catch (ObjectDisposedException)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Sets where to listen; an empty host listens on every local address, port 0 on a free port.
    /// </summary>
    public void SetUri(string host, int port)
    {
      this.host = host;
      this.port = port;
    }

    public void Configure(IConnectionConfiguration config)
    {
      if (config != null)
      {
        tlsProperties.Configure(config);
      }
    }

    public void StartAccepting()
    {
      lock (sync)
      {
        if (accepting)
        {
          return;
        }
        IPAddress address = ResolveAddress(host);
        Socket s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try
        {
          s.Bind(new IPEndPoint(address, port));
          s.Listen((int)SocketOptionName.MaxConnections);
        }
        catch
        {
          s.Close();
          throw;
        }
        listener = s;
        selector = SelectorManager.GetSelectorManager(Logger.CreateChildLogger("Selector"));
        accepting = true;
        selector.AddSocket(s, this);
        if (Logger.IsDebugEnabled)
        {
          Logger.DebugFormat("Accepting connections on {0}", s.LocalEndPoint);
        }
      }
    }

    private static IPAddress ResolveAddress(string host)
    {
      if (string.IsNullOrEmpty(host))
      {
        return IPAddress.Any;
      }
      IPAddress address;
      if (IPAddress.TryParse(host, out address))
      {
        return address;
      }
      foreach (IPAddress candidate in Dns.GetHostAddresses(host))
      {
        if (candidate.AddressFamily == AddressFamily.InterNetwork)
        {
          return candidate;
        }
      }
      return Dns.GetHostAddresses(host)[0];
    }

    /// <summary>
    /// Called by the selector thread for each accepted socket.
    /// </summary>
    internal void HandleConnection(Socket socket)
    {
      if (!accepting)
      {
        socket.Close();
        return;
      }
      CommonConnection connection;
      try
      {
        if (tlsProperties.Enabled)
        {
          SslStream ssl = new SslStream(new NetworkStream(socket, false), false, tlsProperties.CertificateValidationCallback);
          tlsProperties.Authenticate(ssl, TimeSpan.FromMilliseconds(HandshakeTimeout));
          connection = new CommonConnection(socket, ssl, tlsProperties, false);
        }
        else
        {
          connection = new CommonConnection(socket, false);
        }
        connection.IsServerConnection = true;
        connection.EnableLogging(Logger.CreateChildLogger("CommonConnection"));
      }
      catch (Exception e)
      {
        if (Logger.IsWarnEnabled)
        {
          Logger.Warn("Incoming connection has failed", e);
        }
        socket.Close();
        FireError(e);
        return;
      }

      EventHandler handler = NewConnection;
      if (handler != null)
      {
        handler(this, new NewConnectionArgs(connection));
      }
    }

    private void FireError(Exception e)
    {
      EventHandler handler = Error;
      if (handler != null)
      {
        handler(this, new ConnectionEventArgs(null, e));
      }
    }

    /// <summary>
    /// Stops listening. Connections already accepted stay open.
    /// </summary>
    public void Close()
    {
      Socket s;
      SelectorManager manager;
      lock (sync)
      {
        if (!accepting)
        {
          return;
        }
        accepting = false;
        s = listener;
        manager = selector;
        listener = null;
        selector = null;
      }
      if (manager != null)
      {
        manager.RemoveSocket(s, false);
        manager.Release();
      }
      s.Close();
    }

    public void Dispose()
    {
      Close();
      NewConnection = null;
      Error = null;
    }
  }
}
