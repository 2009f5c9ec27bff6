/*
 * Holds a configuration object's type and database id together with a key-value collection, as a
 * serializable IKVListDirectory whose three properties are plain get/set wrappers with no checks.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    [System.Serializable()]
    class KVListDirectory : IKVListDirectory
    {
        private CfgObjectType _cmeObjectType;

        public CfgObjectType CMEObjectType
        {
            get { return _cmeObjectType; }
            set { _cmeObjectType = value; }
        }

        private int _cmeObjectDbid;

        public int CMEObjectDbid
        {
            get { return _cmeObjectDbid; }
            set { _cmeObjectDbid = value; }
        }


        /// <summary>
        /// Starts null; nothing in this class creates or copies the collection, so the setter
        /// stores whatever reference it is given.
        /// </summary>
        private KeyValueCollection _kvDirectory;

        public KeyValueCollection KVDirectory
        {
            get { return _kvDirectory; }
            set { _kvDirectory = value; }
        }


    }
}
