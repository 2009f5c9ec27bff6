/*
 * Holds the local and remote audio statistics dictionaries that internal code hands in, and
 * returns those same instances through its properties, so callers read and can change the stored
 * maps.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Sip.Endpoint.Provider
{
    public class AudioStatistics
    {
        Dictionary<string, object> local;
        Dictionary<string, object> remote;

        /// <summary>
        /// References are stored as given, with no copy and no null check.
        /// </summary>
        internal AudioStatistics(Dictionary<String, Object> local, Dictionary<String, Object> remote)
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
