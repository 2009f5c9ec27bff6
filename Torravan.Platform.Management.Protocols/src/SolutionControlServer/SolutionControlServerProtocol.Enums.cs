using System;

#region Enums
namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
	///<summary>
	///XKVS sended messages.
	///</summary>
	enum XKVTypes
	{
		/// KV type set to string
		KVTypeString = 0,
		/// KV type set to Integer
		KVTypeInt = 1,
		/// KV type set to Binary
		KVTypeBinary = 2,
		/// KV type set to List
		KVTypeList = 3,
		/// KV type set to Empty (char)
		KVTypeEmpty = 4,
		/// KV type set to UTF16 BE
		KVTypeUTF16BE = 5,
		/// KV type set to Long
		KVTypeLong = 6,
		/// KV type set to Float
		KVTypeFloat = 7,
		/// KV type set to Enum
		KVTypeEnum = 8,
		/// KV type set to Incorrect
		KVTypeIncorrect = -1
	};

	///<summary>
	/// Cause of Alarm Activation
	///</summary>
	public enum AlarmCause
	{
		/// Alarm has been activated by incoming log message
		LogMessage = 0,
		/// Alarm was activated manually
		Manual = 1,
		/// Alarm existist realtime host/application parameter
		Threshold = 2,
		/// Alarm was canceled by or timeout
		Timeout = 3


	};

	///<summary>
	/// Errors
	///</summary>
	public enum Errors
	{
		/// Undefined error
		Undefined = 0,
		/// Control not available
		ApplicationNotStarted = 1,
		/// Control not available
		ApplicationNotStopped = 2,
		/// Control not available
		ApplicationNotReady = 3,
		/// Control already exists
		ApplicationAlreadyExists = 4,
		/// Object not found
		ObjectNotFound = 5,
		/// DeamonNotStarted
		DeamonNotStarted = 6,
		/// Another Command in progress
		AlreadyInProgress = 7,
		/// Error of OS
		OperatingSystemError = 8,
		/// Unable to exec command
		UnableToExecute = 9,
		/// Internal host error
		InternalError = 10,
		/// Incorrect client code
		IncorrectClientCode = 11,
		/// Operation not implemented
		NotImplemented = 12,
		/// HOT backup processing error
		HotBackupLimitations = 13,
		/// Host is already in use by other application.
		ApplicationHostConflict = 14
	};


	/// Status of Alarm
	public enum AlarmStatus
	{
		/// Alarm was activated
		Activated = 0,
		/// Alarm was deactivated
		Deactivated = 1

	};

	/// MdControlObjects supportable by Control Server
	public enum ControlObjectType
	{
		/// Unspecified control object
		Unknown = 0,
		/// Solution control object
		Solution = 8,
		/// Application control object
		Application = 9,
		/// Host control object
		Host = 10,
		/// Alarm Condition
		AlarmCondition = 34
	};
}
#endregion

namespace Torravan.Platform.Management.Protocols
{
    /// <summary>
    /// 
    /// Status of operation execution
    /// 
    /// </summary>
    public enum SolutionStatus
    {
        /// <summary>
        /// 
        /// Solution unknown
        /// 		
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 
        /// Solution stopped
        /// 		
        /// </summary>
        Stopped = 1,
        /// <summary>
        /// 
        /// Stop operation in progress
        /// 		
        /// </summary>
        StopPending = 2,
        /// <summary>
        /// 
        /// Start operation in progress
        /// 		
        /// </summary>
        StartPending = 3,
        /// <summary>
        /// 
        /// Stop signal sent, waiting for reply
        /// 		
        /// </summary>
        StopTransition = 4,
        /// <summary>
        /// 
        /// Start signal sent, waiting for reply
        /// 		
        /// </summary>
        StartTransition = 5,
        /// <summary>
        /// 
        /// Solution start is pending
        /// 		
        /// </summary>
        RunPending = 6,
        /// <summary>
        /// 
        /// Solution is running
        /// 		
        /// </summary>
        Running = 7,
        /// <summary>
        /// 
        /// Solution has been started
        /// 		
        /// </summary>
        Started = 8,
    }
}


#region Server messages
namespace Torravan.Platform.Management.Protocols.MessageServer
{
	/// <summary>
	/// Numeric values are wire ids and must not change. They fall into ranges: 101 to 104 for
	/// connection requests and events, 201 to 205 for subscribe, 250 to 252 for unsubscribe, and
	/// 1101 for logging. Declaration order does not follow numeric order; EventConnected (102) is
	/// listed after RequestLogMessage (1101). Each doc block here sits after the member it
	/// describes, not before it.
	/// </summary>
	public enum MessageTypes
	{
		/**!
		Requests added to MessageServer's schemas.
		/!**/
		RequestConnect = 101,
		/**!
		Create a connection with the server.
		/!**/
		RequestSubscribeAll = 201,
		/**!
		Subscribe to all messages.
		/!**/
		RequestSubscribeType = 202,
		/**!
		Subscribe to messages of a specific type.
		/!**/
		RequestSubscribeTypeKey = 203,
		/**!
		Subscribe to messages of a specifc type with a specified key.
		/!**/
		RequestSubscribeKey = 204,
		/**!
		Subscribe to messages with a specified key.
		/!**/
		RequestSubscribeQuery = 205,
		/**!
		Subscribe to message with a specified query string.
		/!**/
		RequestUnsubscribeAll = 250,
		/**!
		Unsubscribe from everything.
		/!**/
		RequestUnsubscribeType = 251,
		/**!
		Unsubscribe from all of a specific type.
		/!**/
		RequestUnsubscribeKey = 252,
		/**!
		Unsubscribe using a specified key.
		/!**/
		RequestLogMessage = 1101,
		/**!
		Add a log message.
		/!**/
		EventConnected = 102,
		/**!
		Server connection is established.
		/!**/
		EventDisconnected = 103,
		/**!
		Connection closed.
		/!**/
		EventServerConnectionException = 104
		/**!
		Server connection exception has been occured.
		/!**/
	}


