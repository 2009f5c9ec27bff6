using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  public enum ConfEventType
  {
    ObjectCreated,
    ObjectUpdated,
    ObjectDeleted,
    Created = ObjectCreated,
    Updated = ObjectUpdated
  }

  /// <summary>
  /// A change notice of the configuration server: the object's type and DBID, and for an update
  /// the delta (CfgDelta... object) that was applied.
  /// </summary>
  public class ConfEvent
  {
    internal ConfEvent(ConfEventType eventType, CfgObjectType objectType, int objectId, ICfgObject delta)
    {
      EventType = eventType;
      ObjectType = objectType;
      ObjectId = objectId;
      Delta = delta;
    }

    public ConfEventType EventType { get; private set; }

    public CfgObjectType ObjectType { get; private set; }

    public int ObjectId { get; private set; }

    public ICfgObject Delta { get; private set; }
  }

  /// <summary>
  /// The notice of a new object, which it carries.
  /// </summary>
  public class ConfEventObjectCreated : ConfEvent
  {
    internal ConfEventObjectCreated(ICfgObject obj)
      : base(ConfEventType.ObjectCreated, obj.ObjectType, obj.ObjectDbid, null)
    {
      Object = obj;
    }

    public ICfgObject Object { get; private set; }
  }

  /// <summary>
  /// What to be notified of: objects of a type, of a tenant, or one object (-1 for any).
  /// </summary>
  public class NotificationQuery
  {
    public NotificationQuery()
    {
      ObjectType = CfgObjectType.CFGNoObject;
      ObjectDbid = -1;
      TenantDbid = -1;
    }

    public CfgObjectType ObjectType { get; set; }

    public int ObjectDbid { get; set; }

    public int TenantDbid { get; set; }

    internal KeyValueCollection ToSubscription()
    {
      var subscription = new KeyValueCollection();
      if (ObjectType != CfgObjectType.CFGNoObject) subscription.Add("object_type", (int)ObjectType);
      if (ObjectDbid != -1) subscription.Add("object_dbid", ObjectDbid);
      if (TenantDbid != -1) subscription.Add("tenant_dbid", TenantDbid);
      return subscription;
    }
  }

  /// <summary>
  /// A notification registered on the server, given back to unsubscribe.
  /// </summary>
  public class Subscription
  {
    internal Subscription(KeyValueCollection notification)
    {
      Notification = notification;
    }

    internal KeyValueCollection Notification { get; private set; }
  }
}
