using System;
using System.Security.Cryptography.X509Certificates;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    /// <summary>
    /// Event data carrying the certificate a client presented on an HTTP connection.
    /// </summary>
    public class HTTPConnectionEventArgs : EventArgs
    {

        /// <summary>
        /// Initializes a new instance of the HTTPConnectionEventArgs class.
        /// </summary>
        public HTTPConnectionEventArgs(
            X509Certificate2 clientCertificate)
        {
            // Stored as given with no null check, so ClientCertificate may be null when no
            // certificate was supplied.
            _clientCertificate = clientCertificate;
        }

        /// <summary>
        /// Gets the client certificate.
        /// </summary>
        public X509Certificate2 ClientCertificate
        {
            get
            {
                return _clientCertificate;
            }
        }
        
        /// <summary>
        /// Private store for the client certificate
        /// </summary>
        private X509Certificate2 _clientCertificate;

    }
}
