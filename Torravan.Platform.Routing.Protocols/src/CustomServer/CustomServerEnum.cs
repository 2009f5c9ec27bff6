namespace Torravan.Platform.Routing.Protocols.CustomServer
{
    /// <summary>
    /// Error code
    /// </summary>
    public
        enum
            ErrorCode
    {
        /// <summary>
        /// C_ERRCODE_NOERROR
        /// Operation was successful.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// C_ERRCODE_SYNTAX
        /// Syntax error.
        /// </summary>
        SyntaxError = 1,
        /// <summary>
        /// C_ERRCODE_NOTOWNER
        /// Does not own.
        /// </summary>
        NotOwner = 2,
        /// <summary>
        /// C_ERRCODE_NOTUSER
        /// Does not employ.
        /// </summary>
        NotUser = 3,
        /// <summary>
        /// C_ERRCODE_NOTAVL
        /// Fails either due to temporal resources overload or subsystem outage.
        /// </summary>
        NotAvailable = 4,
        /// <summary>
        /// C_ERRCODE_IOERR
        /// Interconnection error
        /// </summary>
        IOError = 5
    }

    /// <summary>
    /// Information status
    /// </summary>
    public
        enum
            Status
    {
        /// <summary>
        /// C_STATUS_INFO
        /// Non-critical information
        /// </summary>
        Info = 0,
        /// <summary>
        /// C_STATUS_NOMORE
        /// All information has been sent.
        /// </summary>
        NoMore = 1
    }
}
