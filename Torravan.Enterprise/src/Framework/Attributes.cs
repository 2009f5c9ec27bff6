using System;
using System.Reflection;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Framework
{
  /// <summary>
  /// The event names (under a key) a handler wants.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public class EnterpriseFilterAttribute : Attribute
  {
    public EnterpriseFilterAttribute(params string[] filters) : this(string.Empty, filters) { }
    public EnterpriseFilterAttribute(string key, string[] filters) { Key = key; Filters = filters; }
    public string Key { get; private set; }
    public string[] Filters { get; private set; }
  }
}

namespace Torravan.Enterprise.Framework.Attributes
{
  /// <summary>
  /// The category a protocol request serves (e.g. "agent"), or a service belongs to.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public class EnterpriseCategoryAttribute : Attribute
  {
    public EnterpriseCategoryAttribute(string category) { Category = category; }
    public string Category { get; private set; }
  }

  /// <summary>
  /// A strategy, by name (or by type, built with the name), that a handler's events go through.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public class EnterpriseStrategyAttribute : Attribute
  {
    public EnterpriseStrategyAttribute(string strategy) { Strategy = strategy; }
    public EnterpriseStrategyAttribute(string strategy, Type strategyType) : this(strategy) { StrategyType = strategyType; }
    public string Strategy { get; private set; }
    public Type StrategyType { get; private set; }
  }

  /// <summary>
  /// Marks a service interface; the provider registers its implementations under this name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true)]
  public class EnterpriseServiceAttribute : Attribute
  {
    public EnterpriseServiceAttribute() { }
    public EnterpriseServiceAttribute(string name) { Name = name; }
    public EnterpriseServiceAttribute(string name, string description, string serviceName, string version) : this(name) { }
    public string Name { get; private set; }
  }

  /// <summary>
  /// Marks a method as a handler of an object's events; the container registers it on build-up.
  /// Uid tells one declaration from another; Filter names the broker filters it adds; Channel,
  /// the channel whose events it wants.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public abstract class EnterpriseEventAttribute : Torravan.Enterprise.Framework.EnterpriseFilterAttribute
  {
    protected EnterpriseEventAttribute(string uid, params string[] filters) : base(filters)
    {
      Uid = string.IsNullOrEmpty(uid) ? Guid.NewGuid() : new Guid(uid);
      Filter = filters != null && filters.Length > 0 ? filters : null;
    }
    public Guid Uid { get; private set; }
    public string[] Filter { get; private set; }
    public string Channel { get; set; }
  }

  public class EnterpriseAgentEventAttribute : EnterpriseEventAttribute
  {
    public EnterpriseAgentEventAttribute(string uid, params string[] filters) : base(uid, filters) { }
  }

  public class EnterpriseDeviceEventAttribute : EnterpriseEventAttribute
  {
    public EnterpriseDeviceEventAttribute(string uid, params string[] filters) : base(uid, filters) { }
  }

  public class EnterpriseInteractionEventAttribute : EnterpriseEventAttribute
  {
    public EnterpriseInteractionEventAttribute(string uid, params string[] filters) : base(uid, filters) { }
  }

  public class EnterpriseMonitorEventAttribute : EnterpriseEventAttribute
  {
    public EnterpriseMonitorEventAttribute(string uid, params string[] filters) : base(uid, filters) { }
  }

  /// <summary>
  /// Marks a protocol plug-in: a type whose CreateCommands gives the requests of a category.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class EnterpriseProtocolAttribute : Attribute
  {
    public EnterpriseProtocolAttribute(string name) { Name = name; }
    public string Name { get; private set; }
  }

  /// <summary>
  /// A switch type a protocol plug-in serves.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class EnterpriseSwitchAttribute : Attribute
  {
    public EnterpriseSwitchAttribute(string switchType) { SwitchType = switchType; }
    public EnterpriseSwitchAttribute(string switchType, string description) : this(switchType) { }
    public string SwitchType { get; private set; }
  }

  /// <summary>
  /// The media a protocol plug-in serves.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class EnterpriseMediaAttribute : Attribute
  {
    public EnterpriseMediaAttribute(MediaType media) { Media = media; }
    public EnterpriseMediaAttribute(MediaType media, string description) : this(media) { }
    public MediaType Media { get; private set; }
  }

  /// <summary>
  /// The client protocol a protocol plug-in drives.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class EnterpriseChannelProtocolAttribute : Attribute
  {
    public EnterpriseChannelProtocolAttribute(Type channelProtocol) { ChannelProtocol = channelProtocol; }
    public Type ChannelProtocol { get; private set; }
  }

  /// <summary>
  /// A handler found on a built object: its event attribute with all the method's attributes,
  /// the method and the object it runs on (null for a static method).
  /// </summary>
  public class EnterpriseContextCallback
  {
    public EnterpriseContextCallback(Attribute contextAttribute, object[] contextAttributeList, MethodInfo contextMethod, object contextObject)
    {
      ContextAttribute = contextAttribute;
      ContextAttributeList = contextAttributeList;
      ContextMethod = contextMethod;
      ContextObject = contextObject;
    }
    public Attribute ContextAttribute { get; private set; }
    public object[] ContextAttributeList { get; private set; }
    public MethodInfo ContextMethod { get; private set; }
    public object ContextObject { get; private set; }
  }
}
