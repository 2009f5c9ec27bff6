/*
 * Calls Initialize or Dispose only when the object implements IInitializable or IDisposable.
 * Otherwise, including null, nothing happens.
 */
using System;

namespace Torravan.Sip.Endpoint
{
    internal static class Utilities
    {
        public static void Initialize(object obj)
        {
            var initializable = obj as IInitializable;
            if (initializable != null)
            {
                initializable.Initialize();
            }
        }

        public static void Dispose(object obj)
        {
            var disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
