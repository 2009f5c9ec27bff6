using System;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  /// <summary>
  /// A configuration object of the server: its type comes from its class name (CfgPerson is
  /// CFGPerson). A new object (made with the service alone) is created on the server by Save; a
  /// read one is saved as the delta between what was read and what it holds now.
  /// </summary>
  public abstract class CfgObject : CfgBase, ICfgObject
  {
    private XElement saved;

    protected CfgObject(IConfService confService)
      : this(confService, null)
    {
    }

    protected CfgObject(IConfService confService, XElement xml)
      : base(confService, xml)
    {
      if (xml == null) Reset(new XElement(GetType().Name.GetXName()));
      saved = xml == null ? null : new XElement(xml);
    }

    internal static CfgObjectType TypeOf(Type type)
    {
      return (CfgObjectType)System.Enum.Parse(typeof(CfgObjectType), "CFG" + type.Name.Substring(3));
    }

    public int DBID
    {
      get { return Int() ?? 0; }
      set { Set(value); }
    }

    public int ObjectDbid
    {
      get { return DBID; }
    }

    public CfgObjectType ObjectType
    {
      get { return TypeOf(GetType()); }
    }

    /// <summary>
    /// The folder path the server gave with the object, if any.
    /// </summary>
    internal string Path { get; set; }

    /// <summary>
    /// Creates the object on the server, or sends what changed since it was read or saved.
    /// </summary>
    public void Save()
    {
      Flush();
      XElement result = saved == null ? Service.Create(this) : Service.Update(this, saved);
      if (result != null) Reset(result);
      saved = new XElement(Xml);
      Service.Saved(this);
    }

    /// <summary>
    /// Reads the object again from the server.
    /// </summary>
    public void Refresh()
    {
      var xml = Service.Read(ObjectType, DBID);
      if (xml == null) return;
      Reset(xml);
      saved = new XElement(xml);
    }

    /// <summary>
    /// Applies a change notice to the object and to what it was read as.
    /// </summary>
    internal void Apply(XElement delta)
    {
      Flush();
      Service.ApplyDelta(Xml, delta);
      Service.ApplyDelta(saved, delta);
      Reset(Xml);
    }
  }
}
