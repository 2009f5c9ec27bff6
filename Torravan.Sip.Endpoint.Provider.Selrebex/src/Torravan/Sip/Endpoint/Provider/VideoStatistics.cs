/*
 * Mirrors the audio statistics wrapper for video: two dictionaries, local and remote, are kept by
 * reference and handed back unchanged through the Local and Remote properties.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Sip.Endpoint.Provider
{
    public class VideoStatistics
    {
        private Dictionary<string, object> local;
        private Dictionary<string, object> remote;

        /// <summary>
        /// Arguments are kept as passed, uncopied and unchecked, so a null here comes back out of
        /// the matching property.
        /// </summary>
        internal VideoStatistics(Dictionary<String, Object> local, Dictionary<String, Object> remote)
        {
            this.local = local;
            this.remote = remote;
        }

        public IDictionary<string, object> Local
        {
            get { return this.local; }
        }
        public IDictionary<string, object> Remote
        {
            get { return this.remote; }
        }
    }
}
