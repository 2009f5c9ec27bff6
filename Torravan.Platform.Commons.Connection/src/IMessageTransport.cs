using System;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Callbacks that build or take apart one message, attribute by attribute. The object each call
  /// returns is the state passed to the next call for the same message.
  /// </summary>
  public interface IMessageStructureHandler
  {
    object OnNewMessage(object state, int messageId);
    object OnAttribute(object state, string id, string value);
    object OnAttribute(object state, string id, int value);
    object OnAttribute(object state, string id, byte[] value);
    object OnAttribute(object state, string id, long value);
    object OnRawAttribute(object state, string attributeId, object value);
    object OnMessageEnd(object state);
  }

  /// <summary>
  /// Wire side of a connection: encodes the messages it is fed through the structure callbacks
  /// and parses the bytes the connection receives.
  /// </summary>
  public interface IMessageTransport : IMessageStructureHandler
  {
    void SetConnection(ConnectionBase connection);
    void ProcessData(byte[] b, int offset, int len);
  }

  /// <summary>
  /// Message side of a connection: turns message objects into transport calls and builds message
  /// objects from the callbacks of the parser.
  /// </summary>
  public interface IMessagePackager : IMessageStructureHandler
  {
    void SendMessage(object message);
    void SetConnection(ConnectionBase connection);
    void Configure(IConnectionConfiguration config);
  }

  /// <summary>
  /// Parses one received packet and feeds it to a packager.
  /// </summary>
  public interface IMessageProducer
  {
    void Parse();
  }

  /// <summary>
  /// Creates the producer that parses the packet at <c>pos</c> of <c>len</c> bytes.
  /// </summary>
  public interface IMessageProducerFactory
  {
    IMessageProducer Create(byte[] b, int pos, int len, IMessagePackager packager);
  }

  /// <summary>
  /// A transport that reports its parsing time to a performance counter.
  /// </summary>
  public interface IParsingPerformanceEnabled
  {
    void SetPerformanceCounter(System.Diagnostics.PerformanceCounter cntr);
  }

  /// <summary>
  /// Destination of encoded bytes.
  /// </summary>
  public interface IWritePoint
  {
    void Write(byte[] bytes, int offset, int len);
    void Flush();
  }

  /// <summary>
  /// Write point of a socket connection that can stop reading from the socket.
  /// </summary>
  public interface ISocketReadWritePoint
  {
    bool ContinuouslyReading { get; set; }
  }

  /// <summary>
  /// Creates the stream a socket connection reads and writes through.
  /// </summary>
  public interface IStreamFactory
  {
    System.IO.Stream CreateStream(System.Net.Sockets.Socket sck);
  }

  /// <summary>
  /// A command an interceptor runs on request.
  /// </summary>
  public interface ICommand
  {
    void Execute();
  }

  /// <summary>
  /// Sees the raw packets of a connection before they are parsed: it tells the length of the next
  /// packet and may consume packets of its own protocol. It is configured with the connection.
  /// </summary>
  public interface IInterceptor
  {
    void Configure(IConnectionConfiguration config);
    void ExecuteCommand(ICommand command);
    int GetPacketLength(byte[] buffer, int offset, int len);
    int GetPacketLength(ShiftByteArrayOutputStream stream);
    bool ProcessPacket(ShiftByteArrayOutputStream stream, int len);
  }

  /// <summary>
  /// Interceptor that a connection starts and releases.
  /// </summary>
  public interface IInterceptorProvider : IInterceptor
  {
    void Start();
    void Dispose();
  }

  /// <summary>
  /// Serialises the processing of a socket's data: while locked, the socket is not read.
  /// </summary>
  internal interface ILockObject
  {
    bool Locked { get; }
    void Lock();
    void Release();
  }

  /// <summary>
  /// Lets a long operation, such as a name lookup, see that it was cancelled.
  /// </summary>
  public interface ICancellationToken
  {
    bool IsCanceled { get; }
  }
}
