/*
 * Holds the string keys for reporting and routing-based user data, a registry that routes requests
 * to providers, and plain holders for targets, routing context and connection settings.
 * RoutingBasedManager maps each Type to one IRoutingBased provider through Subscribe and
 * Unsubscribe. RequestToDo reads the "CommandParameter" entry from the parameters and checks the
 * interfaces of that value's runtime type against the registry. The first registered provider
 * found gets the request and its result. The other classes carry data only, with no logic beyond a
 * default or an empty dictionary set in the constructor.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.LRMSupport
{
    /// <summary>
    /// Every member is a constant, so no instance is needed; all keys share the "R_" prefix.
    /// </summary>
    public class ReportingKey
    {
        public const string InteractionId = "R_InteractionId";
        public const string TimeInFocus = "R_TimeInFocus";
        public const string AgentId = "R_AgentId";
        public const string AgentDBID = "R_AgentDBID";
        public const string PlaceDBID = "R_PlaceDBID";        
    }

    /// <summary>
    /// Follows which interaction has the visual focus and reports its in-focus time; the LRM
    /// support module registers the implementation and the login resolves it to start it.
    /// </summary>
    public interface ILRMInteractionMonitor
    {
    }
}
namespace Torravan.Desktop.Modules.Core.Model.RoutingBase
{
    public abstract class RoutingBasedUserData
    {
        public const string EmployeeId = "IW_RoutingBasedOriginalEmployeeId";
        public const string TargetId = "IW_RoutingBasedTargetId";
        public const string TargetType = "IW_RoutingBasedTargetType";
        public const string TargetSubType = "IW_RoutingBasedTargetSubType";
        public const string RequestType = "IW_RoutingBasedRequestType";
    }
    /// <summary>
    /// Only three counterparts to RoutingBasedUserData; there are no subtype or request-type keys
    /// here.
    /// </summary>
    public abstract class GAD_RoutingBasedUserData
    {
        public const string EmployeeId = "GD_TransferrerEmployeeId";
        public const string TargetId = "GD_TransferTargetId";
        public const string TargetType = "GD_TransferTargetType";
    }
    public abstract class RoutingBasedKey
    {
        public const string OwnerId = "OwnerId";
        public const string Destination = "Destination";
        public const string AlertSection = "AlertSection";
        public const string TargetValue = "TargetValue";
        public const string TargetId = "TargetId";
        /// <summary>
        /// Same literal that PublishRequest reads to choose a provider.
        /// </summary>
        public const string CommandParameter = "CommandParameter";
        public const string SharedInformation = "SharedInformation";
        public const string TargetType = "TargetType";
        public const string TargetSubType = "TargetSubType";
        public const string DisplayObject = "DisplayObject";
        public const string AdditionalTargetInformation = "AdditionalTargetInformation";
    }

    class RoutingBasedManager : IRoutingBasedManager
    {
        readonly ILogger log;
        /// <summary>
        /// One provider per Type; the key is an interface type matched against the command
        /// parameter.
        /// </summary>
        protected Dictionary<Type, IRoutingBased> dictionary;

        public RoutingBasedManager(ILogger log)
        {
            this.log = log.CreateChildLogger("RoutingBasedManager");
            if (log.IsDebugEnabled)
                this.log.Debug("RoutingBasedManager()");
            dictionary = new Dictionary<Type, IRoutingBased>();
        }
        ~RoutingBasedManager()
        {
            dictionary.Clear();
        }

        #region IRoutingBasedManager implementations
        /// <summary>
        /// The first registration for a type wins; a second one is logged, returns false and leaves
        /// the existing provider in place. routingBase must not be null, since its Name is logged.
        /// </summary>
        public bool Subscribe(Type type, IRoutingBased routingBase)
        {
            if (dictionary.ContainsKey(type))
            {
                log.Warn("The type '" + type + "' is already defined, provider:'" + routingBase.Name + "'");
                return false;
            }
            log.Info("The type '" + type + "' is subscribed , provider:'" + routingBase.Name + "'");
            dictionary.Add(type, routingBase);
            return true;
        }

        /// <summary>
        /// Removes the entry for the type whichever provider is passed. It returns true whether or
        /// not the type was registered, so the result does not show that anything was removed.
        /// </summary>
        public bool Unsubscribe(Type type, IRoutingBased routingBase)
        {
            if (dictionary.ContainsKey(type))
            {
                log.Info("The type '" + type + "' is unsubscribed , provider:'" + routingBase.Name + "'");
                dictionary.Remove(type);
                return true;
            }
            log.Warn("The type '" + type + "' is not found, provider:'" + routingBase.Name + "'");
            return true;
        }

        public bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            return PublishRequest(request, target, parameters);
        }
        #endregion

        #region protected routines
        /// <summary>
        /// Only the interfaces of the command parameter's runtime type are looked up, never its
        /// class. They are taken in the order GetInterfaces returns, which is not defined. Example:
        /// the parameter implements IA and IB and only IB is registered, so the IB provider handles
        /// it. Without a parameter or a matching provider, the result is false.
        /// </summary>
        protected bool PublishRequest(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            if (parameters.TryGetValue("CommandParameter") != null)
            {
                Type[] interfaces = parameters.TryGetValue("CommandParameter").GetType().GetInterfaces();

                foreach (Type type in interfaces)
                {
                    if (dictionary.ContainsKey(type))
                    {
                        IRoutingBased routingBasedType = dictionary[type] as IRoutingBased;

                        if (routingBasedType != null)
                        {
                            if (log.IsDebugEnabled)
                                log.DebugFormat("PublishRequest RoutingBase:'{2}' Request:'{0}' Target:'{1}'", request, target,
                                                routingBasedType.Name);
                            // The provider's answer is final; other matching interfaces are not
                            // tried even if it returns false.
                            return routingBasedType.RequestToDo(request, target, parameters);
                        }
                    }
                }
                if (log.IsWarnEnabled)
                    log.WarnFormat("PublishRequest doesn't find RoutingBased for '{2}'   Request:'{0}' Target:'{1}'",
                                request, target, parameters["CommandParameter"]);
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Plain settable values with no validation; several are typed object so any target
    /// representation fits.
    /// </summary>
    public class RoutingBasedTargetObject : IRoutingBasedTargetObject
    {
        #region IRoutingBasedTargetObject implementations
        public string OwnerId
        {
            get;
            set;
        }
        public object ObjectApplyRequest
        {
            get;
            set;
        }
        public object TargetId
        {
            get;
            set;
        }
        public object TargetValue
        {
            get;
            set;
        }
        public object Destination
        {
            get;
            set;
        }
        public string AlertSection
        {
            get;
            set;
        }
        #endregion IRoutingBasedTargetObject implementations
    }

    class RoutingBaseInformation : IRoutingBaseInformation
    {
        public RoutingBaseInformation()
        {
            // Context is created here and its setter is private, so it is never null for callers.
            Context = new Dictionary<string, object>();
        }
        #region IRoutingBaseInformation implementations
        public IDictionary<string, object> Context { get; private set; }
        #endregion
    }

}
namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Torravan.Platform.Commons.Connection.Configuration;

    using Protocol;

    class ConnectionParameters : IConnectionParameters, IAddpInformation, IIPInformation
    {
        public ConnectionParameters()
        {
            // Parameters start as available; every other member keeps its type default until set,
            // with LocalBindingPort null when no port is given.
            IsAvailable = true;
        }

        #region IConnectionParameters implementations
        public Role Role { get; set; }

        public bool IsAvailable { get; set; }

        public CfgApplication Application { get; set; }

        public IServerInformation ServerInformation { get; set; }

        public bool UseTLS { get; set; }

        public int? LocalBindingPort { get; set; }

        public string LocalBindingHost { get; set; }

        public string AddpTimeoutLocal { get; set; }

        public string AddpTimeoutRemote { get; set; }

        public AddpTraceMode AddpTraceMode { get; set; }

        public bool UseAddp { get; set; }

        public string IPVersion { get; set; }

        public string IPVersionSource { get; set; }
        #endregion IConnectionParameters implementations
    }

}
