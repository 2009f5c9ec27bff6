using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using System.Windows.Forms;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Base SIP Endpoint service to test the functionality of the Torravan.SIPEndpoint package
    /// </summary>
    public class BaseServiceSIPEndpoint : Form
    {
        private ILogger _logger;

        /// <summary>
        /// Protected so derived endpoint services can set and read them.
        /// </summary>
        protected bool _isHttpService;
        protected Dictionary<string, string> _options;

        public BaseServiceSIPEndpoint(ILogger logger)
        {
            // A null logger is accepted, and _logger then stays null, so any later use must check
            // it.
            if (logger != null)
            {
                _logger = logger.CreateChildLogger("BaseServiceSIPEndpoint");
                _logger.Debug("BaseServiceSIPEndpoint()");
            }
        }
    }
}
