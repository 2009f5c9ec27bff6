namespace Torravan.Platform.Routing.Protocols.RoutingServer
{
    /// <summary>
    /// Identifies the type of call to T-Server.
    /// </summary>
    public
        enum
            CallType
    {
        /// <summary>
        /// CFTYPE_UNKNOWN
        /// The call type does not match any of the supported types; either the call type cannot be determined at the time of reporting (for example, for RegisterAddress) or is intentionally withheld.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// CFTYPE_INTERNAL
        /// Internal
        /// </summary>
        Internal = 1,
        /// <summary>
        /// CFTYPE_INBOUND
        /// Inbound
        /// </summary>
        Inbound = 2,
        /// <summary>
        /// CFTYPE_OUTBOUND
        /// Outbound
        /// </summary>
        Outbound = 3,
        /// <summary>
        /// CFTYPE_CONSULT
        /// The call type is a consultation.
        /// </summary>
        Consult = 4
    }

    /// <summary>
    /// Client type
    /// </summary>
    public
        enum
            ClientType
    {
        /// <summary>
        /// T_CLIENT_GENERIC
        /// Symantic is not defined. T-Server takes it as CTI applicatoon.
        /// </summary>
        Generic = 0,
        /// <summary>
        /// T_CLIENT_IDE
        /// Integrated development environment (IDE).
        /// </summary>
        Ide = 4
    }

    /// <summary>
    /// Error code
    /// </summary>
    public
        enum
            ErrorCode
    {
        /// <summary>
        /// R_ERRCODE_NOERROR
        /// Operation was successful.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// R_ERRCODE_SYNTAX
        /// Syntax error.
        /// </summary>
        SyntaxError = 1,
        /// <summary>
        /// R_ERRCODE_NOTOWNER
        /// Does not own.
        /// </summary>
        NotOwner = 2,
        /// <summary>
        /// R_ERRCODE_NOTUSER
        /// Does not employ.
        /// </summary>
        NotUser = 3,
        /// <summary>
        /// R_ERRCODE_NOTAVL
        /// Fails either due to temporal resources overload or subsystem outage.
        /// </summary>
        NotAvailable = 4,
        /// <summary>
        /// R_ERRCODE_IOERR
        /// Interconnection error
        /// </summary>
        IOError = 5,
        /// <summary>
        /// R_ERRCODE_MAXCLLS
        /// Maximum number of similar requests have been exceeded.
        /// </summary>
        MaxClients = 6,
        /// <summary>
        /// R_ERRCODE_REJECTED
        /// Failed, call rejected.
        /// </summary>
        Rejected = 7,
        /// <summary>
        /// R_ERRCODE_DEFRTE
        /// Cannot process call, proceed with default routing.
        /// </summary>
        DefaultRouting = 8,
        /// <summary>
        /// R_ERRCODE_NOINFO
        /// Not enough information
        /// </summary>
        NoCall = 9
    }

    /// <summary>
    /// Routing point status
    /// </summary>
    public
        enum
            RoutingPointStatus
    {
        /// <summary>
        /// R_RP_RELEASED
        /// Open or Configure DN
        /// </summary>
        Released = 0,
        /// <summary>
        /// R_RP_LOADED
        /// Assigned or Route DN
        /// </summary>
        Loaded = 1
    }

    /// <summary>
    /// Statistic usage
    /// </summary>
    public
        enum
            StatisticUsage
    {
        /// <summary>
        /// R_STAT_ANY
        /// Any r calc
        /// </summary>
        Any = 0,
        /// <summary>
        /// R_STAT_MIN
        /// Min r calc
        /// </summary>
        Min = 1,
        /// <summary>
        /// R_STAT_MAX
        /// Max r calc
        /// </summary>
        Max = 2
    }
}
