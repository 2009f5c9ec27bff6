/*
 * Distinguishes two data stream kinds, Broadcast as 0 and Unicast as 1.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// DataStreamType enum 
	/// </summary>
	public enum DataStreamType
	{
        Broadcast = 0,

        Unicast = 1
	}
}
