/*
 * Builds a fixed catalogue of log message templates and a fixed header record that describes the
 * set as a whole. Each template pairs a numeric ID, a log level, a symbolic name and a
 * printf-style text. The static field initializer calls the private factory once to fill a static
 * list, and callers see that list only through a read-only wrapper, so its membership cannot
 * change through this class after it is built. The header is not stored with the list; its getter
 * builds a new object from literal values on every read. Neither property depends on the other, so
 * no order of calls is needed.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Platform.Logging.Utilities
{
    /// <summary>
    /// Internal, so only code in the same assembly can read the catalogue. Being static, it has no
    /// instances, and all its state sits in one shared field. It adds, removes, merges and looks up
    /// nothing by ID or name. It only exposes the whole set, so any search for a given ID or
    /// symbolic name has to happen in the code that consumes MessageTemplates. Changes to the
    /// catalogue are made by editing the literal entries in InitTemplates, because nothing reads
    /// templates from a file or from configuration.
    /// </summary>
    internal static class CommonMessageTemplates
    {
        /// <summary>
        /// The static field initializer fills this from InitTemplates, and the runtime runs that
        /// initializer before the field is first read. readonly stops the reference from being
        /// reassigned, but the List itself stays mutable. MessageTemplates hands out only a
        /// read-only view, so callers outside this class cannot add or remove entries. Nothing here
        /// modifies the list after it is built, so concurrent readers on any thread enumerate the
        /// same, unchanging contents. If InitTemplates threw, every later use of the class would
        /// throw TypeInitializationException for the rest of the process.
        /// </summary>
        private static readonly List<LmsMessageTemplate> templates = InitTemplates();

        /// <summary>
        /// Describes the template set as a whole rather than any single message. It passes five
        /// string values by position to the LmsFileHeader constructor, and that type defines what
        /// each position means. All five arguments are strings, so swapping two of them here would
        /// still compile and would silently put values in the wrong fields. Nothing in this class
        /// checks that the header agrees with the list built by InitTemplates. If entries are added
        /// or renumbered, the header values do not update by themselves.
        /// </summary>
        public static LmsFileHeader Header
        {
            // There is no backing field, so the getter creates a new LmsFileHeader on each read
            // instead of returning a cached one. Two reads give two distinct instances. These are
            // different by reference, and they compare as equal only if LmsFileHeader defines
            // value equality. If that type allows its state to change, a caller that changes its
            // own instance does not affect what later reads return, because every read starts
            // again from the literals below.
            get
            {
                // Every argument is a compile-time literal, so the header never varies at run
                // time. It takes nothing from the environment, from configuration or from the
                // template list. This class treats the first value as an opaque string and passes
                // it on unchanged. An edit to any of the five literals changes what every caller
                // receives, and no other place in this class can override them.
                return new LmsFileHeader(
                    "64e77fb5",
                    "LMS",
                    "1.0",
                    "common.lms",
                    "7.5.000");
            }
        }

        /// <summary>
        /// Typed as ICollection&lt;LmsMessageTemplate&gt;, which gives callers Count, Contains,
        /// CopyTo and enumeration in list order. The object behind it is a ReadOnlyCollection, so
        /// IsReadOnly is true and the interface's Add, Remove and Clear throw
        /// NotSupportedException. Enumeration follows the order written in InitTemplates, and that
        /// order is not strictly by ID: 2024 sits between 2003 and 2004. Code that needs the
        /// entries sorted, or needs fast lookup by ID, must sort or index them itself.
        /// </summary>
        public static ICollection<LmsMessageTemplate> MessageTemplates
        {
            // Nothing is copied here. Each read allocates only a small wrapper that reads straight
            // through to the one shared list, so calling the property many times costs little.
            // Every wrapper shows the same entries in the same order, because the underlying list
            // is never changed after initialization. Callers that keep a reference to a wrapper
            // and callers that ask for a new one each time see identical contents.
            get
            {
                // List<T>.AsReadOnly wraps the list rather than copying it, so the template
                // objects reached through the wrapper are the same instances held in the static
                // field. The wrapper blocks only changes to the collection itself. Whether a
                // template's own properties can be changed depends on LmsMessageTemplate, and this
                // class does not guard against that. Casting the result back to List<T> fails,
                // because the wrapper is a different type, so callers cannot reach the mutable
                // list this way.
                return templates.AsReadOnly();
            }
        }

        /// <summary>
        /// Called only by the static field initializer, so it runs once per application domain. It
        /// takes no input, and every value it uses is a literal. It returns a new list filled from
        /// a collection initializer, which adds each entry in the order written, one after another.
        /// If building any entry throws, the exception escapes through type initialization. The
        /// class then stays unusable for the rest of the process, and no partial list is ever
        /// exposed.
        /// </summary>
        private static List<LmsMessageTemplate> InitTemplates()
        {
            // Each entry is built as ID, level, symbolic name, text. IDs fall into numeric bands
            // from 1000 up to 9999, and no ID is repeated, although the List does not enforce
            // that. The level is set per entry and does not follow the band. Most of the 4100s are
            // Trace, but 4106, 4107, 4118 and 4119 are Standard and 4115 is Alarm. Texts use C
            // printf placeholders (%s, %d, %ld) filled in order. For example, 4502 needs three
            // strings, then an integer for port %d, then a reason string. Trailing spaces and
            // escaped quotes are part of each text.
            return new List<LmsMessageTemplate> {
                new LmsMessageTemplate(1000, LmsBasedLogLevel.Standard, "GCTI_EXIT", "%s Exiting"),
                new LmsMessageTemplate(2000, LmsBasedLogLevel.Standard, "GCTI_REGISTRY", "Unable to obtain registry key: '%s', subkey: '%s'"),
                new LmsMessageTemplate(2001, LmsBasedLogLevel.Standard, "GCTI_STDLIB", "Standard library '%s' initialization failed"),
                new LmsMessageTemplate(2002, LmsBasedLogLevel.Standard, "GCTI_LOAD_RESOURCE", "Unable to load resource '%s', error code '%s'"),
                new LmsMessageTemplate(2003, LmsBasedLogLevel.Standard, "GCTI_MEMORY", "Insufficient memory"),
                new LmsMessageTemplate(2024, LmsBasedLogLevel.Standard, "GCTI_SIGNAL", "OS signal '%s' received"),
                new LmsMessageTemplate(2004, LmsBasedLogLevel.Standard, "GCTI_DISK_SPACE", "Not enough disk space"),
                new LmsMessageTemplate(2005, LmsBasedLogLevel.Standard, "GCTI_DISK_PERMISSION", "Not enough permissions to perform disk operation"),
                new LmsMessageTemplate(2006, LmsBasedLogLevel.Standard, "GCTI_FILE_NOT_FOUND", "File '%s' not found "),
                new LmsMessageTemplate(2007, LmsBasedLogLevel.Standard, "GCTI_PATH_NOT_FOUND", "Path '%s' not found"),
                new LmsMessageTemplate(2008, LmsBasedLogLevel.Standard, "GCTI_DRIVE_NOT_FOUND", "Drive '%s' not found"),
                new LmsMessageTemplate(2009, LmsBasedLogLevel.Standard, "GCTI_LOCK_FILE", "Cannot access file '%s', it is locked"),
                new LmsMessageTemplate(2010, LmsBasedLogLevel.Standard, "GCTI_CREATE", "Cannot create file or folder '%s'"),
                new LmsMessageTemplate(2011, LmsBasedLogLevel.Standard, "GCTI_FILE_NAME", "File name '%s' is too long"),
                new LmsMessageTemplate(2012, LmsBasedLogLevel.Standard, "GCTI_FILE_HANDLE", "No more system file handlers"),
                new LmsMessageTemplate(2013, LmsBasedLogLevel.Standard, "GCTI_INVALID_NAME", "File name, folder name syntax is incorrect"),
                new LmsMessageTemplate(2014, LmsBasedLogLevel.Standard, "GCTI_DIR_NOT_EMPTY", "The directory '%s' is not empty"),
                new LmsMessageTemplate(2015, LmsBasedLogLevel.Standard, "GCTI_PIPE_BROKEN", "Pipe has been broken"),
                new LmsMessageTemplate(2016, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_OPEN", "Unable to open %s file '%s', error code %d "),
                new LmsMessageTemplate(2017, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_CLOSE", "Unable to close %s file '%s', error code %d "),
                new LmsMessageTemplate(2018, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_READ", "Unable to read %s file '%s', error code %d "),
                new LmsMessageTemplate(2019, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_WRITE", "Unable to write %s file '%s', error code %d "),
                new LmsMessageTemplate(2020, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_CREATE", "Unable to create %s file/folder '%s', error code %d "),
                new LmsMessageTemplate(2021, LmsBasedLogLevel.Standard, "GCTI_FILE_UNABLE_TO_DELETE", "Unable to delete %s file/folder '%s', error code %d"),
                new LmsMessageTemplate(2100, LmsBasedLogLevel.Standard, "GCTI_WRONG_COMMAND", "Wrong command %s, state %s, client %s"),
                new LmsMessageTemplate(2101, LmsBasedLogLevel.Standard, "GCTI_NET_READ", "Data read error, client %s, socket number %d, error code %d"),
                new LmsMessageTemplate(2102, LmsBasedLogLevel.Standard, "GCTI_NET_SEND", "Data send error, client %s, socket number %d, error code %d"),
                new LmsMessageTemplate(2200, LmsBasedLogLevel.Standard, "GCTI_PROCESS_START", "Cannot start new process"),
                new LmsMessageTemplate(2201, LmsBasedLogLevel.Standard, "GCTI_PROCESS_STOP", "Cannot stop the process"),
                new LmsMessageTemplate(2202, LmsBasedLogLevel.Standard, "GCTI_THREAD_START", "Cannot start new thread"),
                new LmsMessageTemplate(2203, LmsBasedLogLevel.Standard, "GCTI_THREAD_LIMIT", "Cannot start one more thread, too many started already"),
                new LmsMessageTemplate(2204, LmsBasedLogLevel.Standard, "GCTI_MEM_HANDLE", "Invalid memory handle"),
                new LmsMessageTemplate(2205, LmsBasedLogLevel.Standard, "GCTI_CREATE_MUTEX", "Cannot create mutex"),
                new LmsMessageTemplate(2206, LmsBasedLogLevel.Standard, "GCTI_CREATE_SEMAPHORE", "Cannot create semaphore"),
                new LmsMessageTemplate(2207, LmsBasedLogLevel.Standard, "GCTI_ACCESS_VIOLATION", "Access violation, address %s"),
                new LmsMessageTemplate(3000, LmsBasedLogLevel.Standard, "GCTI_CFG_NOT_FOUND", "Configuration server not found at %s:%d"),
                new LmsMessageTemplate(3001, LmsBasedLogLevel.Standard, "GCTI_CFG_WRONG_PROTOCOL", "Wrong configuration protocol"),
                new LmsMessageTemplate(3002, LmsBasedLogLevel.Standard, "GCTI_CFG_WRONG_MSG", "Wrong configuration message"),
                new LmsMessageTemplate(3003, LmsBasedLogLevel.Standard, "GCTI_OBJECT_NOT_FOUND", "Configuration object '%s' not found"),
                new LmsMessageTemplate(3004, LmsBasedLogLevel.Standard, "GCTI_CFG_LIST", "Configuration list item not found"),
                new LmsMessageTemplate(3005, LmsBasedLogLevel.Standard, "GCTI_CFG_UNIQ", "Configuration uniqueness violation"),
                new LmsMessageTemplate(3006, LmsBasedLogLevel.Standard, "GCTI_CFG_INCOMPLETE_DATA", "Incomplete configuration object data"),
                new LmsMessageTemplate(3007, LmsBasedLogLevel.Standard, "GCTI_APPLICATION_NOT_FOUND", "Application '%s' not found in configuration database"),
                new LmsMessageTemplate(3008, LmsBasedLogLevel.Standard, "GCTI_APPLICATION_LOCKED", "Application '%s' is being used already"),
                new LmsMessageTemplate(3009, LmsBasedLogLevel.Standard, "GCTI_OPTION_NOT_FOUND", "Configuration option '%s' not found"),
                new LmsMessageTemplate(3010, LmsBasedLogLevel.Standard, "GCTI_OPTION_VALUE", "Configuration option '%s' has wrong value '%s'"),
                new LmsMessageTemplate(3100, LmsBasedLogLevel.Standard, "GCTI_TO_MANY_CNTS", "Too many connections opened already"),
                new LmsMessageTemplate(3101, LmsBasedLogLevel.Standard, "GCTI_SELECT", "Select error %d"),
                new LmsMessageTemplate(3102, LmsBasedLogLevel.Standard, "GCTI_HOST_NOT_FOUND", "Invalid host name '%s'"),
                new LmsMessageTemplate(3103, LmsBasedLogLevel.Standard, "GCTI_NET_INIT", "Cannot initialize network sockets layer"),
                new LmsMessageTemplate(3200, LmsBasedLogLevel.Standard, "GCTI_NO_LOGIN", "User login or password incorrect"),
                new LmsMessageTemplate(3201, LmsBasedLogLevel.Standard, "GCTI_LOGIN_EXP", "User login expired"),
                new LmsMessageTemplate(3202, LmsBasedLogLevel.Standard, "GCTI_PERMISSIONS", "User have not enough permissions to login"),
                new LmsMessageTemplate(3203, LmsBasedLogLevel.Standard, "GCTI_LOGIN_DISABLED", "Login currently disabled"),
                new LmsMessageTemplate(3204, LmsBasedLogLevel.Standard, "GCTI_TOO_MANY_USERS", "Login currently disabled; too many users"),
                new LmsMessageTemplate(4001, LmsBasedLogLevel.Trace, "GCTI_SERVICE_SUSPEND", "%s service suspended"),
                new LmsMessageTemplate(4002, LmsBasedLogLevel.Trace, "GCTI_SERVICE_CONTINUE", "%s service continued"),
                new LmsMessageTemplate(4003, LmsBasedLogLevel.Trace, "GCTI_SERVICE_START", "%s main process started"),
                new LmsMessageTemplate(4004, LmsBasedLogLevel.Trace, "GCTI_SERVICE_STOP", "%s main process stopped"),
                new LmsMessageTemplate(4005, LmsBasedLogLevel.Trace, "GCTI_PROC_START", "%s subprocess started"),
                new LmsMessageTemplate(4006, LmsBasedLogLevel.Trace, "GCTI_PROC_STOP", "%s subprocess stopped"),
                new LmsMessageTemplate(4100, LmsBasedLogLevel.Trace, "GCTI_LOG_START", "Logging service started"),
                new LmsMessageTemplate(4101, LmsBasedLogLevel.Trace, "GCTI_LOG_SEGMENT_START", "New log segment started %s"),
                new LmsMessageTemplate(4102, LmsBasedLogLevel.Trace, "GCTI_LOG_OPT_LEVEL", "Log level changed from '%s' to '%s'"),
                new LmsMessageTemplate(4103, LmsBasedLogLevel.Trace, "GCTI_LOG_OPT_SEGMENT", "Log segmentation turned %s"),
                new LmsMessageTemplate(4104, LmsBasedLogLevel.Trace, "GCTI_LOG_OPT_WRONG_VALUE", "Option '%s' set to the wrong value '%s'"),
                new LmsMessageTemplate(4105, LmsBasedLogLevel.Trace, "GCTI_LOG_OPT_NOT_SUPPORTED", "Option '%s' not supported"),
                new LmsMessageTemplate(4106, LmsBasedLogLevel.Standard, "GCTI_LOG_MSGFILELOADED", "Log Messages file '%s' successfully loaded"),
                new LmsMessageTemplate(4107, LmsBasedLogLevel.Standard, "GCTI_LOG_MSGFILELOADERROR", "Unable to load Log Messages file '%s', error code %d"),
                new LmsMessageTemplate(4108, LmsBasedLogLevel.Trace, "GCTI_LOG_OPT_EXPIRATION", "Log expiration turned '%s'"),
                new LmsMessageTemplate(4109, LmsBasedLogLevel.Trace, "GCTI_LOG_STOP", "Logging service stopped"),
                new LmsMessageTemplate(4110, LmsBasedLogLevel.Trace, "GCTI_LOG_OPTSET", "Option '%s' has been set to the value '%s'"),
                new LmsMessageTemplate(4111, LmsBasedLogLevel.Trace, "GCTI_LOG_OPTDEL", "Option '%s' has been deleted, default value '%s' restored"),
                new LmsMessageTemplate(4112, LmsBasedLogLevel.Trace, "GCTI_LOG_OUTCREATED", "The Log Output of type '%s' has been created and opened"),
                new LmsMessageTemplate(4113, LmsBasedLogLevel.Trace, "GCTI_LOG_OUTDELETED", "The Log Output of type '%s' has been closed and deleted"),
                new LmsMessageTemplate(4114, LmsBasedLogLevel.Trace, "GCTI_LOG_OPTDUMP", "Option '%s' has value '%s'"),
                new LmsMessageTemplate(4115, LmsBasedLogLevel.Alarm, "GCTI_LOG_ALARM", "%s, alarm condition(%s)"),
                new LmsMessageTemplate(4116, LmsBasedLogLevel.Trace, "GCTI_LOG_SUSPENDED", "Logging service suspended"),
                new LmsMessageTemplate(4117, LmsBasedLogLevel.Trace, "GCTI_LOG_RESUMED", "Logging service resumed"),
                new LmsMessageTemplate(4118, LmsBasedLogLevel.Standard, "GCTI_LOG_NETFILE_WARNING", "Warning, log output file '%s' has been opened on network drive."),
                new LmsMessageTemplate(4119, LmsBasedLogLevel.Standard, "GCTI_LOG_MMAP_ON_NETWORK_WARNING", "Warning, memory mapped buffering cannot be used on the network drive, snapshot file will be not created."),
                new LmsMessageTemplate(4120, LmsBasedLogLevel.Trace, "GCTI_LOG_CHECK_POINT", "Check point %s"),
                new LmsMessageTemplate(4200, LmsBasedLogLevel.Alarm, "GCTI_ALARM_CREATION", "Active Alarm \"%s\" Created (ID=%s)"),
                new LmsMessageTemplate(4210, LmsBasedLogLevel.Alarm, "GCTI_ALARM_CLEARANCE", "Active Alarm \"%s\" Cleared (ID=%s)"),
                new LmsMessageTemplate(4500, LmsBasedLogLevel.Trace, "GCTI_CLIENT_CONNECTING", "Connecting to %s '%s' at host '%s', port %d"),
                new LmsMessageTemplate(4501, LmsBasedLogLevel.Trace, "GCTI_CLIENT_CONTACTED", "Server %s contacted, socket %d"),
                new LmsMessageTemplate(4502, LmsBasedLogLevel.Standard, "GCTI_CLIENT_UNABLE_CONNECT", "Cannot connect to %s '%s' at host '%s', port %d, reason '%s'"),
                new LmsMessageTemplate(4503, LmsBasedLogLevel.Standard, "GCTI_CLIENT_CONNECTED", "Connected to %s '%s' at host '%s', port %d"),
                new LmsMessageTemplate(4504, LmsBasedLogLevel.Standard, "GCTI_CLIENT_CONNECTION_LOST", "Connection to %s '%s' at host '%s', port %d lost"),
                new LmsMessageTemplate(4505, LmsBasedLogLevel.Standard, "GCTI_CLIENT_DISCONNECTED", "Disconnected from %s '%s'"),
                new LmsMessageTemplate(4520, LmsBasedLogLevel.Trace, "GCTI_SERVER_NEW_CLIENT_CONNECTED", "New client %d connected"),
                new LmsMessageTemplate(4521, LmsBasedLogLevel.Trace, "GCTI_SERVER_NEW_CLIENT_CONNECTED_FROM", "New client %d connected from '%s'"),
                new LmsMessageTemplate(4522, LmsBasedLogLevel.Trace, "GCTI_SERVER_CLIENT_AUTHORIZED", "Client %d authorized, name '%s', type '%s'"),
                new LmsMessageTemplate(4523, LmsBasedLogLevel.Standard, "GCTI_SERVER_CONNECTION_CLOSED", "Connection to client '%s' closed, reason '%s'"),
                new LmsMessageTemplate(4524, LmsBasedLogLevel.Trace, "GCTI_SERVER_CLIENT_DISCONNECTED", "Client '%s' disconnected"),
                new LmsMessageTemplate(4525, LmsBasedLogLevel.Standard, "GCTI_SERVER_PORT_OPENED", "Port %d opened for listening"),
                new LmsMessageTemplate(4526, LmsBasedLogLevel.Standard, "GCTI_SERVER_PORT_UNABLE_TO_OPEN", "Cannot open port %d for listening, reason '%s'"),
                new LmsMessageTemplate(4527, LmsBasedLogLevel.Standard, "GCTI_SERVER_CLIENT_VERSION_INCOMPATIBLE", "Client version '%s' is incompatible with server version '%s'"),
                new LmsMessageTemplate(4528, LmsBasedLogLevel.Trace, "GCTI_AUTHORIZATION_MESSAGE_RECEIVED", "Authorization message received, socket %d"),
                new LmsMessageTemplate(4540, LmsBasedLogLevel.Trace, "GCTI_COMMUNICATION_UNKNOWN_MESSAGE", "Unknown Message %s received from %d (%s '%s')"),
                new LmsMessageTemplate(4541, LmsBasedLogLevel.Trace, "GCTI_COMMUNICATION_MESSAGE_RECEIVED", "Message %s received from %d (%s '%s')"),
                new LmsMessageTemplate(4542, LmsBasedLogLevel.Trace, "GCTI_COMMUNICATION_MESSAGE_SENT", "Message %s sent to %d (%s '%s')"),
                new LmsMessageTemplate(4543, LmsBasedLogLevel.Interaction, "GCTI_INTERACTION_MESSAGE_RECEIVED", "Interaction message \"%s\" received from %d (\"%s\")"),
                new LmsMessageTemplate(4544, LmsBasedLogLevel.Interaction, "GCTI_INTERACTION_MESSAGE_GENERATED", "Interaction message \"%s\" generated"),
                new LmsMessageTemplate(4545, LmsBasedLogLevel.Interaction, "GCTI_INTERACTION_MESSAGE_SENT", "Interaction message \"%s\" sent to %d (\"%s\")"),
                new LmsMessageTemplate(4546, LmsBasedLogLevel.Standard, "GCTI_INVALID_MESSAGE_RECEIVED", "Invalid %s message received from %s, %s"),
                new LmsMessageTemplate(4560, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_WARM_STANDBY_BACKUP_ACTIVATED", "Warm Standby (backup) mode activated "),
                new LmsMessageTemplate(4561, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_HOT_STANDBY_BACKUP_ACTIVATED", "Hot Standby (backup) mode activated"),
                new LmsMessageTemplate(4562, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_WARM_STANDBY_PRIMARY_ACTIVATED", "Warm Standby (Primary) mode activated"),
                new LmsMessageTemplate(4563, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_HOT_STANDBY_PRIMARY_ACTIVATED", "Hot Standby (Primary) mode activated"),
                new LmsMessageTemplate(4580, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_CONNECTED_HOT_STANDBY", "Connected to server in Hot Standby mode: Primary server %s '%s', backup server %s '%s'"),
                new LmsMessageTemplate(4581, LmsBasedLogLevel.Standard, "GCTI_REDUNDANCY_PRIMARY_NOT_AVAILABLE", "Primary server %s '%s' is not available, switching to backup %s '%s'"),
                new LmsMessageTemplate(5000, LmsBasedLogLevel.Standard, "GCTI_ACCESS_NT_REGISTRY", "Unable to obtain registry key: '%s', subkey: '%s', error code %d"),
                new LmsMessageTemplate(5020, LmsBasedLogLevel.Standard, "GCTI_PROCESS_CANNOT_START", "Cannot start process '%s', error code %d"),
                new LmsMessageTemplate(5021, LmsBasedLogLevel.Standard, "GCTI_PROCESS_CANNOT_STOP", "Cannot stop process '%s', error code %d"),
                new LmsMessageTemplate(5022, LmsBasedLogLevel.Standard, "GCTI_PROCESS_STARTED", "Process '%s' started"),
                new LmsMessageTemplate(5023, LmsBasedLogLevel.Standard, "GCTI_PROCESS_STOPPED", "Process '%s' stopped"),
                new LmsMessageTemplate(5024, LmsBasedLogLevel.Standard, "GCTI_PROCESS_ABNORMALLY_TERMINATED", "Process '%s' abnormally terminated, error code %d"),
                new LmsMessageTemplate(5040, LmsBasedLogLevel.Standard, "GCTI_THREAD_CANNOT_START", "Cannot start new thread, error code %d"),
                new LmsMessageTemplate(5041, LmsBasedLogLevel.Standard, "GCTI_THREAD_CANNOT_CREATE_MUTEX", "Cannot create mutex, erro code %d"),
                new LmsMessageTemplate(5042, LmsBasedLogLevel.Standard, "GCTI_THREAD_CANNOT_CREATE_SEMAPHORE", "Cannot create semaphore, error code %d"),
                new LmsMessageTemplate(5060, LmsBasedLogLevel.Standard, "GCTI_APP_STARTED", "Application started"),
                new LmsMessageTemplate(5061, LmsBasedLogLevel.Standard, "GCTI_APP_INIT_COMPLETED", "Initialization completed"),
                new LmsMessageTemplate(5062, LmsBasedLogLevel.Standard, "GCTI_APP_INIT_FAILED", "Application initialization failed, reason '%s'"),
                new LmsMessageTemplate(5063, LmsBasedLogLevel.Standard, "GCTI_APP_STOPPED", "Normal termination "),
                new LmsMessageTemplate(5064, LmsBasedLogLevel.Standard, "GCTI_APP_TERMINATED", "Application terminated due to internal condition"),
                new LmsMessageTemplate(5065, LmsBasedLogLevel.Standard, "GCTI_APP_FAILED", "Application stopped"),
                new LmsMessageTemplate(5066, LmsBasedLogLevel.Standard, "GCTI_APP_INIT_COMPONENT_FAILED", "Initialization of %s failed, reason '%s'"),
                new LmsMessageTemplate(5080, LmsBasedLogLevel.Standard, "GCTI_NT_SERVICE_CANNOT_START", "Application cannot start as NT service, reason '%s'"),
                new LmsMessageTemplate(5090, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_START", "Application start detected by Management Layer"),
                new LmsMessageTemplate(5091, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_PLANNED_STOP", "Application stopped by Management Layer as planned"),
                new LmsMessageTemplate(5092, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_INITIALIZING", "Application entered initialization state"),
                new LmsMessageTemplate(5093, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_SERVICE_AVAILABLE", "Application is ready to provide service"),
                new LmsMessageTemplate(5094, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_SERVICE_UNAVAILABLE", "Application is not able to provide service"),
                new LmsMessageTemplate(5095, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_STATUS_UNKNOWN", "Application has unknown status"),
                new LmsMessageTemplate(5096, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_SUSPENDING", "Application is suspending"),
                new LmsMessageTemplate(5097, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_SUSPENDED", "Application is suspended"),
                new LmsMessageTemplate(5150, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_RUNMODE_CHANGED_TO_PRIMARY", "Application's runmode changed to Primary"),
                new LmsMessageTemplate(5151, LmsBasedLogLevel.Standard, "GCTI_SCS_APP_RUNMODE_CHANGED_TO_BACKUP", "Application's runmode changed to Backup"),
                new LmsMessageTemplate(5200, LmsBasedLogLevel.Standard, "GCTI_VERSION", "%s. Version %s"),
                new LmsMessageTemplate(5201, LmsBasedLogLevel.Standard, "GCTI_COPYRIGHT", "Copyright (c) %d-%d Example Telecom Systems, Inc."),
                new LmsMessageTemplate(6020, LmsBasedLogLevel.Standard, "GCTI_SYSLIB_INIT_FAILED", "System library '%s' initialization failed, error code %d"),
                new LmsMessageTemplate(6040, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_NOT_AVAILABLE", "Configuration data is not available, reason '%s'"),
                new LmsMessageTemplate(6041, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_READ", "Configuration data successfully read"),
                new LmsMessageTemplate(6042, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_READ_ERROR", "Configuration data read error: object type:'%s', DBID [%ld], reason '%s'"),
                new LmsMessageTemplate(6043, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_WRITE_ERROR", "Configuration data write error: object type:'%s', object name '%s', object DBID [%ld], reason '%s'"),
                new LmsMessageTemplate(6044, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_ITEM_NOT_FOUND", "Configuration item not found: object type:'%s'"),
                new LmsMessageTemplate(6045, LmsBasedLogLevel.Standard, "GCTI_CFG_DATA_SPECIFIC_ITEM_NOT_FOUND", "Configuration item not found: object type:'%s', object name '%s', reason '%s'"),
                new LmsMessageTemplate(6046, LmsBasedLogLevel.Standard, "GCTI_CFG_MANDATORY_ENTITY_MISSING", "Mandatory configuration entity missing: object type '%s', object name '%s', property name '%s' "),
                new LmsMessageTemplate(6047, LmsBasedLogLevel.Standard, "GCTI_CFG_OPTIONAL_ENTITY_MISSING", "Optional configuration entity is missed: object type '%s', object name '%s', property name '%s', assuming default '%s'"),
                new LmsMessageTemplate(6048, LmsBasedLogLevel.Standard, "GCTI_CFG_ENTITY_INVALID_VALUE", "Invalid value for configuration entity: object type:'%s', object name '%s', property name '%s' ='%s'"),
                new LmsMessageTemplate(6049, LmsBasedLogLevel.Trace, "GCTI_CFG_ENTITY_SET", "Configuration entity set: object type '%s', object name '%s', property name '%s' = '%s'"),
                new LmsMessageTemplate(6050, LmsBasedLogLevel.Trace, "GCTI_CFG_OBJECT_ADDED", "Configuration object added: object type '%s' object name '%s'"),
                new LmsMessageTemplate(6051, LmsBasedLogLevel.Trace, "GCTI_CFG_OBJECT_DELETED", "Configuration object deleted: object type '%s' object name '%s'"),
                new LmsMessageTemplate(6052, LmsBasedLogLevel.Standard, "GCTI_NO_CFG_APP", "Unable to obtain application '%s' from configuration server"),
                new LmsMessageTemplate(6053, LmsBasedLogLevel.Standard, "GCTI_CFG_APP", "Configuration for application obtained"),
                new LmsMessageTemplate(6054, LmsBasedLogLevel.Standard, "GCTI_CFG_REGISTERFAILED", "Unable to register for configuration server notifications "),
                new LmsMessageTemplate(6080, LmsBasedLogLevel.Standard, "GCTI_OPTION_MANDATORY_NOT_FOUND", "Mandatory configuration option not found: '%s':'%s'"),
                new LmsMessageTemplate(6081, LmsBasedLogLevel.Standard, "GCTI_APP_OPTION_NOT_FOUND", "Configuration option not found: '%s':'%s'"),
                new LmsMessageTemplate(6082, LmsBasedLogLevel.Standard, "GCTI_OPTION_MANDATORY_INVALID_VALUE", "Mandatory configuration option has invalid value: '%s':'%s' = '%s'. "),
                new LmsMessageTemplate(6083, LmsBasedLogLevel.Standard, "GCTI_OPTION_INVALID_VALUE", "Configuration option has invalid value: '%s':'%s' = '%s'. "),
                new LmsMessageTemplate(6084, LmsBasedLogLevel.Trace, "GCTI_OPTION_SET", "Configuration option set: '%s':'%s' = '%s'"),
                new LmsMessageTemplate(6085, LmsBasedLogLevel.Trace, "GCTI_OPTION_SET_DEFAULT", "Configuration option set to default value: '%s':'%s' = '%s'"),
                new LmsMessageTemplate(6086, LmsBasedLogLevel.Trace, "GCTI_OPTION_CHANGED", "Configuration option changed: '%s':'%s' = '%s'"),
                new LmsMessageTemplate(7000, LmsBasedLogLevel.Standard, "GCTI_DB_UNABLE_TO_OPEN", "Could not open database '%s'; reason '%s'; error code %d"),
                new LmsMessageTemplate(7001, LmsBasedLogLevel.Standard, "GCTI_DB_OPENED", "Database '%s' opened "),
                new LmsMessageTemplate(7002, LmsBasedLogLevel.Standard, "GCTI_DB_EXECUTION_FAILURE", "Execution failure: SQL statement '%s', reason '%s', error code %d"),
                new LmsMessageTemplate(7020, LmsBasedLogLevel.Standard, "GCTI_PERMISSION_DENIED", "User '%s' permission denied, reason '%s'"),
                new LmsMessageTemplate(7040, LmsBasedLogLevel.Standard, "GCTI_ADDP_NO_RESPONSE", "No response from %s '%s' is received within %d seconds, request ID %d"),
                new LmsMessageTemplate(7041, LmsBasedLogLevel.Standard, "GCTI_ADDP_NO_RESPONSE_FROM_SOCKET", "Socket %d is not responding within %d milliseconds, remote socket %d"),
                new LmsMessageTemplate(7060, LmsBasedLogLevel.Standard, "GCTI_TLIBRARY_UNABLE_TO_REGISTER_DN", "Unable to register DN '%s', reason '%s'"),
                new LmsMessageTemplate(7100, LmsBasedLogLevel.Standard, "GCTI_LICENSE_FAIL", "Licensing violation is identified, the violation type %s"),
                new LmsMessageTemplate(7101, LmsBasedLogLevel.Standard, "GCTI_LICENSE_CHECKED_OUT", "Feature '%s': %d licenses checked out"),
                new LmsMessageTemplate(7102, LmsBasedLogLevel.Standard, "GCTI_LICENSE_CONNECTION_LOST", "Connection to the license server is lost"),
                new LmsMessageTemplate(7103, LmsBasedLogLevel.Standard, "GCTI_LICENSE_CONNECTION_RESTORED", "Connection to the license server is restored"),
                new LmsMessageTemplate(7104, LmsBasedLogLevel.Standard, "GCTI_LICENSE_FILE_CHANGED", "The license file is changed"),
                new LmsMessageTemplate(7105, LmsBasedLogLevel.Standard, "GCTI_LICENSE_RESTORED", "Licensing violation condition, violation type '%s', no longer exists"),
                new LmsMessageTemplate(8000, LmsBasedLogLevel.Standard, "GCTI_HOST_DOWN", "Host '%s' inaccessible - LCA is not listening on port %d"),
                new LmsMessageTemplate(8001, LmsBasedLogLevel.Standard, "GCTI_HOST_UP", "Host '%s' operates in normal condition"),
                new LmsMessageTemplate(8002, LmsBasedLogLevel.Standard, "GCTI_HOST_UNAVAILABLE", "Host '%s' unavailable"),
                new LmsMessageTemplate(8003, LmsBasedLogLevel.Standard, "GCTI_HOST_UNREACHABLE", "Host '%s' unreachable"),
                new LmsMessageTemplate(8100, LmsBasedLogLevel.Standard, "GCTI_SECURITY_CERTIFICATE_EXPIRED", "Certificate is expired, type '%s', date '%s', issuer '%s', subject '%s'"),
                new LmsMessageTemplate(8101, LmsBasedLogLevel.Standard, "GCTI_SECURITY_CERTIFCATE_ERROR", "Certificate is not valid - '%s'"),
                new LmsMessageTemplate(8102, LmsBasedLogLevel.Standard, "GCTI_SECURITY_ERROR", "Secure connection error, '%s'"),
                new LmsMessageTemplate(8103, LmsBasedLogLevel.Trace, "GCTI_SECURITY_ESTABLISHED", "Secure connection is established. type '%s', info '%s', issuer '%s', subject '%s'"),
                new LmsMessageTemplate(9000, LmsBasedLogLevel.Debug, "GCTI_NET_NEW_CONNECTION", "New connection established with '%s'"),
                new LmsMessageTemplate(9001, LmsBasedLogLevel.Debug, "GCTI_NET_COMMAND", "Command received '%s' from '%s'"),
                new LmsMessageTemplate(9002, LmsBasedLogLevel.Debug, "GCTI_NET_DATA", "Data sent '%s' to '%s'"),
                new LmsMessageTemplate(9003, LmsBasedLogLevel.Debug, "GCTI_NET_TRANS", "Transition '%s' done for '%s'"),
                new LmsMessageTemplate(9004, LmsBasedLogLevel.Debug, "GCTI_NET_BUF", "Data buffer received '%s' from '%s'"),
                new LmsMessageTemplate(9005, LmsBasedLogLevel.Debug, "GCTI_NET_CONNECTION_CLOSE", "Connection closed with '%s'"),
                new LmsMessageTemplate(9500, LmsBasedLogLevel.Standard, "GCTI_STUCK_CALLS_DETECTED", "Stuck calls detected"),
                new LmsMessageTemplate(9501, LmsBasedLogLevel.Standard, "GCTI_STUCK_CALLS_NOT_DETECTED", "Stuck calls not detected"),
                new LmsMessageTemplate(9900, LmsBasedLogLevel.Debug, "GCTI_DEBUG", "%s"),
                new LmsMessageTemplate(9999, LmsBasedLogLevel.Standard, "GCTI_INTERNAL", "Internal error '%s' occurred")
        };
        }
    }
}
