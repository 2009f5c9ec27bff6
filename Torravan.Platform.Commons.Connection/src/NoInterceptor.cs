/*
 * Frames packets by a 4-byte big-endian length prefix, while commands are rejected and configure,
 * start and dispose do nothing. The stream overload reads the stream's buffer and hands it to the
 * array overload, and ProcessPacket always returns false.
 */
namespace Torravan.Platform.Commons.Connection
{
  using System;

  using Torravan.Platform.Commons.Logging;
  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Connection.Configuration;

  public class NoInterceptor : AbstractLogEnabled, IInterceptorProvider, IInterceptor
  {
    public virtual void ExecuteCommand(ICommand command)
    {
      throw new Exception("no interceptor is set");
    }

    /// <summary>
    /// Configure the interceptor.
    /// </summary>
    /// <param name="config">
    /// The connection configuration.
    /// </param>
    public virtual void Configure(IConnectionConfiguration config)
    {
    }

    /// <summary>
    /// Start the interceptor.
    /// </summary>
    public virtual void Start()
    {
    }

    public virtual void Dispose()
    {
    }

    public virtual int GetPacketLength(byte[] buffer, int offset, int len)
    {
      // A result of 0 means the length header has not fully arrived yet.
      if (len < 4)
        return 0;
      // Example: bytes 00 00 01 00 give l = 256, so 260 is returned, counting the prefix itself.
      long l = ((long)buffer[offset] << 24 & 0xff000000L)
        + ((long)buffer[offset + 1] << 16 & 0xff0000)
        + ((long)buffer[offset + 2] << 8 & 0xff00)
        + ((long)buffer[offset + 3] & 0xff);
      // A declared body longer than 0x3FFC bytes yields -1.
      if (l < 0L || l > 0x00003FFC)
        return -1;
      return (int)l + 4;
    }
    public virtual int GetPacketLength(ShiftByteArrayOutputStream stream)
    {
      // A null stream is treated like one without a complete header.
      if (stream == null)
        return 0;
      int sz = stream.Size();
      if (sz < 4)
        return 0;
      byte[] buf = stream.GetBuffer();
      return GetPacketLength(buf, stream.GetBufferOffset, sz);
    }

    public virtual bool ProcessPacket(ShiftByteArrayOutputStream stream, int len)
    {
      return false;
    }
  }

}
