/*
 * Holds a native sbyte pointer and releases it through the dispose pattern, where both the
 * disposing and non-disposing branches hand it to Module1.bgo and then clear it.
 */
using System;
using System.Runtime.ExceptionServices;

namespace msclr.interop
{
    internal unsafe class NativeBuffer : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        private void Destroy()
        {
            FreeBuffer();
        }

        private void FreeBuffer()
        {
            // Every Dispose path reaches this call, with disposing true or false.
            Module1.bgo((void*)_ptr);
            // Once cleared, a repeated Dispose passes null to Module1.bgo instead of the old
            // address.
            _ptr = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                FreeBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
