using System;

namespace Torravan.Sip.Endpoint.Provider
{
    /// <summary>
    /// Nothing is validated here, and name and driverName stay null until assigned.
    /// </summary>
    public class VideoDevice
    {
        public string name; /// Video capture device name
        public string driverName; /// Video capture device driver name
        public Int32 id; /// Video capture device ID
    }
}
