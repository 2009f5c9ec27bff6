/*
 * Keeps one object for this lifetime manager, reading and writing it under the base class's lock,
 * and disposes that object when the value is removed or the manager is disposed.
 */
using System;
using Microsoft.Practices.Unity;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.Utility;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    public class ContainerControlledLifetimeManagerEx : SynchronizedLifetimeManagerEx, IDisposable
   {
      private object value;

      protected override object SynchronizedGetValue()
      {
         return value;
      }

      protected override void SynchronizedSetValue(object newValue)
      {
         value = newValue;
      }

      public override void RemoveValue()
      {
         Dispose();
      }

      public void Dispose()
      {
         Dispose(true);
      }

      protected void Dispose(bool disposing)
      {
         if (value != null)
         {
            if (value is IDisposable)
            {
               ((IDisposable) value).Dispose();
            }

            // Clearing the field means a repeated RemoveValue or Dispose finds nothing and
            // disposes nothing twice.
            value = null;
         }
      }
      }
  }
