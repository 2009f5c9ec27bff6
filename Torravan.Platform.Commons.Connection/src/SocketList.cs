using System;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Platform.Commons.Connection {
	/// <summary>
	/// Links a socket to its owner through a weak reference, so the list never keeps a connection
	/// or acceptor alive; the owner getters return null after it is collected.
	/// </summary>
	internal class SocketObject: ILockObject {
		#region private fields
		private Socket sck;
		private readonly SocketList parent;
		private bool locked;
		private WeakReference objReference;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="prnt">Owning socket list.</param>
		/// <param name="s">Socket.</param>
		/// <param name="o">Connection or acceptor owning the socket.</param>
		public SocketObject(SocketList prnt, Socket s, object o) {
			parent=prnt;
			sck=s;
			objReference=new WeakReference(o);
			locked=false;
		}

		/// <summary>
		/// Gets Socket.
		/// </summary>
		public Socket Socket {
			get { return sck; }
		}

		/// <summary>
		/// Gets CommonConnection.
		/// </summary>
		public CommonConnection CommonConnection {
			get { 
				object obj=(objReference.IsAlive ? objReference.Target : null); 
				return obj as CommonConnection;
			}
		}

		/// <summary>
		/// Gets ConnectionAcceptor.
		/// </summary>
		public ConnectionAcceptor ConnectionAcceptor {
			get { 
				object obj=(objReference.IsAlive ? objReference.Target : null);
				return obj as ConnectionAcceptor;
			}
		}

		/// <summary>
		/// Gets flag that object is locked or not.
		/// </summary>
		public bool Locked {
			get { return locked; }
		}

		/// <summary>
		/// Locks socket object.
		/// <para>Lock  prevents socket from read operations</para>
		/// </summary>
		public void Lock() {
			// The flag is set before the list is updated and outside the list's lock.
			locked=true;
			parent.LockSocket(this, true);
		}

		/// <summary>
		/// Releases socket object.
		/// <para>Release resume socket read operations</para>
		/// </summary>
		public void Release() {
			locked=false;
			parent.LockSocket(this, false);
		}
	}

	internal class SocketList: IDisposable {
		#region private fields
		private readonly ManualResetEvent evtCouldSelect;
		private readonly AutoResetEvent evtDataReady;
		private List<Socket> alRead=new List<Socket>();
		private List<Socket> alWrite=new List<Socket>();
		private readonly Hashtable map=new Hashtable();
		private readonly object writeSyncRoot=new object();
		private readonly object readSyncRoot=new object();
      #endregion

      /// <summary>
      /// The first event is set whenever there are sockets to read; the second is pulsed to wake
      /// the waiting thread.
      /// </summary>
      public SocketList(ManualResetEvent evt, AutoResetEvent ready) {
         evtCouldSelect=evt;
         evtDataReady=ready;
      }

      public void AddSocket(Socket s, CommonConnection con) {
         SocketObject so=new SocketObject(this, s, con);
         AddSocketObject(so);
      }

      public void AddSocket(Socket s, ConnectionAcceptor acc)
      {
         SocketObject so = new SocketObject(this, s, acc);
         AddSocketObject(so);
      }

		/// <summary>
		/// Adds socket to the queue.
		/// </summary>
		/// <param name="so"></param>
		public void AddSocketObject(SocketObject so) {
			// Lock order is this, then readSyncRoot, which matches LockSocket and CloseSocket and
			// avoids deadlock.
			lock (this) {
				// A socket already in the list is ignored, so its first owner is kept.
				if (map.ContainsKey(so.Socket) == false) {
					map[so.Socket]=so;
					lock (readSyncRoot) {
						alRead.Add(so.Socket);
						evtCouldSelect.Set();
						evtDataReady.Set();
					}
                }
			}
		}

		/// <summary>
		/// Gets socket from the queue.
		/// </summary>
		/// <returns>Socket or <code>null</code></returns>
		public List<Socket> GetSocketsForRead()
		{
			lock (readSyncRoot)
			{
                if (alRead == null || alRead.Count==0) return null;

                // Returns a copy so the caller can use it outside the lock.
                return new List<Socket>(alRead);
			}
		}

		/// <summary>
		/// Gets socket from the queue.
		/// </summary>
		/// <returns>Socket or <code>null</code></returns>
		public List<Socket> GetSocketsForWrite() {
			lock (writeSyncRoot) {
				if (alWrite != null && alWrite.Count>0)
				{
					// Hands the pending set to the caller and clears it; RollbackWriters puts back
					// the entries that were not served.
					List<Socket> tmp = alWrite;
					alWrite = new List<Socket>();
					return tmp;
				}
				return null;
			}
		}
					
		/// <summary>
		/// Notification that socket wants to be writed.
		/// </summary>
		/// <param name="s">Socket.</param>
		public void NeedsToWrite(Socket s)
		{
			lock (writeSyncRoot)
			{
				if (alWrite != null && !alWrite.Contains(s))
				{
					alWrite.Add(s);
				}
			}
		}

		/// <summary>
		/// Lock / unLock socket
		/// </summary>
		public void LockSocket(SocketObject s, bool block)
		{
			lock (this)
			{
				if (alRead == null) return;
				lock (readSyncRoot)
				{
					// Checked again under the inner lock in case Dispose ran between the two
					// checks.
					if (alRead == null) return;
					if (block)
					{
						alRead.Remove(s.Socket);
					}
					else if (map.ContainsKey(s.Socket))
					{
						alRead.Add(s.Socket);
					}
					if (alRead.Count>0)
					{
						evtCouldSelect.Set();
						evtDataReady.Set();
					}
				}
			}
		}

		/// <summary>
		/// Gets number of sockets in the list.
		/// </summary>
		public int Count
		{
			get { return map.Count; }
		}

		/// <summary>
		/// Gets socket object by socket.
		/// </summary>
		/// <param name="s">Socket</param>
		/// <returns>SocketObject</returns>
		public SocketObject GetSocketObject(Socket s) {
			return map[s] as SocketObject;
		}

        /// <summary>
        /// Closes and removes socket from the list.
        /// </summary>
        /// <param name="s">Socket to be closed.</param>
        public bool CloseSocket(Socket s) {
            return CloseSocket(s, true);
        }

        /// <summary>
        /// Closes and removes socket from the list.
        /// </summary>
        /// <param name="s">Socket to be closed.</param>
        public bool CloseSocket(Socket s, bool shutDown) {

            lock (this) {
                // Returns false for an unknown or already removed socket, so closing twice does
                // nothing.
                if (map == null || !map.ContainsKey(s))
                    return false;

                SocketObject so = (SocketObject)map[s];

                map.Remove(s);

                lock (readSyncRoot) {
                    if (alRead.Contains(s)) {
                        alRead.Remove(s);
                    }
                    if (alRead.Count == 0) {
                        // With nothing left to read, the select loop is allowed to block.
                        evtCouldSelect.Reset();
                    }
                }

                lock( writeSyncRoot ) {
                    if (alWrite.Contains(s)) {
                        alWrite.Remove(s);

                        CommonConnection connection = so.CommonConnection;
                        // Pending output is flushed before shutdown only when the socket was
                        // queued for write; a flush error is ignored.
                        if (s.Connected && connection != null) {
                            try {
                                connection.WritePoint.Flush();
                            }
                            catch {
                                connection = null;
                            }
                        }
                    }
                }

                // With shutDown false, or on a socket that is not connected, the socket is removed
                // but not closed.
                if (shutDown && s.Connected) {
                    try {
                        s.Shutdown(SocketShutdown.Both);
                        s.Close();
                    }
                    catch (SocketException) {
                        s.Close();
                    }
                }

                return true;
            }
        }

		/// <summary>
		/// Rolls back writers 
		/// </summary>
		/// <param name="old_writers"></param>
                public void RollbackWriters(List<Socket> old_writers) {
            if (old_writers == null) return;

            lock (writeSyncRoot) {
                foreach (Socket w in old_writers) {
                    if (w != null && w.Connected && !alWrite.Contains(w))
                        alWrite.Add(w);
                }
            }
        }

        /// <summary>
        /// Removes closed sockets.
        /// </summary>
        /// <param name="old_writers"></param>
        public void RemoveClosed(Exception e, List<Socket> old_writers) {
            // Connected sockets that were in the failed write batch are queued again, and
            // disconnected ones go to the owner's close handler, or are closed here when the owner
            // is gone.
            lock (this) {
                if (map == null || map.Count == 0) return;
                Dictionary<Socket, SocketObject> toDelete = null;

                try {
                    toDelete = new Dictionary<Socket, SocketObject>();
                    foreach (DictionaryEntry s in map) {
                        if (s.Key != null) {
                            Socket t = (Socket)s.Key;
                            if (!t.Connected) {
                                toDelete.Add(t, (SocketObject)s.Value);
                            } else if ((old_writers != null) && (old_writers.Contains(t))) {
                                NeedsToWrite(t);			// Mark it for write again.
                            }
                        }
                    }

                    foreach (KeyValuePair<Socket, SocketObject> kvp in toDelete) {
                        CommonConnection conn = kvp.Value.CommonConnection;

                        if (conn != null) {
                            conn.ProcessClosed(e);
                        } else {
                            CloseSocket(kvp.Key);
                        }
                    }
                } catch (Exception) {

                    if (toDelete != null) toDelete.Clear();
                }
            }
        }

		#region IDisposable implementation
		/// <summary>
		/// Cleanup.
		/// </summary>
		public void Dispose() {
			lock (this) {
				map.Clear();
				lock (readSyncRoot) {
					alRead.Clear();
                    // After disposal, lists that are null make the write and lock methods do nothing,
                    // though CloseSocket on a known socket would fail.
                    alRead = null;
				}
				lock (writeSyncRoot) {
					alWrite.Clear();
                    alWrite = null;
				}
			}
		}
		#endregion
	}
}
