using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Connection.Configuration;
using System;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// EndPointConfiguration
    /// </summary>
    internal class EndPointConfiguration : IEndPointConfiguration
    {
        #region Implementation of IEndPointConfiguration

        /// <summary>
        /// Gets or sets the name of the endpoint.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the endpoint URI.
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        public Uri Uri
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the endpoint connection configuration.
        /// </summary>
        /// <value>
        /// The connection configuration.
        /// </value>
        public KeyValueConfiguration KeyValueConfiguration
        {
            get;
            set;
        }

        #endregion
    }
}
