/*
 * Keeps in-memory bags of keyed objects, each identified by a string id. AddContext creates an id,
 * a new GUID when none is given, and its bag on demand, stores the value, and returns the id so
 * the caller can reuse it. RemoveContext deletes a key and drops the bag once it is empty.
 * GetContext returns null when the id, the bag or the key is missing. All three lock the outer
 * dictionary's SyncRoot, and each bag also locks its own dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Utils.Context
{
    internal class ContextManager : IContextManager
    {
        private ILogger logger;
        private IDictionary<string, ContextObject> Context;

        public ContextManager(ILogger log)
        {
            logger = log.CreateChildLogger("ContextManager");

            log.Debug("ContextManager()");
            this.Context = new Dictionary<string, ContextObject>();
        }

        public string AddContext(string contextId, string key, Object context)
        {
            lock (((ICollection)this.Context).SyncRoot)
            {
                ContextObject contextObj = null;
                // A null or empty id creates a separate bag on every call, so the caller must keep
                // the returned id to reach that bag later.
                if (string.IsNullOrEmpty(contextId))
                {
                    contextId = Guid.NewGuid().ToString();
                }
                
                this.Context.TryGetValue(contextId, out contextObj);
                // The bag is registered before the value is stored, so a failing Add still leaves
                // the bag in the dictionary.
                if (contextObj == null)
                {
                    contextObj = new ContextObject(contextId);
                    this.Context[contextId] = contextObj;
                }

                // Adding an existing key overwrites its previous value.
                contextObj.Add(key, context);
                
                return contextId;
            }
        }

        public void RemoveContext(string contextId, string key)
        {
            lock (((ICollection)this.Context).SyncRoot)
            {
                ContextObject contextObj = null;
                // Without an id there is nothing to look up, and unlike AddContext no GUID is
                // generated.
                if (string.IsNullOrEmpty(contextId))
                {
                    return;
                }
                
                this.Context.TryGetValue(contextId, out contextObj);
                if (contextObj != null)
                {
                    contextObj.Remove(key);
                    // Removing the last key discards the bag, so a later AddContext with the same
                    // id starts a new, empty bag.
                    if (contextObj.IsEmpty())
                    {
                        this.Context.Remove(contextId);
                    }
                }
            }
        }

        public Object GetContext(string contextId, string key)
        {
            lock (((ICollection)this.Context).SyncRoot)
            {
                ContextObject contextObj = null;
                if (string.IsNullOrEmpty(contextId))
                {
                    return null;
                }
                else
                {
                    this.Context.TryGetValue(contextId, out contextObj);
                    if (contextObj != null)
                    {
                        // A key stored with a null value and a missing key both come back as null.
                        return contextObj.Get(key);
                    }
                        
                    return null;
                }
            }
        }

        /// <summary>
        /// Holds one id's key-to-object map, and guards each operation with that map's own lock.
        /// </summary>
        class ContextObject
        {
            private IDictionary<string, Object> Context;
            public string Id { get; set; }
            private DateTime CreatedDateTime;

            public ContextObject(string id)
            {
                this.Id = id;
                this.Context = new Dictionary<string, Object>();
                this.CreatedDateTime = DateTime.Now;
            }

            public void Add(string key, Object value)
            {
                lock (((ICollection)this.Context).SyncRoot)
                {
                    this.Context[key] = value;
                }
            }

            public void Remove(string key)
            {
                lock (((ICollection)this.Context).SyncRoot)
                {
                    if (this.Context.ContainsKey(key))
                    {
                        this.Context.Remove(key);
                    }
                }
            }

            public Object Get(string key)
            {
                lock (((ICollection)this.Context).SyncRoot)
                {
                    if (this.Context.ContainsKey(key))
                    {
                        return this.Context[key];
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            public bool IsEmpty()
            {
                lock (((ICollection)this.Context).SyncRoot)
                {
                    if (this.Context.Count == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
    }
}
