using System.Collections.Generic;
using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Extensions
{
  /// <summary>
  /// A dictionary shared between the thread that sends a request and the one its answer comes on.
  /// </summary>
  public interface IThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
  {
  }

  /// <summary>
  /// A dictionary whose operations run one at a time.
  /// </summary>
  public class ThreadSafeDictionary<TKey, TValue> : SafeIDictionary<TKey, TValue>, IThreadSafeDictionary<TKey, TValue>
  {
    public ThreadSafeDictionary() : base(new Dictionary<TKey, TValue>()) { }
    public ThreadSafeDictionary(int capacity) : base(new Dictionary<TKey, TValue>(capacity)) { }
  }
}
