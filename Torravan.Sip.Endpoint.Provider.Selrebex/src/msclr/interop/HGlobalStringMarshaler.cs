/*
 * Copies a managed string into unmanaged HGlobal memory as null-terminated UTF-16, writes that
 * buffer's address through the caller's pointer, and frees the buffer when disposed. The written
 * pointer stays valid only until Dispose runs, and both Dispose paths end in FreeString.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class HGlobalStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// The caller must pass a writable char* slot, since the constructor stores the new address
        /// into it.
        /// </summary>
        public unsafe HGlobalStringMarshaler(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void Destroy()
        {
            FreeString();
        }

        private void FreeString()
        {
            // Zeroing the handle after freeing makes any later Dispose a no-op instead of a second
            // free.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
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
                FreeString();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
