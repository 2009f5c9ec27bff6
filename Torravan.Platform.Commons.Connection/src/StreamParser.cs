using System;
using System.IO;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Cuts the bytes a connection receives into packets. Each packet is a 4-byte big-endian length
  /// followed by that many bytes. The connection's interceptor tells the length of the next packet
  /// and may consume packets of its own (ADDP); every other packet is a message body that a
  /// producer parses into the connection's packager. A message longer than one packet comes as a
  /// header packet holding the extension tag and the total body length, then packets whose bodies
  /// are joined until that length is reached.
  /// </summary>
  public class StreamParser : AbstractLogEnabled, IDisposable
  {
    private readonly ConnectionBase connection;
    private readonly IMessageProducerFactory producerFactory;
    private readonly NoInterceptor defaultInterceptor = new NoInterceptor();
    private ShiftByteArrayOutputStream stream;
    private MemoryStream extendedBody;
    private int extendedLength;

    public StreamParser(ConnectionBase connection, IMessageProducerFactory producerFactory)
    {
      this.connection = connection;
      this.producerFactory = producerFactory;
      stream = new ShiftByteArrayOutputStream(connection.GetEncoding());
    }

    public void ProcessBytes(byte[] b, int offset, int len)
    {
      stream.Write(b, offset, len);
      while (stream.Size() > 0)
      {
        IInterceptor interceptor = connection.Interceptor ?? defaultInterceptor;
        int packetLength = interceptor.GetPacketLength(stream);
        if (packetLength == 0)
        {
          return;
        }
        if (packetLength < 0)
        {
          throw new InvalidPacketSizeException("Invalid packet length");
        }
        if (stream.Size() < packetLength)
        {
          return;
        }
        if (interceptor.ProcessPacket(stream, packetLength))
        {
          continue;
        }
        byte[] body = new byte[packetLength - 4];
        Buffer.BlockCopy(stream.GetBuffer(), stream.GetBufferOffset + 4, body, 0, body.Length);
        stream.ShiftBack(packetLength);
        OnPacket(body);
      }
    }

    private void OnPacket(byte[] body)
    {
      if (extendedBody != null)
      {
        extendedBody.Write(body, 0, body.Length);
        if (extendedBody.Length >= extendedLength)
        {
          byte[] message = extendedBody.ToArray();
          extendedBody = null;
          Parse(message);
        }
        return;
      }
      if (IsExtendedHeader(body))
      {
        extendedLength = CommonMessageProducerImpl.GetInt(body, Constants.ExtendedPacketTagLength);
        extendedBody = new MemoryStream(extendedLength);
        return;
      }
      Parse(body);
    }

    private static bool IsExtendedHeader(byte[] body)
    {
      if (body.Length != Constants.ExtendedPacketTagLength + 4)
      {
        return false;
      }
      for (int i = 0; i < Constants.ExtendedPacketTagLength; i++)
      {
        if (body[i] != (byte)Constants.ExtendedPacketTag[i])
        {
          return false;
        }
      }
      return true;
    }

    private void Parse(byte[] message)
    {
      IMessageProducer producer = producerFactory.Create(message, 0, message.Length, connection.MessagePackager);
      try
      {
        producer.Parse();
      }
      finally
      {
        IDisposable disposable = producer as IDisposable;
        if (disposable != null)
        {
          disposable.Dispose();
        }
      }
    }

    public void Dispose()
    {
      if (stream != null)
      {
        stream.Dispose();
      }
      stream = null;
      extendedBody = null;
    }
  }
}
