/*
 * Serializable data holder that pairs a configuration object, identified by CMEObjectType and
 * CMEObjectDbid, with a KeyValueCollection. All three members are plain auto-properties with no
 * validation, so the collection starts null and the id starts at zero.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Utils.Lucene
{    
    [Serializable]
    internal class KVListDirectory : IKVListDirectory
    {
       /// <summary>
        /// <see cref="IKVListDirectory.CMEObjectType"/> 
        /// </summary>
        public CfgObjectType CMEObjectType
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="IKVListDirectory.CMEObjectDbid"/> 
        /// </summary>
        public int CMEObjectDbid
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="IKVListDirectory.KVDirectory"/> 
        /// </summary>
        public KeyValueCollection KVDirectory
        {
            get;
            set;
        }
    }
}
