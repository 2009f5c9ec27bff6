/*
 * Keeps, per protocol name, the class and attribute names hidden from logs in an
 * AttributesLogHiddenList, and calls one optional handler per protocol when these change. Hide,
 * Set and Unhide each lock the configuration table, create the protocol's list on first use,
 * increment the version and call the handler inside that lock. The handler gets true for each
 * attribute that becomes hidden and false for each that is shown. GetHiddenList and
 * GetHiddenAttributes take the same lock to read a protocol's list or one class's set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// attributeHidden is true when the attribute was added to the hidden set and false when it was
    /// removed; each call covers one attribute.
    /// </summary>
    public delegate void LogHiddenAttributesChanged(bool attributeHidden, string protocolName, string className, string attributeName);
}

namespace Torravan.Platform.Commons.Protocols.Internal
{
    public sealed class LogHiddenAttributes
    {
        /// <summary>
        /// Maps protocol name to its AttributesLogHiddenList; every access locks on this table
        /// itself.
        /// </summary>
        private readonly Hashtable _configuration = new Hashtable();
        private readonly Hashtable _configurationChangedHandlers = new Hashtable();
        /// <summary>
        /// Incremented by every Hide, Set and Unhide call, whether or not the stored names actually
        /// changed.
        /// </summary>
        private int _version;

        public void SetConfigurationChangedHandler(string protocolName, LogHiddenAttributesChanged handler){
            // A later call for the same protocol replaces the earlier handler rather than adding
            // to it.
            _configurationChangedHandlers[protocolName] = handler;
        }

        internal int Version
        {
            get { return _version; }
        }

        public void Hide(string protocolName, string className, string attributeName)
        {
            if(null == protocolName)
                throw new ArgumentNullException("protocolName");
            if(null == className)
                throw new ArgumentNullException("className");
            if(null == attributeName)
                throw new ArgumentNullException("attributeName");
            lock(_configuration)
            {
                AttributesLogHiddenList hiddenList = _configuration[protocolName] as AttributesLogHiddenList;
                if(null == hiddenList){
                    hiddenList = new AttributesLogHiddenList();
                    _configuration[protocolName] = hiddenList;
                }
                hiddenList.AddAttribute(className, attributeName);
                ++_version;
                // The pattern match skips notification when no handler is registered for this
                // protocol.
                if(_configurationChangedHandlers[protocolName] is LogHiddenAttributesChanged handler)
                {
                    handler(true, protocolName, className, attributeName);
                }
            }
        }

        public void Set(string protocolName, string className, HashSet<string> attributes)
        {
            if(null == protocolName)
                throw new ArgumentNullException("protocolName");
            if(null == className)
                throw new ArgumentNullException("className");
            if(null == attributes)
                throw new ArgumentNullException("attributes");
            lock(_configuration)
            {
                AttributesLogHiddenList hiddenList = _configuration[protocolName] as AttributesLogHiddenList;
                if(null == hiddenList){
                    hiddenList = new AttributesLogHiddenList();
                    _configuration[protocolName] = hiddenList;
                }
                // The handler gets false for each name in the set fetched here, then true for each
                // name in attributes. For example, {a,b} here and {b,c} passed in give false a,
                // false b, true b, true c.
                HashSet<string> currentState = hiddenList.GetMessageSubscriptions(className);
                hiddenList.SetAttributes(className, attributes);
                ++_version;
                if(_configurationChangedHandlers[protocolName] is LogHiddenAttributesChanged handler)
                {
                    foreach(string attributeName in currentState)
                        handler(false, protocolName, className, attributeName);
                    foreach(string attributeName in attributes)
                        handler(true, protocolName, className, attributeName);
                }
            }
        }


        public void Unhide(string protocolName, string className, string attributeName)
        {
            if(null == protocolName)
                throw new ArgumentNullException("protocolName");
            if(null == className)
                throw new ArgumentNullException("className");
            if(null == attributeName)
                throw new ArgumentNullException("attributeName");
            lock(_configuration)
            {
                AttributesLogHiddenList hiddenList = _configuration[protocolName] as AttributesLogHiddenList;
                // Unhide on an unknown protocol still creates an empty list for it, so
                // GetHiddenList returns that list rather than null afterwards.
                if(null == hiddenList){
                    hiddenList = new AttributesLogHiddenList();
                    _configuration[protocolName] = hiddenList;
                }
                hiddenList.RemoveAttribute(className, attributeName);
                ++_version;
                if(_configurationChangedHandlers[protocolName] is LogHiddenAttributesChanged handler)
                {
                    handler(false, protocolName, className, attributeName);
                }
            }
        }

        public AttributesLogHiddenList GetHiddenList(string protocolName)
        {
            if(null == protocolName)
                throw new ArgumentNullException("protocolName");
            AttributesLogHiddenList hiddenList;
            lock(_configuration)
            {
                hiddenList = _configuration[protocolName] as AttributesLogHiddenList;
            }
            // Null means no Hide, Set or Unhide has yet run for this protocol.
            return hiddenList;
        }

        public HashSet<string> GetHiddenAttributes(string protocolName, string className)
        {
            if(null == protocolName)
                throw new ArgumentNullException("protocolName");
            if(null == className)
                throw new ArgumentNullException("className");
            HashSet<string> hiddenAttributes;
            lock(_configuration)
            {
                AttributesLogHiddenList hiddenList = _configuration[protocolName] as AttributesLogHiddenList;
                // Null here means the protocol has no list at all. A known protocol passes the
                // class lookup on to GetMessageSubscriptions, which decides the result for an
                // unknown class.
                if(null == hiddenList)
                    return null;
                hiddenAttributes = hiddenList.GetMessageSubscriptions(className);
            }
            return hiddenAttributes;
        }
    }
}
