/*
 * Keeps a shared, lazily built list of key names and uses it to strip matching entries from a
 * key/value collection. The list starts as four built-in groups and can be extended, trimmed or
 * reset. Each method that touches the list takes the same lock, and those that need it call
 * InitParser first while it is still null. Parse snapshots the list under the lock and then
 * filters outside it, so later edits do not affect a filter already running. Names in the general
 * group act as prefixes as well as exact keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Commons.Collections
{
    public static class KeyValueCollectionParser
    {
        #region Strings

        /// <summary>
        /// Prefix group: when one of these is in the key list, Filter drops every key that starts
        /// with it, so "Header_Foo" is removed along with "Header_" itself.
        /// </summary>
        static string[] general = { "_", "Header_", "PegAGAgent" };

        static string[] mail = {
                                   "GEM_Failure",
                                   "GEM_FailureMsg",
                                   "GEM_FailureArgs",
                                   "GD_TransferReason",
                                   "GD_TransferrerUserName",
                                   "FromPersonal",
                                   "To",
                                   "Mailbox",
                                   "FromAddress",
                                   "ParentId",
                                   "CcAddresses"
                               };

        static string[] routing = {
                                      "GD_trsfTarget",
                                      "RVQID",
                                      "RTargetTypeSelected",
                                      "RTargetRuleSelected",
                                      "RTargetObjectSelected",
                                      "RTargetObjSelDBID",
                                      "RTargetAgentSelected",
                                      "RTargetAgentGroup",
                                      "RTargetRequested",
                                      "RTargetPlaceSelected",
                                      "RTenant",
                                      "RStrategyName",
                                      "RStrategyDBID",
                                      "CBR-actual_volume",
                                      "CBR-Interaction_cost",
                                      "CBR-contract_DBIDs",
                                      "CBR-IT-path_DBIDs",
                                      "RRequestedSkillCombination",
                                      "RRequestedSkills",
                                      "CustomerSegment",
                                      "ServiceType",
                                      "ServiceObjective",
                                  };

        static string[] chat = { "IdentifyCreateContact", "ChatServerHost", "ChatServerPort", "Send_Chat_Transcript" }; 
        #endregion

        /// <summary>
        /// Null until the first InitParser call; ListKeys returns null in that state instead of
        /// building the list.
        /// </summary>
        static List<string> list = null;
        static object mListLock = new Object();

        public static String [] ListKeys()
        {
            return list != null ? list.ToArray() : null;
        }
        public static string KeysToString()
        {
            // Aggregate throws on an empty list.
            lock (mListLock)
            {
                if (list == null)
                    InitParser();
                return list.Aggregate((a, b) => a + "," + b);
            }
        }

        public static Torravan.Platform.Commons.Collections.KeyValueCollection Parse(Torravan.Platform.Commons.Collections.KeyValueCollection kvc)
        {
            if (kvc == null)
                throw new ArgumentNullException("kvc", "input collection cannot be null");
            string[] arr=null;
            lock (mListLock)
            {
                if (list == null)
                    InitParser();
                // Copying to an array lets Filter run without holding the lock while other threads
                // edit the list.
                arr = list.ToArray();
            }
            
            return Filter(kvc, arr);
        }

        public static string[] InitParser(string[] keysToExclude)
        {
            lock (mListLock)
            {
                // Replaces any earlier list, so keys added or removed before this call are lost
                // each time it runs.
                list = new List<string>();
                list.AddRange(general);
                list.AddRange(mail);
                list.AddRange(routing);
                list.AddRange(chat);

                // These keys are appended to the removal list, going through the same prefix and
                // duplicate checks as AddKeyToParser.
                if (keysToExclude != null)
                    foreach (var key in keysToExclude)
                        AddKeyToParser(key);
            }
            return list.ToArray();
        }

        public static string[] InitParser()
        {
            return InitParser(null);
        }

        public static Boolean AddKeyToParser(string key)
        {
            Boolean isAdded = false;
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key cannot be null or empty", "key");
            lock (mListLock)
            {
                if (list == null)
                    InitParser();
                // A key is refused if it is already listed, or if it extends a general prefix,
                // since that prefix already removes it: "_Custom" is refused, while "_" itself
                // passes this test.
                if (!general.Any(new Func<string, bool>(c => key.StartsWith(c) && !key.Equals(c))) && !list.Any(c => c.Equals(key)))
                {
                    list.Add(key);
                    isAdded = true;
                }
            }

            return isAdded;
        }

        public static Boolean AddKeyToParser(string[] keys)
        {
            Boolean isAdded = false;
            if (keys == null)
                throw new ArgumentNullException("keys", "keys cannot be null");

            foreach (string key in keys)
            {
                // Only the result for the last key is returned, so true means the last key was
                // added, not that any key was.
                isAdded = AddKeyToParser(key);
            }
            return isAdded;
        }

        public static Boolean RemoveKeyFromParser(string key)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key cannot be null or empty", "key");
            lock (mListLock)
            {
                if (list == null)
                    return false;
                return list.Remove(key);
            }
        }

        public static Boolean RemoveKeyFromParser(string[] keys)
        {
            if (keys == null)
                throw new ArgumentNullException("keys", "keys cannot be null");
            Boolean isRemoved = false;

            // The lock is reentrant, so each nested single-key call can take it again; as with
            // adding, only the last key's result is returned.
            lock (mListLock)
            {
                if (list == null)
                    return false;
                foreach (string key in keys)
                {
                    isRemoved = RemoveKeyFromParser(key);
                }
            }
        
            return isRemoved;
        }

        private static Torravan.Platform.Commons.Collections.KeyValueCollection Filter(Torravan.Platform.Commons.Collections.KeyValueCollection kvc, string[] listOfKeysToRemove)
        {
            // Null or empty input is returned as the same instance, not as a copy.
            if (kvc != null && kvc.Count > 0)
            {
                if (list == null)
                    InitParser();

                var newKvc = new Torravan.Platform.Commons.Collections.KeyValueCollection();

                foreach (var key in kvc.AllKeys)
                {
                    if (CheckKey(key, listOfKeysToRemove))
                    {
                        var value = kvc[key];
                        // When the source lists a key more than once, only the first pass adds it
                        // to the result.
                        if (!newKvc.ContainsKey(key))
                            newKvc.Add(key,value);
                    }
                }
                return newKvc;
            }
            else
            return kvc;
        }

        /// <summary>
        /// Returns true when the key should be kept in the filtered collection.
        /// </summary>
        static Func<string, string[], Boolean> CheckKey =
            new Func<string, string[], bool>(Evaluate);

        static Boolean Evaluate(string key, string[] listofExceptions)
        {
            foreach (string str in general)
            {
                // The prefix is looked up in the list case-insensitively, but the StartsWith test
                // below is case-sensitive: with "Header_" listed, "Header_x" is dropped while
                // "header_x" is kept unless it is listed itself.
                if (listofExceptions.Any(new Func<string, bool>(c => c.Equals(str, StringComparison.OrdinalIgnoreCase))))
                {
                    if (key.StartsWith(str, StringComparison.InvariantCulture))
                        return false;
                }
            }
            foreach (string str in listofExceptions)
            {
                // Remaining keys are dropped only on an exact, case-sensitive match, so "To" is
                // removed but "to" is kept.
                if (key.Equals(str, StringComparison.InvariantCulture))
                    return false;
            }
            return true;
        }
    }
}
