/*
 * Two hashtables kept in step so lookups work both ways. Add overwrites in each direction but
 * leaves old reverse entries: after Add(1, "a") and Add(1, "b"), GetKey("a") still returns 1.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Routing.Protocols
{
    internal class TwoDirMap : IDisposable
    {
        private Hashtable key_val = new Hashtable();
        private Hashtable val_key = new Hashtable();
        private bool disposing = false;

        public int Count
        {
            get { return key_val.Count; }
        }

        public object GetValue(object key)
        {
            return key_val[key];
        }

        public object GetKey(object val)
        {
            return val_key[val];
        }

        public void Add(object key, object val)
        {
            key_val[key] = val;
            val_key[val] = key;
        }

        /// <summary>
        /// Clears and drops both tables, so any later call throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (disposing)
                return;
            disposing = true;
            key_val.Clear();
            key_val = null;
            val_key.Clear();
            val_key = null;
            GC.SuppressFinalize(this);
        }
    }
}
