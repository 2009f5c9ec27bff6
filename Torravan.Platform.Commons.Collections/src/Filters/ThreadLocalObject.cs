/*
 * Keeps one object per managed thread in a static synchronized Hashtable keyed by thread id, and
 * ThreadLocalInteger stores its count in that single slot. Every ThreadLocalInteger on a thread
 * therefore reads and changes the same value.
 */
using System.Collections;
using System.Threading;

namespace Torravan.Platform.Commons.Collections.Filters
{
  internal sealed class ThreadLocalObject
  {
    private ThreadLocalObject() {}
    public static object Target
    {
      // Hashtable's indexer returns null for a missing key, so a thread with no entry reads null.
      get {return map[Thread.CurrentThread.ManagedThreadId];}
      set
      {
        if (value == null)
        {
          map.Remove(Thread.CurrentThread.ManagedThreadId);
          return;
        }
        map[Thread.CurrentThread.ManagedThreadId] = value;
      }
    }
    static readonly Hashtable map = Hashtable.Synchronized(new Hashtable());
  }

  
  internal class ThreadLocalInteger
  {
    public static implicit operator int(ThreadLocalInteger t)
    {
      object val = ThreadLocalObject.Target;
      if (val == null) return 0;
      return (int)val;
    }
    public static ThreadLocalInteger operator ++(ThreadLocalInteger t)
    {
      t.Increment();
      return t;
    }
    public static ThreadLocalInteger operator --(ThreadLocalInteger t)
    {
      t.Decrement();
      return t;
    }

    public int Increment()
    {
      object val = ThreadLocalObject.Target;
      int intVal = 0;
      if (val != null)
      {
        intVal = (int)val;
      }
      ThreadLocalObject.Target = ++intVal;
      return intVal;
    }
    public int Decrement()
    {
      object val = ThreadLocalObject.Target;
      int intVal = 0;
      if (val != null)
      {
        intVal = (int)val;
      }
      // When the count reaches zero, the entry is removed instead of storing 0, and the int
      // conversion reads the missing entry as 0.
      --intVal;
      if (intVal == 0)
      {
        ThreadLocalObject.Target = null;
      }
      else
      {
        ThreadLocalObject.Target = intVal;
      }
      return intVal;
    }
  }
}
