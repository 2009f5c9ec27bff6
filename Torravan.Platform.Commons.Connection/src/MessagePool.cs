using System;
using System.Collections;

namespace Torravan.Platform.Commons.Connection {
	/// <summary>
	/// Thread-safe FIFO of reusable message objects: GetFree takes the oldest, and SetFree appends.
	/// </summary>
	internal class MessagePool : IDisposable {

		private bool disposing; //to avoid exceptions in the GC
        private ArrayList messages = new ArrayList();

		/// <summary>
		/// Clear queue.
		/// </summary>
		public void Clear() {
			lock (messages) {
				messages.Clear();
			}
		}

		/// <summary>
		/// Get a message from the queue.
		/// </summary>
		/// <returns>Object</returns>
		public object GetFree() {
			lock (messages) {
				// An empty pool returns null, so the caller must then make a new message.
				if (messages.Count==0) return null;
                object obj = messages[0];
                messages.RemoveAt(0);
                return obj;
			}
		}

        /// <summary>
        /// Add a message to the queue.
        /// </summary>
        /// <param name="obj">Message to be added.</param>
		public void SetFree(object obj) {
			lock (messages) {
                messages.Add(obj);
			}
		}

		/// <summary>
		/// Free's allocated memory.
		/// </summary>
		public void Dispose() {
			if (!disposing) {
				disposing=true;

				// Runs without the lock, so it must not overlap with GetFree or SetFree; after it
				// runs, the list is null and every other member throws.
				for (int i=0;i<messages.Count;i++) {
					if (messages[i] is IDisposable) {
						((IDisposable)messages[i]).Dispose();
					}
				}

				messages.Clear();
				messages=null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
