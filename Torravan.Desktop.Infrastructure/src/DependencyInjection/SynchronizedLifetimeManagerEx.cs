/*
 * Gives Unity lifetime managers a lock that a failed lookup leaves held. GetValue enters a monitor
 * and releases it only when a value exists, so a caller that finds null keeps the lock until it
 * stores a value through SetValue or Recover is called after a failed build.
 */
using System.Threading;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Utility;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    public abstract class SynchronizedLifetimeManagerEx
       : LifetimeManager, IRequiresRecovery
  {
      private readonly object lockObj = new object();
      /// <summary>
      /// This volatile flag records that GetValue left the monitor held, so TryExit releases it at
      /// most once.
      /// </summary>
      private volatile bool hasMonitorEntered = false;

      protected abstract object SynchronizedGetValue();
      protected abstract void SynchronizedSetValue(object newValue);

      public override object GetValue()
      {
          Monitor.Enter(lockObj);
          hasMonitorEntered = true;
          object val = SynchronizedGetValue();
            if (val != null)
            {
              hasMonitorEntered = false;
              Monitor.Exit(lockObj);
          }

          return val;
      }

      public override void SetValue(object newValue)
      {
          SynchronizedSetValue(newValue);
          TryExit();
      }

      public override void RemoveValue()
      {
      }

      public void Recover()
      {
          TryExit();
      }

      private void TryExit()
      {
          if (hasMonitorEntered)
          {
            hasMonitorEntered = false;
            Monitor.Exit(lockObj);
          }
      }
    }
}
