using System;
using System.Net;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// A network connection: opened and closed by its owner, it sends messages through its packager
  /// and transport and reports its state changes through the Opened and Closed events.
  /// </summary>
  public interface IConnection
  {
    event EventHandler Opened;
    event EventHandler Closed;

    string Uri { get; }
    string Host { get; }
    int Port { get; }
    ConnectionState State { get; }

    void Open();
    void Close();
    void ForceClose();
    void Configure(IConnectionConfiguration config);
    void SetContext(ConnectionContext ctx);

    IMessagePackager MessagePackager { get; set; }
    IMessageTransport MessageTransport { get; set; }
    IInterceptor Interceptor { get; }
    IAsyncInvoker Invoker { set; }

    EndPoint RemoteEndPoint { get; }
    EndPoint LocalEndPoint { get; }

    bool HasUnsentBytes { get; }
    int UnsentBytes { get; }
  }

  /// <summary>
  /// Connection operation that carries the cause of a forced close.
  /// </summary>
  public interface IConnectionEx
  {
    void ForceClose(Exception reason);
  }

  /// <summary>
  /// The side of a connection an interceptor works with: it writes raw packets and closes the
  /// connection it belongs to.
  /// </summary>
  public interface ConnectionImpl
  {
    IConnection Connection { get; }
    void Write(byte[] buf);
    void Close(Exception e);
  }

  /// <summary>
  /// A connection that can bind its socket to a local host and port before connecting.
  /// </summary>
  public interface ILocalBindingSupportConnection
  {
    int? LocalBindingPort { get; set; }
    string LocalBindingHost { get; set; }
  }

  /// <summary>
  /// A connection whose open and close operations are limited in time.
  /// </summary>
  public interface IOpenCloseTimeoutOperationSupport
  {
    TimeSpan OpenTimeout { set; }
    TimeSpan CloseTimeout { set; }
  }

  /// <summary>
  /// Receives the changes of a managed connection configuration, before and after a value is set.
  /// </summary>
  public interface IManagedConnectionConfigurationSupport
  {
    void BeforePropertyChange(object sender, ChangeConfigurationPropertyArguments args);
    void AfterPropertyChange(object sender, ChangeConfigurationPropertyArguments args);
  }

  /// <summary>
  /// State of a connection. Connected names the open state of an accepted connection.
  /// </summary>
  public enum ConnectionState
  {
    Closed,
    Opening,
    Opened,
    Closing,
    InActive,
    Connected = Opened
  }
}
