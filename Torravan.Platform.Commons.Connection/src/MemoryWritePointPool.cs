using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// A write point that keeps what is written until it is copied to another write point.
  /// </summary>
  public interface IPooledWritePoint : IWritePoint
  {
    void WriteTo(IWritePoint writePoint);
  }

  /// <summary>
  /// Value that gives its own bytes for a string attribute, in the given encoding.
  /// </summary>
  public interface ISecuredHexBytesSupport
  {
    byte[] GetSecuredHexBytes(Encoding encoding);
  }

  /// <summary>
  /// Reuses memory write points: Get takes one (empty) and Leave gives it back.
  /// </summary>
  public static class MemoryWritePointPool
  {
    private static readonly Stack<MemoryWritePoint> free = new Stack<MemoryWritePoint>();

    public static IPooledWritePoint Get()
    {
      lock (free)
      {
        if (free.Count > 0)
        {
          return free.Pop();
        }
      }
      return new MemoryWritePoint();
    }

    public static void Leave(IPooledWritePoint writePoint)
    {
      MemoryWritePoint point = writePoint as MemoryWritePoint;
      if (point == null)
      {
        return;
      }
      point.Clear();
      lock (free)
      {
        free.Push(point);
      }
    }

    private sealed class MemoryWritePoint : IPooledWritePoint
    {
      private readonly MemoryStream buffer = new MemoryStream();

      public void Write(byte[] bytes, int offset, int len)
      {
        buffer.Write(bytes, offset, len);
      }

      public void Flush()
      {
      }

      public void WriteTo(IWritePoint writePoint)
      {
        writePoint.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
      }

      public void Clear()
      {
        buffer.SetLength(0);
      }
    }
  }
}
