namespace Torravan.Desktop.Modules.Core.Model.Configuration
{
    /// <summary>
    /// the configuration server notification indicates for which configuration server events the client application will be notified
    /// </summary>
    public enum eConfigServerNotification
    {
        /// <summary>
        /// the client application will not be notified of any configuration server events, default value
        /// </summary>
        None,
        /// <summary>
        /// the client application will be notified of all configuration server events
        /// </summary>
        All,
        /// <summary>
        /// the client application will be notified of configuration server events that involve a change for the agent who is logged in the client application
        /// </summary>
        ThisAgent,
        /// <summary>
        /// the client application will be notified of configuration server events that involve a change for the client application itself
        /// </summary>
        ThisAplication,
        /// <summary>
        /// the client application will be notified of configuration server events that involve a change for the client application itself
        /// </summary>	
        ThisApplication,
        /// <summary>
        /// the client application will be notified of configuration server events that involve a change concerning the tenant on which the agent is logged
        /// </summary>
        ThisTenant,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of transactions of types Dictionary, List and Table
        /// </summary>
        Transactions,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of persons
        /// </summary>
        Persons,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of skills
        /// </summary>
        Skills,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of agent groups
        /// </summary>
        AgentGroups,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of DNs
        /// </summary>
        DNs,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of business attributes
        /// </summary>
        BusinessAttributes,
        /// <summary>
        /// The client application will be notified of createion, modification or deletion of business attribute values
        /// </summary>
        BusinessAttributeValues,
        /// <summary>
        /// Notification of script changes.
        /// </summary>
        Script,
    }
}