	/**
	Key flag enumeration.
	*/
	public enum KeyFlags
	{
		/**!
		No key.
		/!**/
		None = 0x00,
		/**!
		Integer key.
		/!**/
		Integer = 0x01,
		/**!
		Unsigned Long key.
		/!**/
		UnsignedLong = 0x02,
		/**!
		String key.
		/!**/
		String = 0x04
	};

	/**
	Log file category.
	*/
	public enum LogCategory
	{
		/**!
		Normal log
		/!**/
		Default = LogCategory.Application,
		/**!
		Normal log
		/!**/
		Application = 0x0000,
		/**!
		Alarm log
		/!**/
		Alarm = 0x0001,
		/**!
		Audit log
		/!**/
		Audit = 0x0002
	};

	/**
	Log file level.
	*/
	public enum LogLevel
	{
		/**!
		Undefined
		/!**/
		Unknown = 0x0000,
		/**!
		Debug
		/!**/
		Debug = 0x0001,
		/**!
		Info
		/!**/
		Info = 0x0002,
		/**!
		Interaction
		/!**/
		Interaction = 0x0003,
		/**!
		Error
		/!**/
		Error = 0x0004,
		/**!
		Alarm
		/!**/
		Alarm = 0x0005,
		// The logging library's names for the same levels: None to Alarm on its scale, and the
		// ILogger names it maps them from.
		None = Unknown,
		Trace = Info,
		Standard = Error,
		Warn = Interaction,
		LL_NONE = None,
		LL_DEBUG = Debug,
		LL_TRACE = Trace,
		LL_INTERACTION = Interaction,
		LL_STANDARD = Standard,
		LL_ALARM = Alarm
	};

	/**
	Formats of log message data flag.
	*/
	public enum LogDataFormat
	{
		/**!
		The format is hex.
		/!**/
		Hex = 0,
		/**!
		The format is text.
		/!**/
		String = 1,
		/**!
		 * The format is source message with nested log attributes (internal use only).
		 /!**/ 
		LogAttributes = 2,
		/**!
		The format is TV TEvent = 3.
		/!**/
		TEvent = 3,
		/**!
		The format is text message (TMessage) with length.
		/!**/
		TMessage = 4

	};

	/**
	Message priority.
	*/
	public enum MessagePriority
	{
		/**!
		No priority defined
		/!**/
		NoPriority = 0,
		/**!
		High priority.
		/!**/
		High = 1,
		/**!
		Normal priority.
		/!**/
		Normal = 2,
		/**!
		Low priority.
		/!**/
		Low = 3
	}

	/**
	Message attribute codes. Used internally.
	*/
	enum LogMessageAttributes
	{
		/**!
		 * Length of log message body (as in TLibMessage)
		 /!**/
		 MessageLength = 0,

		/**!
		 * Time Stamp (from EnumLog) used to save tstamp in Binary file
		 /!**/
		 TimeGenerated = 1,
		 /**!
		 * Time Stamp in time_t format used by syslog-ng
		 /!**/
		 TimeWritten = 2,

		/**!
		 * Message priority
		 /!**/
		 Priority = 3,

		/**!
		 * Source of Message text
		 /!**/
		 Origin = 4,
		 /**!
		 * Message ID
		 /!**/
		 Id = 5,

		/**!
		 * Message category
		 /!**/
		 MessageCategory = 6,

		/**!
		 * Symbolic name of the host producing the messages chain and messages sended from server
		 /!**/
		 Hostname = 7,
		 /**!
		 * Symbolic name of the application producing the messages chain and messages sended from server
		 /!**/
		 ApplicationName = 8,

		/**!
		 * Text description (typically the same as used in message files)
		 /!**/
		Description = 9,

		/**!
		 * Length of data
		 /!**/
		 DataLength = 10,

		/**!
		 * Params for format
		 /!**/
		 Params = 11,

		/**!
		 * Data (usually structure) included into TEvent
		 /!**/
		 Data = 12,

		/**!
		 * Header of message
		 /!**/
		 MessageHeader = 13,
		
		/**!
		 * ApplicationID of the application producing the messages chain and messages sended from server
		 /!**/
		 ApplicationId = 14,
		/**!
		 * ApplicationType of an application producing the messages chain and messages sended from server
		 /!**/
		 ApplicationType = 15,
		 /**!
		 * Microseconds in time_t format used by syslog-ng
		 /!**/
		 Usec = 16,
		 /**!
		 * Data Format
		 /!**/
		 DataFormat = 17
	}
}
#endregion
