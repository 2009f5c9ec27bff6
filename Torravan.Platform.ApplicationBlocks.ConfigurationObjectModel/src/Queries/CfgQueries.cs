/*
 * Query objects that build the key-value filter the server reads objects with. A
 * CfgFilterBasedQuery holds the object type and the filter, and ConfService sends both as they
 * stand. Each subclass fixes the type and turns its properties into filter entries: the property's
 * own name, passed implicitly through CallerMemberName, becomes the key, so a property needs no
 * key written out. For example, new CfgPersonQuery { UserName = "x" } reads CFGPerson objects with
 * the filter { "user_name": "x" }.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries
{
  /// <summary>
  /// A query of configuration objects.
  /// </summary>
  public interface ICfgQuery
  {
  }

  /// <summary>
  /// A query made of the filter the server reads objects with.
  /// </summary>
  public interface ICfgFilterBasedQuery : ICfgQuery
  {
    /// <summary>
    /// Reading or writing a filter entry by its key as sent to the server.
    /// </summary>
    object this[string name] { get; set; }

    KeyValueCollection Filter { get; }
  }

  /// <summary>
  /// The objects of one type that match a filter; each property of a query is the filter entry
  /// named after it in lower case words ("TenantDbid" is "tenant_dbid"), enumerations held as
  /// their number.
  /// </summary>
  public class CfgFilterBasedQuery : ICfgFilterBasedQuery
  {
    public CfgFilterBasedQuery(CfgObjectType objectType)
    {
      QueryType = objectType;
      Filter = new KeyValueCollection();
    }

    /// <summary>
    /// The type sent with the read, fixed by the subclass constructor.
    /// </summary>
    internal CfgObjectType QueryType { get; private set; }

    public KeyValueCollection Filter { get; private set; }

    public object this[string name]
    {
      get { return Filter[name]; }
      set
      {
        // Assigning null removes the entry, so the filter never holds a null value and an unset
        // string property drops out of the request.
        if (value == null) Filter.Remove(name);
        else Filter[name] = value;
      }
    }

    private static string Key(string property)
    {
      // The first character is lower-cased, and each later capital becomes an underscore plus its
      // lower case; for example, "TenantDbid" gives "tenant_dbid" and "DnNumber" gives
      // "dn_number".
      return string.Concat(property.Select((c, i) => char.IsUpper(c) && i > 0 ? "_" + char.ToLowerInvariant(c) : char.ToLowerInvariant(c).ToString()));
    }

    protected int Int([CallerMemberName] string property = null)
    {
      // A null value reads as 0; any stored value must be a boxed int for this unboxing to
      // succeed.
      return (int)(this[Key(property)] ?? 0);
    }

    protected string Str([CallerMemberName] string property = null)
    {
      return this[Key(property)] as string;
    }

    /// <summary>
    /// Set is used for every typed property, so integers and enumerations are always stored, even
    /// at 0, and are never removed through it.
    /// </summary>
    protected void Set(object value, [CallerMemberName] string property = null)
    {
      // Enumerations are stored as their number; the unboxing works only for enumerations whose
      // underlying type is int.
      this[Key(property)] = value is System.Enum ? (int)value : value;
    }

    public override string ToString()
    {
      // The type name followed by the filter's own text, for logs and messages.
      return GetType().Name + " " + Filter;
    }
  }

  public class CfgAgentGroupQuery : CfgFilterBasedQuery
  {
    public CfgAgentGroupQuery() : base(CfgObjectType.CFGAgentGroup) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public int PersonDbid { get { return Int(); } set { Set(value); } }
    /// <summary>
    /// An unset state reads as the enumeration value 0, because Int gives 0 for a null value.
    /// </summary>
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgAgentLoginQuery : CfgFilterBasedQuery
  {
    public CfgAgentLoginQuery() : base(CfgObjectType.CFGAgentLogin) { }
    public string LoginCode { get { return Str(); } set { Set(value); } }
    public int SwitchDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgApplicationQuery : CfgFilterBasedQuery
  {
    public CfgApplicationQuery() : base(CfgObjectType.CFGApplication) { }
    public CfgAppType AppType { get { return (CfgAppType)Int(); } set { Set(value); } }
    public int BackupServerDbid { get { return Int(); } set { Set(value); } }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
  }

  public class CfgCallingListQuery : CfgFilterBasedQuery
  {
    public CfgCallingListQuery() : base(CfgObjectType.CFGCallingList) { }
    public string Name { get { return Str(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgCampaignQuery : CfgFilterBasedQuery
  {
    public CfgCampaignQuery() : base(CfgObjectType.CFGCampaign) { }
    public string Name { get { return Str(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgDNQuery : CfgFilterBasedQuery
  {
    public CfgDNQuery() : base(CfgObjectType.CFGDN) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string DnNumber { get { return Str(); } set { Set(value); } }
    public CfgDNType DnType { get { return (CfgDNType)Int(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int SwitchDbid { get { return Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgEnumeratorQuery : CfgFilterBasedQuery
  {
    public CfgEnumeratorQuery() : base(CfgObjectType.CFGEnumerator) { }
    public string Name { get { return Str(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgEnumeratorValueQuery : CfgFilterBasedQuery
  {
    public CfgEnumeratorValueQuery() : base(CfgObjectType.CFGEnumeratorValue) { }
    public int EnumeratorDbid { get { return Int(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgFieldQuery : CfgFilterBasedQuery
  {
    public CfgFieldQuery() : base(CfgObjectType.CFGField) { }
    public int FormatDbid { get { return Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgHostQuery : CfgFilterBasedQuery
  {
    public CfgHostQuery() : base(CfgObjectType.CFGHost) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
  }

  public class CfgPersonQuery : CfgFilterBasedQuery
  {
    public CfgPersonQuery() : base(CfgObjectType.CFGPerson) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string EmployeeId { get { return Str(); } set { Set(value); } }
    public int LoginDbid { get { return Int(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int SwitchDbid { get { return Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
    public string UserName { get { return Str(); } set { Set(value); } }
  }

  public class CfgPlaceGroupQuery : CfgFilterBasedQuery
  {
    public CfgPlaceGroupQuery() : base(CfgObjectType.CFGPlaceGroup) { }
    public string Name { get { return Str(); } set { Set(value); } }
    public int PlaceDbid { get { return Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgPlaceQuery : CfgFilterBasedQuery
  {
    public CfgPlaceQuery() : base(CfgObjectType.CFGPlace) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public int DnDbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgScriptQuery : CfgFilterBasedQuery
  {
    public CfgScriptQuery() : base(CfgObjectType.CFGScript) { }
    public CfgScriptType ScriptType { get { return (CfgScriptType)Int(); } set { Set(value); } }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgSkillQuery : CfgFilterBasedQuery
  {
    public CfgSkillQuery() : base(CfgObjectType.CFGSkill) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgSwitchQuery : CfgFilterBasedQuery
  {
    public CfgSwitchQuery() : base(CfgObjectType.CFGSwitch) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public CfgObjectState State { get { return (CfgObjectState)Int(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgTenantQuery : CfgFilterBasedQuery
  {
    public CfgTenantQuery() : base(CfgObjectType.CFGTenant) { }
    public int Dbid { get { return Int(); } set { Set(value); } }
  }

  public class CfgTransactionQuery : CfgFilterBasedQuery
  {
    public CfgTransactionQuery() : base(CfgObjectType.CFGTransaction) { }
    /// <summary>
    /// This is a filter entry under the key "object_type", apart from the QueryType the query
    /// reads, which stays CFGTransaction.
    /// </summary>
    public CfgTransactionType ObjectType { get { return (CfgTransactionType)Int(); } set { Set(value); } }
    public string Name { get { return Str(); } set { Set(value); } }
    public int TenantDbid { get { return Int(); } set { Set(value); } }
  }
}
