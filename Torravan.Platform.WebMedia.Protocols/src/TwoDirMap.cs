/*
 * Keeps a key-to-value Hashtable and a value-to-key Hashtable in step, so either side can be
 * looked up; a missing entry yields null.
 */
using System;
using System.Collections;

namespace Torravan.Platform.WebMedia.Protocols
{
	internal class TwoDirMap : IDisposable
	{
		public int Count { get { return key_val.Count; } }

		public object GetValue( object key )
		{
			return key_val[ key ];
		}

		public object GetKey( object val )
		{
			return val_key[ val ];
		}

		public void Add( object key, object val )
		{
			// Overwrites silently: Add(1,"a") followed by Add(1,"b") leaves "a" still mapped back
			// to 1.
			key_val[ key ] = val;
			val_key[ val ] = key;
		}

		private Hashtable key_val = new Hashtable();
		private Hashtable val_key = new Hashtable();

		#region IDisposable

		private bool disposing = false;
		public void Dispose()
		{
			if ( !disposing )
			{
				disposing = true;
				key_val.Clear(); key_val = null;
				val_key.Clear(); val_key = null;
				GC.SuppressFinalize( this );
			}
		}

		#endregion
	}
}
