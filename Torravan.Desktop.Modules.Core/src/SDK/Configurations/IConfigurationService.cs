using System;
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    /// <summary>
    /// Contract for the configuration server session: connection settings, tenant and agent
    /// context, object reads, change notifications and per-site connection lookup. It extends
    /// INotifyPropertyChanged, so implementations are expected to raise PropertyChanged for bound
    /// views.
    /// </summary>
    public interface IConfigurationService : INotifyPropertyChanged
    {
        event EventHandler DRSwitchover;

        string URL { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        /// <summary>
        /// IsConnected has a public setter, so it reports whatever was last assigned, not a live
        /// check of the socket.
        /// </summary>
        bool IsConnected { get; set; }

        string ConfigServerHost { get; set; }

        /// <summary>
        /// The port is held as a string; parse it before any numeric use.
        /// </summary>
        string ConfigServerPort { get; set; }

        string ApplicationName { get; set; }

        string ApplicationType { get; }

        bool IsDisasterResoveryPairedServer { get; }

        CfgAppType AppType { get; }

        ConfServerProtocol ConfigServerProtocol { get; }

        IConfService ConfigService { get; }

        CfgApplication MyApplication { get; }

        ICollection<CfgConnInfo> ConnectedApplications { get; }

        List<CfgApplication> ReadableConnectedApplications { get; }
        /// <summary>
        /// Connects to ConfigServer
        /// </summary>
        /// <returns>When unable to connect, returns false, otherwise returns true.</returns>
        [Obsolete("Since 8.1.4, Use ConnectEx")]
        bool Connect();

        /// <summary>
        /// Returns a response object instead of a bool; this is the replacement the obsolete
        /// Connect points to.
        /// </summary>
        IConfigurationServerResponse ConnectEx();

        /// <summary>
        /// Closes the connection to ConfigServer. Allows you to Connect with different settings.
        /// </summary>
        void Disconnect();

        void TraceConfiguredConnections();

        bool ApplicationIsInitialized { get; set; }

        int WorkingTenant { get; set; }

        string WorkingTenantName { get; set; }

        string WorkingTenantPassword { get; set; }

        int AgentDbid { get; set; }

        string ClientPort { get; set; }

        string ClientAddress { get; set; }

        /// <summary>
        /// Each subscription is taken on behalf of an asker object, and UnsubscribeNotification
        /// takes both the subscription and an asker again.
        /// </summary>
        Subscription SubscribeNotification(ICfgObject CfgObject, object asker);

        Subscription SubscribeNotification(NotificationQuery notificationQuery, object asker);

        void UnsubscribeNotification(Subscription subscription, object asker);

        void RegisterNotification();

        DateTime? LastLoginTime { get; }

        event EventHandler NecessaryNotificationAgainEvent;

        /// <summary>Retrieves a collection of objects whose type is inherited from
        /// ICfgObject, based on specified query.</summary>
        /// <remarks>
        ///   <para class="MsoBodyText">If the collection of objects does not
        /// exist in your configuration database, the method returns an empty list. Select the
        /// format for your query from the Configuration Object Model abstraction.</para>
        /// </remarks>
        /// <param name="query">The ICfgQuery object.</param>
        /// <returns>A collection of objects, inherited from the ICfgObject interface, whose type was
        ///     specified in the ICfgQuery type parameter.</returns>
        ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject;

        T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject;

        ICfgObject RetrieveObject(ICfgQuery query);

        bool IsAvailableConnection(CfgAppType cfgAppType);

        /// <summary>
        /// Results come back through the callback as IEventConfReadObjects, whose PacketId, Count,
        /// TotalCount and IsFinished describe a delivery that may span several calls.
        /// </summary>
        void RequestReadObjects(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, bool keepUserProperties);

        void RequestBriefInfo(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey);

        /// <summary>
        /// Same request, with a BackgroundMode chosen by the caller.
        /// </summary>
        void RequestReadObjects(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, bool keepUserProperties, BackgroundMode mode);

        void RequestBriefInfo(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, BackgroundMode mode);

        string GetServerVersion();

        string CodePageEncoding { get; }
        
        /// <summary>
        /// Has the user entered the password on CMB Login?
        /// </summary>
        bool IsExternalAuthentication { get; }

        void ChangePasswordRegistration(string newPassword);

        IConfigurationServerResponse SwitchOverRegistrationPassword();

        event EventHandler SwitchOverUserMustChangePasswordEvent;

        int PreloadCacheObjects();

        string ServicePrincipalName { get; set; }

        ICollection<Cluster.IConnectionDefinition> AvailableConnections { get; }
        /// <summary>
        /// Dependent on Copy/Clone for ConnectionDefinition
        /// Caution: the connection's environment name could be empty if it's built from a obsolete constructor  
        /// </summary>
        /// <returns>return null if can't find or the application</returns>
        Cluster.IConnectionDefinition GetAvailableConnection(CfgAppType appType);

        /// <summary>
        /// Lookups by application type or by site; GetConnection below narrows to one site and one
        /// type.
        /// </summary>
        ICollection<Cluster.IConnectionDefinition> GetAllConnections(CfgAppType appType);

        ICollection<Cluster.IConnectionDefinition> GetAllConnections(string site);

        Cluster.IConnectionDefinition GetConnection(string site, CfgAppType appType);


        string ConfigurationKey { get; set; }

        /// <summary>
        /// Read-only here, while EnvironmentName on IConnectionDefinition can be set and may be
        /// empty.
        /// </summary>
        string ClusterEnvironmentName { get; }
    }


}
