/*
 * Gives typed, mostly read-only access to configuration objects built from their XML. Each getter
 * calls a CfgBase helper chosen by its return type, without naming the value it reads: Str for
 * strings, Int and Enum for nullable values, Struct, Structs, Link or Links for other
 * configuration types, and List for key-value collections. Only Dbid and Dbids take an explicit
 * name. Constructors are internal, so objects are made inside this assembly. CfgDN alone has a
 * public constructor and setters, so it can also be created and edited elsewhere.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects
{
  // The configuration objects and the properties of them that the application reads. Each
  // class reads the element named after it (see CfgBase for how a property finds its value).

  public class CfgAccessGroup : CfgObject
  {
    /// <summary>
    /// Adds no properties to CfgObject; the class lets objects of this type be built and cached
    /// like the others.
    /// </summary>
    internal CfgAccessGroup(IConfService service, XElement xml) : base(service, xml) { }
  }

  public class CfgActionCode : CfgObject
  {
    internal CfgActionCode(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public string Code { get { return Str(); } }
    /// <summary>
    /// UserProperties, here and in the other classes, is a key-value collection read through List.
    /// </summary>
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgAgentGroup : CfgObject
  {
    internal CfgAgentGroup(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// GroupInfo is the same CfgGroup type whose Name CfgDeltaGroup reads from a change notice.
    /// </summary>
    public CfgGroup GroupInfo { get { return Struct<CfgGroup>(); } }
    /// <summary>
    /// Returns only the member DBIDs under "AgentDBIDs". Turning them into persons takes a lookup
    /// by type and DBID, such as DefaultConfCache.Find.
    /// </summary>
    public ICollection<int> GetAgentDBIDs() { return Dbids("AgentDBIDs"); }
  }

  public class CfgAgentLogin : CfgObject
  {
    internal CfgAgentLogin(IConfService service, XElement xml) : base(service, xml) { }
    public string LoginCode { get { return Str(); } }
    /// <summary>
    /// Gives the switch's DBID as a nullable int, without building a CfgSwitch.
    /// </summary>
    public int? GetSwitchDBID() { return Dbid("Switch"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgApplication : CfgObject
  {
    internal CfgApplication(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    /// <summary>
    /// The enum getters return nullable values, so callers must handle null before comparing. This
    /// holds for Type, IsPrimary and RedundancyType alike.
    /// </summary>
    public CfgAppType? Type { get { return Enum<CfgAppType>(); } }
    public CfgFlag? IsPrimary { get { return Enum<CfgFlag>(); } }
    public CfgHAType? RedundancyType { get { return Enum<CfgHAType>(); } }
    /// <summary>
    /// ServerInfo is read with Struct as a single value, while AppServers and PortInfos are
    /// collections read with Structs. Tenants instead yields CfgTenant objects through Links.
    /// </summary>
    public CfgServer ServerInfo { get { return Struct<CfgServer>(); } }
    public ICollection<CfgConnInfo> AppServers { get { return Structs<CfgConnInfo>(); } }
    public ICollection<CfgPortInfo> PortInfos { get { return Structs<CfgPortInfo>(); } }
    public ICollection<CfgTenant> Tenants { get { return Links<CfgTenant>(); } }
    /// <summary>
    /// Options, FlexibleProperties and UserProperties are separate key-value collections.
    /// CfgDeltaApplication reports changes to Options and AppServers only.
    /// </summary>
    public KeyValueCollection Options { get { return List(); } }
    public KeyValueCollection FlexibleProperties { get { return List(); } }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgCallingList : CfgObject
  {
    internal CfgCallingList(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    /// <summary>
    /// TableAccess leads on to CfgTableAccess, whose DbAccess and Format lead to an application and
    /// a format. Reaching a calling list's format therefore takes two Link calls.
    /// </summary>
    public CfgTableAccess TableAccess { get { return Link<CfgTableAccess>(); } }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgCampaign : CfgObject
  {
    internal CfgCampaign(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Calling lists come as CfgCallingListInfo values through Structs, not as CfgCallingList
    /// objects.
    /// </summary>
    public ICollection<CfgCallingListInfo> CallingLists { get { return Structs<CfgCallingListInfo>(); } }
  }

  public class CfgDN : CfgObject
  {
    /// <summary>
    /// The only public constructor in this file. It takes no XML, so code outside the assembly can
    /// start a new DN and fill it in through the setters.
    /// </summary>
    public CfgDN(IConfService service) : base(service) { }
    internal CfgDN(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Each setter hands its value to the CfgBase helper matching its getter's kind: Set for
    /// strings and enums, SetLink for linked objects, and SetList for the collection.
    /// </summary>
    public string Name { get { return Str(); } set { Set(value); } }
    public string Number { get { return Str(); } set { Set(value); } }
    public string DNLoginID { get { return Str(); } set { Set(value); } }
    public string Association { get { return Str(); } set { Set(value); } }
    public CfgDNType? Type { get { return Enum<CfgDNType>(); } set { Set(value); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } set { Set(value); } }
    /// <summary>
    /// Switch and Tenant return objects, while the Get...DBID methods below pass the name
    /// explicitly and return only a nullable id.
    /// </summary>
    public CfgSwitch Switch { get { return Link<CfgSwitch>(); } set { SetLink(value); } }
    public CfgTenant Tenant { get { return Link<CfgTenant>(); } set { SetLink(value); } }
    public int? GetSwitchDBID() { return Dbid("Switch"); }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    /// <summary>
    /// A group has no object getter here, only its DBID.
    /// </summary>
    public int? GetGroupDBID() { return Dbid("Group"); }
    public KeyValueCollection UserProperties { get { return List(); } set { SetList(value); } }
  }

  public class CfgEnumerator : CfgObject
  {
    /// <summary>
    /// Its values refer back to it through GetEnumeratorDBID in CfgEnumeratorValue.
    /// </summary>
    internal CfgEnumerator(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public string DisplayName { get { return Str(); } }
    public string Description { get { return Str(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgEnumeratorValue : CfgObject
  {
    internal CfgEnumeratorValue(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public string DisplayName { get { return Str(); } }
    public string Description { get { return Str(); } }
    public CfgFlag? IsDefault { get { return Enum<CfgFlag>(); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    /// <summary>
    /// Returns the Path inherited from the base class under another name.
    /// </summary>
    public string ObjectPath { get { return Path; } }
    public int? GetEnumeratorDBID() { return Dbid("Enumerator"); }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgField : CfgObject
  {
    internal CfgField(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public CfgDataType? Type { get { return Enum<CfgDataType>(); } }
    public CfgFieldType? FieldType { get { return Enum<CfgFieldType>(); } }
    /// <summary>
    /// The only Int getter in this file, so a missing length can be told apart from 0.
    /// </summary>
    public int? Length { get { return Int(); } }
    public CfgFlag? IsNullable { get { return Enum<CfgFlag>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgFormat : CfgObject
  {
    /// <summary>
    /// Adds no properties of its own; CfgTableAccess.Format returns objects of this type.
    /// </summary>
    internal CfgFormat(IConfService service, XElement xml) : base(service, xml) { }
  }

  public class CfgHost : CfgObject
  {
    internal CfgHost(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    /// <summary>
    /// Returned as a string; nothing here parses it.
    /// </summary>
    public string IPaddress { get { return Str(); } }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgPerson : CfgObject
  {
    internal CfgPerson(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// These name fields are the ones CfgDeltaPerson reports from a change notice.
    /// DefaultConfCache.Updated applies such a notice to a cached person in place.
    /// </summary>
    public string UserName { get { return Str(); } }
    public string FirstName { get { return Str(); } }
    public string LastName { get { return Str(); } }
    public string EmployeeID { get { return Str(); } }
    public string ExternalID { get { return Str(); } }
    public string EmailAddress { get { return Str(); } }
    /// <summary>
    /// A nullable CfgFlag, not a bool.
    /// </summary>
    public CfgFlag? IsAgent { get { return Enum<CfgFlag>(); } }
    public CfgAgentInfo AgentInfo { get { return Struct<CfgAgentInfo>(); } }
    public CfgTenant Tenant { get { return Link<CfgTenant>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgPlace : CfgObject
  {
    internal CfgPlace(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    /// <summary>
    /// DNs yields CfgDN objects, while GetDNDBIDs gives only their ids from "DNDBIDs".
    /// </summary>
    public ICollection<CfgDN> DNs { get { return Links<CfgDN>(); } }
    public ICollection<int> GetDNDBIDs() { return Dbids("DNDBIDs"); }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgPlaceGroup : CfgObject
  {
    internal CfgPlaceGroup(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Uses the same GroupInfo type as CfgAgentGroup, with member ids under "PlaceDBIDs".
    /// </summary>
    public CfgGroup GroupInfo { get { return Struct<CfgGroup>(); } }
    public ICollection<int> GetPlaceDBIDs() { return Dbids("PlaceDBIDs"); }
  }

  public class CfgRole : CfgObject
  {
    internal CfgRole(IConfService service, XElement xml) : base(service, xml) { }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgScript : CfgObject
  {
    internal CfgScript(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public CfgScriptType? Type { get { return Enum<CfgScriptType>(); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    /// <summary>
    /// Tenant and GetTenantDBID give the tenant object and its id, respectively.
    /// </summary>
    public CfgTenant Tenant { get { return Link<CfgTenant>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgSkill : CfgObject
  {
    internal CfgSkill(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    /// <summary>
    /// Nullable, like every enum getter here.
    /// </summary>
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgSwitch : CfgObject
  {
    internal CfgSwitch(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public CfgSwitchType? Type { get { return Enum<CfgSwitchType>(); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    /// <summary>
    /// TServer yields a CfgApplication through Link.
    /// </summary>
    public CfgApplication TServer { get { return Link<CfgApplication>(); } }
    /// <summary>
    /// The access codes are read through Structs as values, not as linked objects.
    /// </summary>
    public ICollection<CfgSwitchAccessCode> SwitchAccessCodes { get { return Structs<CfgSwitchAccessCode>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgTableAccess : CfgObject
  {
    internal CfgTableAccess(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Both properties go through Link; a calling list reaches them through its TableAccess.
    /// </summary>
    public CfgApplication DbAccess { get { return Link<CfgApplication>(); } }
    public CfgFormat Format { get { return Link<CfgFormat>(); } }
  }

  public class CfgTenant : CfgObject
  {
    internal CfgTenant(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public string Password { get { return Str(); } }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgTransaction : CfgObject
  {
    internal CfgTransaction(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// CfgDeltaTransaction gives the DBID and name of a changed transaction, along with its added,
    /// changed and deleted user properties.
    /// </summary>
    public string Name { get { return Str(); } }
    public CfgTransactionType? Type { get { return Enum<CfgTransactionType>(); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    public KeyValueCollection UserProperties { get { return List(); } }
  }
}
