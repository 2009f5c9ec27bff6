using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// ActionDataType enum 
	/// </summary>
	public enum ActionDataType
	{
        /// <summary>
        /// Do not store any call data.
        /// </summary>
        NoData = 0,

        /// <summary>
        /// Store call data in accordance with type of action type.
        /// </summary>
        CallData = 1
	}
}
