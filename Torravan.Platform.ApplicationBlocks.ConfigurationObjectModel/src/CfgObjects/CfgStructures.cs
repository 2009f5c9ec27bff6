/*
 * Typed read-only views over the XML elements of structures nested inside configuration objects.
 * Each one is built from the owning service and its element, and reads its values through CfgBase
 * helpers. Linked objects come back as typed objects through Link or Links. The Get…DBID methods
 * read only the numeric id stored under the element name they pass, such as "Place" or
 * "AppServer".
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects
{
  // The structures held inside configuration objects.

  public class CfgAgentInfo : CfgBase
  {
    internal CfgAgentInfo(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Each entry of this collection is a CfgAgentLoginInfo view over one nested element.
    /// </summary>
    public ICollection<CfgAgentLoginInfo> AgentLogins { get { return Structs<CfgAgentLoginInfo>(); } }
    public int? GetPlaceDBID() { return Dbid("Place"); }
  }

  public class CfgAgentLoginInfo : CfgBase
  {
    internal CfgAgentLoginInfo(IConfService service, XElement xml) : base(service, xml) { }
    public CfgAgentLogin AgentLogin { get { return Link<CfgAgentLogin>(); } }
  }

  public class CfgCallingListInfo : CfgBase
  {
    internal CfgCallingListInfo(IConfService service, XElement xml) : base(service, xml) { }
    public CfgCallingList CallingList { get { return Link<CfgCallingList>(); } }
  }

  public class CfgConnInfo : CfgBase
  {
    internal CfgConnInfo(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// The linked application, while GetAppServerDBID below reads just its id from the same
    /// "AppServer" element.
    /// </summary>
    public CfgApplication AppServer { get { return Link<CfgApplication>(); } }
    public int? GetAppServerDBID() { return Dbid("AppServer"); }
    public string ConnProtocol { get { return Str(); } }
    /// <summary>
    /// Nullable, so an element missing from the XML can be told apart from any enumeration value.
    /// </summary>
    public CfgTraceMode? Mode { get { return Enum<CfgTraceMode>(); } }
    public string Id { get { return Str(); } }
    public int? TimoutLocal { get { return Int(); } }
    public int? TimoutRemote { get { return Int(); } }
    public string TransportParams { get { return Str(); } }
  }

  public class CfgGroup : CfgBase
  {
    internal CfgGroup(IConfService service, XElement xml) : base(service, xml) { }
    public string Name { get { return Str(); } }
    public CfgObjectState? State { get { return Enum<CfgObjectState>(); } }
    public CfgTenant Tenant { get { return Link<CfgTenant>(); } }
    public int? GetTenantDBID() { return Dbid("Tenant"); }
    /// <summary>
    /// The ids come from the "ManagerDBIDs" element as plain numbers, with no linked objects built.
    /// </summary>
    public ICollection<int> GetManagerDBIDs() { return Dbids("ManagerDBIDs"); }
    /// <summary>
    /// A collection of linked DNs, where GetManagerDBIDs above returns bare ids.
    /// </summary>
    public ICollection<CfgDN> RouteDNs { get { return Links<CfgDN>(); } }
    public KeyValueCollection UserProperties { get { return List(); } }
  }

  public class CfgPortInfo : CfgBase
  {
    internal CfgPortInfo(IConfService service, XElement xml) : base(service, xml) { }
    public string Id { get { return Str(); } }
    public string Port { get { return Str(); } }
    public string Description { get { return Str(); } }
    public string TransportParams { get { return Str(); } }
  }

  public class CfgServer : CfgBase
  {
    internal CfgServer(IConfService service, XElement xml) : base(service, xml) { }
    public CfgHost Host { get { return Link<CfgHost>(); } }
    public int? GetHostDBID() { return Dbid("Host"); }
    public int? GetBackupServerDBID() { return Dbid("BackupServer"); }
    public string Port { get { return Str(); } }
    /// <summary>
    /// Unlike the nullable integers elsewhere, a missing value reads as 0 here, so 0 and absence
    /// cannot be told apart; Attempts below does the same.
    /// </summary>
    public int Timeout { get { return Int() ?? 0; } }
    public int Attempts { get { return Int() ?? 0; } }
  }

  public class CfgSwitchAccessCode : CfgBase
  {
    internal CfgSwitchAccessCode(IConfService service, XElement xml) : base(service, xml) { }
    public CfgSwitch Switch { get { return Link<CfgSwitch>(); } }
    public int? GetSwitchDBID() { return Dbid("Switch"); }
  }
}
