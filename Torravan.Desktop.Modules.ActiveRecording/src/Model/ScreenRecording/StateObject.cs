/*
 * Groups a socket, a fixed 1024-byte read buffer and an in-memory stream into one object that can
 * carry state between socket read calls.
 */
using System.IO;
using System.Net.Sockets;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    public class StateObject
    {
        public Socket workSocket = null;
	
		public const int BufferSize = 1024;
		
        public byte[] buffer = new byte[BufferSize];
        /// <summary>
        /// A MemoryStream grows as needed, so it can gather data across several buffer-sized reads.
        /// </summary>
        public Stream stream = new MemoryStream();
    }
}
