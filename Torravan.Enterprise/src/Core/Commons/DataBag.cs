/*
 * Keyed data of an object, by section. AttributeDataManager keeps one section's attributes in an
 * ordered list under a lock and finds keys by linear search. A KeyValueCollection value is turned
 * into a nested manager when set and back into a nested collection by GetAsPSDKCollection. DataBag
 * makes each section as an InteractionData the first time it is asked for, and keeps a separate
 * map of categories by section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Core.Commons
{
  /// <summary>
  /// The attributes of one section of an object's data: keyed values (string, int, bytes or a
  /// nested list), kept in the order they were set.
  /// </summary>
  [Serializable]
  public class AttributeDataManager : IAttributeDataManager<IDynamicAttribute>
  {
    /// <summary>
    /// Locked on itself for every read and write; readers get copies.
    /// </summary>
    private readonly List<IDynamicAttribute> items = new List<IDynamicAttribute>();

    public AttributeDataManager(object owner, string section)
    {
      Owner = owner;
      Section = section;
    }

    public object Owner { get; private set; }
    public string Section { get; private set; }

    /// <summary>
    /// May list a key twice, because AddElement does not check for duplicates.
    /// </summary>
    public string[] AllKeys { get { lock (items) return items.Select(i => i.Key).ToArray(); } }
    public IDynamicAttribute[] AllValues() { lock (items) return items.ToArray(); }
    /// <summary>
    /// True even when the attribute's value is null, since the attribute itself is found.
    /// </summary>
    public bool ContainsKey(string key) { return this[key] != null; }

    /// <summary>
    /// The first attribute with the key wins, and later duplicates are shadowed.
    /// </summary>
    public IDynamicAttribute this[string key] { get { lock (items) return items.FirstOrDefault(i => i.Key == key); } }
    /// <summary>
    /// Out-of-range indexes yield null.
    /// </summary>
    public IDynamicAttribute this[int index] { get { lock (items) return index >= 0 && index < items.Count ? items[index] : null; } }

    public Type GetElementType(string key) { var v = GetElementAsObject(key); return v != null ? v.GetType() : null; }
    public IDynamicAttribute GetElementAsDynamicAttribute(string key) { return this[key]; }
    public IDynamicAttribute GetElementAsDynamicAttribute(int key) { return this[key]; }
    public object GetElementAsObject(string key) { var a = this[key]; return a != null ? a.Value : null; }
    public byte[] GetElementAsBinary(string key) { return GetElementAsObject(key) as byte[]; }
    /// <summary>
    /// Only a boxed int comes back; a string "5" yields null, not 5.
    /// </summary>
    public int? GetElementAsInt(string key) { return GetElementAsObject(key) as int?; }
    public string GetElementAsString(string key) { var v = GetElementAsObject(key); return v != null ? v.ToString() : null; }
    public IAttributeDataManager<IDynamicAttribute> GetElementAsCollection(string key) { return GetElementAsObject(key) as IAttributeDataManager<IDynamicAttribute>; }
    public bool IsElementACollection(string key) { return GetElementAsCollection(key) != null; }
    public bool IsElementACollection(int index) { var a = this[index]; return a != null && a.Value is IAttributeDataManager<IDynamicAttribute>; }
    /// <summary>
    /// Always true, whatever the key.
    /// </summary>
    public bool IsSynchronized(string key) { return true; }

    /// <summary>
    /// Removes every attribute with that key, duplicates included.
    /// </summary>
    public bool RemoveElement(string key) { lock (items) return items.RemoveAll(i => i.Key == key) > 0; }
    public void RemoveAll() { lock (items) items.Clear(); }

    public IAttributeDataManager<IDynamicAttribute> SetElement(IDynamicAttribute value)
    {
      lock (items)
      {
        // An existing key is replaced in place, so it keeps its position: set "a", set "b", then
        // set "a" again, and "a" stays first.
        int i = items.FindIndex(a => a.Key == value.Key);
        if (i >= 0) items[i] = value; else items.Add(value);
      }
      return this;
    }

    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, object value, string contentType, string contentTypeVersion)
    {
      // A KeyValueCollection becomes a nested section named by the key. Its entries go through
      // this same method, so nested collections nest in turn.
      var kvc = value as KeyValueCollection;
      if (kvc != null)
      {
        var list = new AttributeDataManager(Owner, key);
        foreach (string k in kvc.AllKeys) list.SetElement(k, kvc[k]);
        value = list;
      }
      // The overloads without content type pass null for both fields.
      return SetElement(new DynamicKeyValue(key, value) { ContentType = contentType, ContentTypeVersion = contentTypeVersion });
    }

    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, object value) { return SetElement(key, value, null, null); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, byte[] value) { return SetElement(key, (object)value); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, string value) { return SetElement(key, (object)value); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, int value) { return SetElement(key, (object)value); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, IAttributeDataManager<IDynamicAttribute> value) { return SetElement(key, (object)value); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, byte[] value, string contentType, string contentTypeVersion) { return SetElement(key, (object)value, contentType, contentTypeVersion); }
    public IAttributeDataManager<IDynamicAttribute> SetElement(string key, string value, string contentType, string contentTypeVersion) { return SetElement(key, (object)value, contentType, contentTypeVersion); }
    /// <summary>
    /// Appends without looking for the key, so it can add a duplicate that lookups by key never
    /// reach.
    /// </summary>
    public IAttributeDataManager<IDynamicAttribute> AddElement(IDynamicAttribute value) { lock (items) items.Add(value); return this; }
    public IAttributeDataManager<IDynamicAttribute> AddElement(string key, IAttributeDataManager<IDynamicAttribute> list) { return AddElement(new DynamicKeyValue(key, list)); }

    public IAttributeDataManager<IDynamicAttribute> SetElementAsDynamicAttribute(int index, IDynamicAttribute data)
    {
      // An out-of-range index appends: with 3 items, index 3 or -1 adds a fourth.
      lock (items) { if (index >= 0 && index < items.Count) items[index] = data; else items.Add(data); }
      return this;
    }

    public IAttributeDataManager<IDynamicAttribute> SetElementAsDynamicAttribute(int index, IAttributeDataManager<IDynamicAttribute> list)
    {
      // The attribute's key is the list's Section.
      return SetElementAsDynamicAttribute(index, new DynamicKeyValue(list.Section, list));
    }

    /// <summary>
    /// The attributes as a protocol key-value list (nested sections as nested lists).
    /// </summary>
    public KeyValueCollection GetAsPSDKCollection()
    {
      var kvc = new KeyValueCollection();
      foreach (var a in AllValues())
      {
        // Only nested values of this class are turned back into collections; any other value goes
        // in as it is.
        var nested = a.Value as AttributeDataManager;
        kvc.Add(a.Key, nested != null ? nested.GetAsPSDKCollection() : a.Value);
      }
      return kvc;
    }
  }

  /// <summary>
  /// The data of an object by section; a section is made the first time it is asked for.
  /// </summary>
  [Serializable]
  public class DataBag : IDataBag<IAttributeDataManager<IDynamicAttribute>>
  {
    /// <summary>
    /// Sections and categories are separate maps, each locked on itself.
    /// </summary>
    private readonly Dictionary<string, IAttributeDataManager<IDynamicAttribute>> sections = new Dictionary<string, IAttributeDataManager<IDynamicAttribute>>();
    private readonly Dictionary<string, string> categories = new Dictionary<string, string>();

    public DataBag(object owner) { Owner = owner; }

    public object Owner { get; private set; }

    public IAttributeDataManager<IDynamicAttribute> this[string section]
    {
      get
      {
        lock (sections)
        {
          IAttributeDataManager<IDynamicAttribute> s;
          // A null section name makes the dictionary throw ArgumentNullException.
          if (!sections.TryGetValue(section, out s)) sections[section] = s = CreateSection(section);
          return s;
        }
      }
      // Replaces any section already made under that name.
      set { lock (sections) sections[section] = value; }
    }

    /// <summary>
    /// Derived bags can override this to make another kind of section.
    /// </summary>
    protected virtual IAttributeDataManager<IDynamicAttribute> CreateSection(string section) { return new InteractionData(Owner, section); }

    public string[] ListSections { get { lock (sections) return sections.Keys.ToArray(); } }

    public bool CreateCategory(string section, string category)
    {
      // The first category set for a section is kept; a later call returns false and changes
      // nothing.
      lock (categories) { if (categories.ContainsKey(section)) return false; categories[section] = category; return true; }
    }

    public bool RemoveCategory(string section) { lock (categories) return categories.Remove(section); }

    /// <summary>
    /// Lists only the category names, without their sections.
    /// </summary>
    public IEnumerable ListCategories { get { lock (categories) return categories.Values.ToArray(); } }
  }
}
