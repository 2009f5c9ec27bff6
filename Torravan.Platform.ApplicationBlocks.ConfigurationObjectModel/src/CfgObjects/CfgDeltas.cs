/*
 * Reads a configuration change notice's XML through typed delta classes. CfgDelta finds the
 * changed object's DBID in the XML and works out its object type from the subclass's own class
 * name. Each subclass exposes the changed values through Changed or Struct, and the added, changed
 * and deleted entries of its lists. CfgDeltaGroup is not a delta itself: it is reached through
 * CfgDeltaAgentGroup and has no DBID or type of its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects
{
  /// <summary>
  /// A change notice's delta: the changed values of the object in the element named after the
  /// object's class, and the added, changed and deleted entries of its lists.
  /// </summary>
  public abstract class CfgDelta : CfgBase, ICfgObject
  {
    protected CfgDelta(IConfService service, XElement xml) : base(service, xml) { }

    public int ObjectDbid
    {
      get
      {
        // Takes the first DBID element at any depth, in document order, and parses its value
        // attribute. No DBID element gives 0, and a non-numeric value makes int.Parse throw
        // FormatException.
        var dbid = Xml.Descendants("DBID".GetXName()).FirstOrDefault();
        return dbid == null ? 0 : int.Parse(dbid.Attribute("value").Value);
      }
    }

    public CfgObjectType ObjectType
    {
      // Built from the class name: CfgDeltaPerson gives "CFGPerson". Enum.Parse must find that
      // name among the CfgObjectType members, matching case, or it throws ArgumentException. A new
      // delta class must therefore be named CfgDelta followed by the suffix of an existing member.
      get { return (CfgObjectType)System.Enum.Parse(typeof(CfgObjectType), "CFG" + GetType().Name.Substring("CfgDelta".Length)); }
    }

    /// <summary>
    /// The changed values, in the element of the object's class.
    /// </summary>
    protected T Changed<T>() where T : CfgBase
    {
      return Struct<T>();
    }
  }

  public class CfgDeltaAgentGroup : CfgDelta
  {
    internal CfgDeltaAgentGroup(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Group-level changes come through CfgDeltaGroup, which is read with Struct like any other
    /// structure.
    /// </summary>
    public CfgDeltaGroup DeltaGroupInfo { get { return Struct<CfgDeltaGroup>(); } }
    public ICollection<CfgPerson> AddedAgents { get { return Links<CfgPerson>(); } }
    public ICollection<CfgPerson> DeletedAgents { get { return Links<CfgPerson>(); } }
  }

  public class CfgDeltaGroup : CfgBase
  {
    internal CfgDeltaGroup(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Reads the name from the CfgGroup structure and gives null when that structure is absent.
    /// Struct is called twice: once for the check and once for the value.
    /// </summary>
    public string Name { get { return Struct<CfgGroup>() == null ? null : Struct<CfgGroup>().Name; } }
    public KeyValueCollection AddedUserProperties { get { return List(); } }
    public KeyValueCollection ChangedUserProperties { get { return List(); } }
    public KeyValueCollection DeletedUserProperties { get { return List(); } }
  }

  /// <summary>
  /// The list names mirror the AppServers and Options of CfgApplication.
  /// </summary>
  public class CfgDeltaApplication : CfgDelta
  {
    internal CfgDeltaApplication(IConfService service, XElement xml) : base(service, xml) { }
    public ICollection<CfgConnInfo> AddedAppServers { get { return Structs<CfgConnInfo>(); } }
    public ICollection<CfgConnInfo> ChangedAppServers { get { return Structs<CfgConnInfo>(); } }
    public ICollection<CfgConnInfo> DeletedAppServers { get { return Structs<CfgConnInfo>(); } }
    public KeyValueCollection AddedOptions { get { return List(); } }
    public KeyValueCollection ChangedOptions { get { return List(); } }
    public KeyValueCollection DeletedOptions { get { return List(); } }
  }

  public class CfgDeltaPerson : CfgDelta
  {
    internal CfgDeltaPerson(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Every name property below reads Person again. When Changed returns null, all of them are
    /// null.
    /// </summary>
    private CfgPerson Person { get { return Changed<CfgPerson>(); } }
    public string UserName { get { return Person == null ? null : Person.UserName; } }
    public string FirstName { get { return Person == null ? null : Person.FirstName; } }
    public string LastName { get { return Person == null ? null : Person.LastName; } }
    public string EmployeeID { get { return Person == null ? null : Person.EmployeeID; } }
    public string ExternalID { get { return Person == null ? null : Person.ExternalID; } }
    public string EmailAddress { get { return Person == null ? null : Person.EmailAddress; } }
    public KeyValueCollection AddedUserProperties { get { return List(); } }
    public KeyValueCollection ChangedUserProperties { get { return List(); } }
    public KeyValueCollection DeletedUserProperties { get { return List(); } }
  }

  public class CfgDeltaSkill : CfgDelta
  {
    internal CfgDeltaSkill(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Null when Changed returns null.
    /// </summary>
    public string Name { get { return Changed<CfgSkill>() == null ? null : Changed<CfgSkill>().Name; } }
  }

  public class CfgDeltaTenant : CfgDelta
  {
    internal CfgDeltaTenant(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// As in the other deltas, user properties come as three separate key-value collections: added,
    /// changed and deleted.
    /// </summary>
    public KeyValueCollection AddedUserProperties { get { return List(); } }
    public KeyValueCollection ChangedUserProperties { get { return List(); } }
    public KeyValueCollection DeletedUserProperties { get { return List(); } }
  }

  public class CfgDeltaTransaction : CfgDelta
  {
    internal CfgDeltaTransaction(IConfService service, XElement xml) : base(service, xml) { }
    /// <summary>
    /// Just another name for ObjectDbid, so it is 0 when the XML holds no DBID.
    /// </summary>
    public int DBID { get { return ObjectDbid; } }
    public string Name { get { return Changed<CfgTransaction>() == null ? null : Changed<CfgTransaction>().Name; } }
    public KeyValueCollection AddedUserProperties { get { return List(); } }
    public KeyValueCollection ChangedUserProperties { get { return List(); } }
    public KeyValueCollection DeletedUserProperties { get { return List(); } }
  }
}
