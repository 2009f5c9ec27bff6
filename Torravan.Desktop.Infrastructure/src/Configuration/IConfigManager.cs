/*
 * Contracts for layered options. A manager reads through an ordered chain of named dictionaries,
 * and each dictionary can list its keys, store values and report whether it may save.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Options read through a chain of dictionaries, the first one holding a key giving its value.
    /// </summary>
    public interface IConfigManager
    {
        /// <summary>
        /// Order decides the result, since the first dictionary holding a key wins: a dictionary
        /// placed earlier in the chain hides the same key in later ones.
        /// </summary>
        IList<IConfigDictionary> DictionaryChain { get; }
        string[] AllKeys { get; }
        object this[string key] { get; set; }
        object GetValue(string key);
        object GetValue(string key, object defaultValue);
        void SetValue(string key, object value);
        bool Remove(string key);
        bool ContainsKey(string key);
        bool TryGetValue(string key, out object value);
        IConfigManager Clone(string name);
        IConfigManager TakeSnapshot();
        IConfigManager CreateConfigManager(string name);
        IConfigManager InsertAfter(IConfigDictionary configDictionaryToInsert, string afterConfigDictionaryName);
        void Release();
        void DisplayDictionary();
        void RefreshSourceOfKey(string key);
        event EventHandler<DynamicCollectionEventArgs> DictionaryChanged;
        event EventHandler<MultipleElementDynamicCollectionEventArgs> MultipleElementDictionaryChanged;
    }

    /// <summary>
    /// Listing keys and saving are split into their own interfaces, so code that needs only one of
    /// them can ask for that alone.
    /// </summary>
    public interface IConfigWithKeys
    {
        string[] AllKeys { get; }
    }

    public interface IConfigStoreData
    {
        bool IsAllowedToStoreData { get; }
        void Save();
    }

    /// <summary>
    /// One source of options in a config manager's chain.
    /// </summary>
    public interface IConfigDictionary : IConfigWithKeys, IConfigStoreData
    {
        string Name { get; }
        object this[string key] { get; set; }
        bool GetValueImpl(string key, out object value);
        bool SetValueImpl(string key, object value);
        bool RemoveImpl(string key);
        void Register();
        void Unregister();
        void RefreshValue(string key);
        event EventHandler<DynamicCollectionEventArgs> DictionaryChanged;
        event EventHandler<MultipleElementDynamicCollectionEventArgs> MultipleElementDictionaryChanged;
    }
}
