using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  /// <summary>
  /// A configuration object or structure over its XML element, as the configuration protocol
  /// gives it: a value is the "value" attribute of the child element named after the property
  /// (first letter lowered unless the name starts with an acronym), a link is the DBID in
  /// "&lt;name&gt;DBID" resolved through the service, a structure is the child element named
  /// after its class and a key-value list is parsed once and written back on save.
  /// </summary>
  public abstract class CfgBase
  {
    private readonly Dictionary<string, KeyValueCollection> lists = new Dictionary<string, KeyValueCollection>();

    protected CfgBase(IConfService confService, XElement xml)
    {
      Service = (ConfService)confService;
      Xml = xml;
    }

    internal ConfService Service { get; private set; }

    internal XElement Xml { get; private set; }

    /// <summary>
    /// The element the object is read from.
    /// </summary>
    public XElement ToXml()
    {
      return Xml;
    }

    internal void Reset(XElement xml)
    {
      lock (lists) lists.Clear();
      Xml = xml;
    }

    internal static string XmlName(string property)
    {
      return property.Length > 1 && char.IsUpper(property[1]) ? property : char.ToLowerInvariant(property[0]) + property.Substring(1);
    }

    private XElement Child(string name)
    {
      return Xml.Element(name.GetXName());
    }

    protected string Str([CallerMemberName] string property = null)
    {
      var e = Child(XmlName(property));
      return e == null || e.Attribute("value") == null ? null : e.Attribute("value").Value;
    }

    protected int? Int([CallerMemberName] string property = null)
    {
      var s = Str(property);
      return string.IsNullOrEmpty(s) ? (int?)null : int.Parse(s, CultureInfo.InvariantCulture);
    }

    protected T? Enum<T>([CallerMemberName] string property = null) where T : struct
    {
      var i = Int(property);
      return i == null ? (T?)null : (T)(object)i.Value;
    }

    protected void Set(object value, [CallerMemberName] string property = null)
    {
      var name = XmlName(property);
      var e = Child(name);
      if (value == null)
      {
        if (e != null) e.Remove();
        return;
      }
      var text = value is Enum ? ((int)value).ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
      if (e == null) Xml.Add(new XElement(name.GetXName(), new XAttribute("value", text)));
      else e.SetAttributeValue("value", text);
    }

    /// <summary>
    /// The key-value list of the property; empty when the element is absent (the protocol writes
    /// no element for an empty list).
    /// </summary>
    protected KeyValueCollection List([CallerMemberName] string property = null)
    {
      var name = XmlName(property);
      lock (lists)
      {
        KeyValueCollection list;
        if (!lists.TryGetValue(name, out list))
        {
          var e = Child(name);
          lists[name] = list = e == null ? new KeyValueCollection() : ReadList(e);
        }
        return list;
      }
    }

    protected void SetList(KeyValueCollection value, [CallerMemberName] string property = null)
    {
      lock (lists) lists[XmlName(property)] = value;
    }

    /// <summary>
    /// Writes the key-value lists read so far back into the element.
    /// </summary>
    internal void Flush()
    {
      lock (lists)
      {
        foreach (var list in lists)
        {
          var e = Child(list.Key);
          if (list.Value == null)
          {
            if (e != null) e.Remove();
            continue;
          }
          var written = WriteList(list.Key.GetXName(), list.Value);
          if (e == null) Xml.Add(written);
          else e.ReplaceWith(written);
        }
      }
    }

    internal static KeyValueCollection ReadList(XElement e)
    {
      var list = new KeyValueCollection();
      foreach (var pair in e.Elements())
      {
        var key = (string)pair.Attribute("key");
        var value = (string)pair.Attribute("value");
        switch (pair.Name.LocalName)
        {
          case "list_pair": list.Add(key, ReadList(pair)); break;
          case "int_pair": list.Add(key, int.Parse(value, CultureInfo.InvariantCulture)); break;
          case "bin_pair": list.Add(key, Enumerable.Range(0, value.Length / 2).Select(i => Convert.ToByte(value.Substring(i * 2, 2), 16)).ToArray()); break;
          default: list.Add(key, value); break;
        }
      }
      return list;
    }

    internal static XElement WriteList(XName name, KeyValueCollection list, string key = null)
    {
      var e = key == null ? new XElement(name) : new XElement(name, new XAttribute("key", key));
      foreach (string pairKey in list.AllKeys)
      {
        var value = list[pairKey];
        var sub = value as KeyValueCollection;
        if (sub != null) { e.Add(WriteList("list_pair".GetXName(), sub, pairKey)); continue; }
        var bytes = value as byte[];
        var text = bytes != null ? string.Concat(bytes.Select(b => b.ToString("X2"))) : Convert.ToString(value, CultureInfo.InvariantCulture);
        e.Add(new XElement((value is int ? "int_pair" : bytes != null ? "bin_pair" : "str_pair").GetXName(), new XAttribute("key", pairKey), new XAttribute("value", text)));
      }
      return e;
    }

    /// <summary>
    /// The DBID held by "&lt;name&gt;DBID".
    /// </summary>
    protected int? Dbid(string link)
    {
      return Int(link + "DBID");
    }

    /// <summary>
    /// The object that "&lt;name&gt;DBID" points to, read through the service.
    /// </summary>
    protected T Link<T>([CallerMemberName] string property = null) where T : CfgObject
    {
      var dbid = Dbid(property);
      return dbid > 0 ? Service.Resolve<T>(dbid.Value) : null;
    }

    protected void SetLink(CfgObject value, [CallerMemberName] string property = null)
    {
      Set(value == null ? (int?)null : value.DBID, property + "DBID");
    }

    /// <summary>
    /// The DBIDs listed in the property's element.
    /// </summary>
    protected ICollection<int> Dbids([CallerMemberName] string property = null)
    {
      var e = Child(XmlName(property));
      return e == null ? new List<int>() : e.Elements().Select(d => int.Parse(d.Attribute("value").Value, CultureInfo.InvariantCulture)).ToList();
    }

    /// <summary>
    /// The objects that the DBIDs of "&lt;name&gt;DBIDs" point to.
    /// </summary>
    protected ICollection<T> Links<T>([CallerMemberName] string property = null) where T : CfgObject
    {
      return Dbids(property.TrimEnd('s') + "DBIDs").Select(dbid => Service.Resolve<T>(dbid)).Where(o => o != null).ToList();
    }

    /// <summary>
    /// The structure held in the child element named after its class.
    /// </summary>
    protected T Struct<T>() where T : CfgBase
    {
      var e = Xml.Element(typeof(T).Name.GetXName());
      return e == null ? null : Create<T>(Service, e);
    }

    /// <summary>
    /// The structures listed in the property's element.
    /// </summary>
    protected ICollection<T> Structs<T>([CallerMemberName] string property = null) where T : CfgBase
    {
      var e = Child(XmlName(property));
      return e == null ? new List<T>() : e.Elements().Select(s => Create<T>(Service, s)).ToList();
    }

    internal static T Create<T>(ConfService service, XElement xml) where T : CfgBase
    {
      return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { service, xml }, null);
    }
  }
}
