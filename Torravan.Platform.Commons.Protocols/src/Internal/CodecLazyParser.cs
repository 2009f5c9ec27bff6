/*
 * Defers decoding of message properties until they are first needed. CodecLazyParser keeps a table
 * from property name to a pending action: Parse(name) runs and removes one action unless the
 * message already holds that property, while ParseAll runs every pending action and empties the
 * table. Codec actions decode a stored raw value into msg.Properties, and packager actions call
 * the packager's OnMessageEnd. Each action checks a volatile flag before and after locking the
 * message's property SyncRoot, so its work does not repeat once it has finished.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    public class CodecLazyParsingAction : ILazyParsingAction
    {
        private IAttributeTypeCodec codec;
        private AttributeInfo ai;
        private object val;
        private volatile bool _doneAction;

        public CodecLazyParsingAction(IAttributeTypeCodec codec, AttributeInfo ai, object val)
        {
            this.codec = codec;
            this.ai = ai;
            this.val = val;
        }

        #region ILazyParsingAction Members

        public void Parse(IDataSupport msg)
        {
            if (!_doneAction)
            {
                lock (msg.Properties.SyncRoot)
                {
                    if (!_doneAction)
                    {
                        // The decoded value is stored under ai.PropertyName, which is the key that
                        // later Contains checks in CodecLazyParser.Parse look for.
                        msg.Properties[ai.PropertyName] = codec.DecodeFromConnection(val, ai);
                    }
                    _doneAction = true;
                }
            }
        }

        public AttributeInfo GetAttributeInfo()
        {
            return ai;
        }

        #endregion
    }

    public class PackagerLazyParsingAction : ILazyParsingAction
    {
        private ICustomPackager packager;
        private AttributeInfo ai;
        private volatile bool _doneAction;

        public PackagerLazyParsingAction(ICustomPackager packager, AttributeInfo ai)
        {
            this.packager = packager;
            this.ai = ai;
        }

        #region ILazyParsingAction Members

        public void Parse(IDataSupport msg)
        {
            if (!_doneAction)
            {
                lock (msg.Properties.SyncRoot)
                {
                    if (!_doneAction)
                    {
                        // Writes no property itself; whatever the packager does at message end is
                        // what makes the property available.
                        packager.OnMessageEnd();
                    }
                    _doneAction = true;
                }
            }
        }

        public AttributeInfo GetAttributeInfo()
        {
            return ai;
        }

        #endregion
    }

    public class CodecLazyParser
    {
        private IDataSupport msg;
        private readonly Hashtable lazyActions = new Hashtable();

        public CodecLazyParser(IDataSupport data)
        {
            msg = data;
        }

        public void Parse(string propName)
        {
            // An unlocked fast check first, repeated under the lock. The entry is removed even
            // when the stored action is null, so each name is attempted at most once through this
            // path.
            if (msg.Properties.Contains(propName) || !lazyActions.Contains(propName))
            {
                return;
            }
            ILazyParsingAction action;
            lock (lazyActions)
            {
                if (msg.Properties.Contains(propName) || !lazyActions.Contains(propName))
                {
                    return;
                }
                action = (ILazyParsingAction)lazyActions[propName];
                if (action != null)
                {
                    action.Parse(msg);
                }
                lazyActions.Remove(propName);
            }
        }

        public void AddAction(string propName, ICustomPackager packager, AttributeInfo ai)
        {
            // Calls with any null argument are ignored. The codec overload below does not check
            // propName, and a null key makes the Hashtable indexer throw.
            if (packager == null || ai == null || propName == null)
            {
                return;
            }
            lock (lazyActions)
            {
                // Assigning through the indexer replaces any pending action already registered
                // under the same name.
                lazyActions[propName] = new PackagerLazyParsingAction(packager, ai);
            }
        }

        public void AddAction(string propName, IAttributeTypeCodec codec, AttributeInfo ai, object val)
        {
            if (codec == null || ai == null)
            {
                return;
            }
            lock (lazyActions)
            {
                lazyActions[propName] = new CodecLazyParsingAction(codec, ai, val);
            }
        }

        public string[] GetNotParsed()
        {
            lock (lazyActions)
            {
                // Returns a snapshot of the still pending names, or an empty array when none
                // remain.
                var ret = new string[lazyActions.Count];
                var count = 0;
                foreach (DictionaryEntry entry in lazyActions)
                {
                    ret[count++] = (string)entry.Key;
                }
                return ret;
            }
        }

        public void ParseAll()
        {
            if (lazyActions.Count == 0)
            {
                return;
            }
            ILazyParsingAction actionToDo;
            lock (lazyActions)
            {
                if (lazyActions.Count == 0)
                {
                    return;
                }
                // Runs every pending action, including ones whose property is already present. The
                // table is cleared only after all succeed, so an exception leaves the actions in
                // place.
                foreach (DictionaryEntry entry in lazyActions)
                {
                    actionToDo = (ILazyParsingAction)lazyActions[entry.Key];
                    if (actionToDo != null)
                    {
                        actionToDo.Parse(msg);
                    }
                }
                lazyActions.Clear();
            }
        }

        public bool HasActions
        {
            get
            {
                bool b;
                lock (lazyActions)
                {
                    b = lazyActions.Count > 0;
                }
                return b;
            }
        }

        public AttributeInfo GetAttributeInfo(string name)
        {
            lock (lazyActions)
            {
                if (lazyActions.Contains(name))
                {
                    var action = (ILazyParsingAction)lazyActions[name];
                    // Null is returned for names that were never registered or have already been
                    // parsed and removed.
                    return action.GetAttributeInfo();
                }
            }
            return null;
        }

        public bool HasAttribute(string name)
        {
            bool b;
            lock (lazyActions)
            {
                b = lazyActions.Contains(name);
            }
            return b;
        }
    }
}
