using System;

using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	/// <summary>
	/// Describes client capabilities identifier.
	/// </summary>
	[Flags]
    public enum ClientCapabilities : int
	{
		/// <summary>
		/// None of the flags set.
		/// </summary>
		None                           = 0x00000000,
		/// <summary>
		/// Client understant EventLargeKVLists.
		/// </summary>
		LargeKvListsInDataStreams      = 0x00000001,
        /// <summary>
        /// Client understands EventPackageStatistics.
        /// </summary>
        PackagedStatisticsSupport      = 0x00000002,
        /// <summary>
        /// Client can handle the new format of DnStatusEx structure (with MediaCapacityInfoCollection).
        /// </summary>
        MultimediaDevicesSupport       = 0x00000004
	};
}
