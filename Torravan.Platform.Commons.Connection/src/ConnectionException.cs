using System;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// A connection could not be opened, used or closed.
  /// </summary>
  [Serializable]
  public class ConnectionException : PlatformException
  {
    public ConnectionException()
    {
    }

    public ConnectionException(string msg) : base(msg)
    {
    }

    public ConnectionException(string msg, Exception e) : base(msg, e)
    {
    }

    protected ConnectionException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  /// <summary>
  /// TLS of a connection failed or its settings were changed at the wrong time.
  /// </summary>
  [Serializable]
  public class ConnectionSSLException : ConnectionException
  {
    public ConnectionSSLException(string msg) : base(msg)
    {
    }

    public ConnectionSSLException(string msg, Exception e) : base(msg, e)
    {
    }

    protected ConnectionSSLException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  /// <summary>
  /// A connection was closed at once, without the orderly close sequence.
  /// </summary>
  [Serializable]
  public class EmergencyClosedConnectionException : ConnectionException
  {
    public EmergencyClosedConnectionException() : base("Connection was emergency closed")
    {
    }

    public EmergencyClosedConnectionException(string msg) : base(msg)
    {
    }

    protected EmergencyClosedConnectionException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  /// <summary>
  /// Arguments of the connection events: the connection and, for a close, its cause.
  /// </summary>
  public class ConnectionEventArgs : EventArgs
  {
    public ConnectionEventArgs(IConnection connection, Exception cause)
    {
      Connection = connection;
      Cause = cause;
    }

    public IConnection Connection { get; private set; }

    public Exception Cause { get; private set; }
  }

  /// <summary>
  /// Arguments of the acceptor's NewConnection event: the connection made for an accepted socket.
  /// </summary>
  public class NewConnectionArgs : EventArgs
  {
    public NewConnectionArgs(CommonConnection connection)
    {
      Connection = connection;
    }

    public CommonConnection Connection { get; private set; }
  }
}
