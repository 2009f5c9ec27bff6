using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System.Runtime.Serialization;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
    /// <summary>
    /// Represents *RequestRegisterApplication* message.
    /// </summary>
    [Serializable]
    public abstract class RequestRegisterApplication : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Unique message name
        /// </summary>
        public const string MessageName = "RequestRegisterApplication";
        /// <summary>
        /// Unique message id
        /// </summary>
        public const int MessageId = 0;

        /// <summary>
        /// Creates a new instance of *RequestRegisterApplication* message.
        /// </summary>
        public static RequestRegisterApplication Create()
        {
            // The returned instance has no attributes set. The caller fills in the mandatory ones.
            return new RequestRegisterApplicationData();
        }

        /// <summary>
        /// Creates a new instance of *RequestRegisterApplication* message.
        /// </summary>
        /// <param name="controlObjectId">
        ///   Client ID of a managed process.
        /// </param>
        /// <param name="applicationName">
        ///   Unique name of a managed process.
        /// </param>
        /// <param name="password">
        ///   Access control password for >Local Control Agent that allows to change managed process state.
        /// </param>
        /// <param name="processId">
        ///   Process identifier of the client application.
        /// </param>
        /// <param name="executionMode">
        ///   Indicates the application execution mode.
        /// </param>
        public static RequestRegisterApplication Create(int controlObjectId, string applicationName, string password, int processId, ApplicationExecutionMode executionMode)
        {
            return new RequestRegisterApplicationData(controlObjectId, applicationName, password, processId, executionMode);
        }

        /// <summary>
        /// Creates a new instance of *RequestRegisterApplication* message.
        /// </summary>
        /// <param name="controlObjectId">
        ///   Client ID of a managed process.
        /// </param>
        /// <param name="applicationName">
        ///   Unique name of a managed process.
        /// </param>
        /// <param name="password">
        ///   Access control password for Local Control Agent that allows to change managed process state.
        /// </param>
        /// <param name="processId">
        ///   Process identifier of the client application.
        /// </param>
        /// <param name="executionMode">
        ///   Indicates the application execution mode.
        /// </param>
        /// <param name="controlStatus">
        ///   Defines the expected startup status of the managed application.
        /// </param>
        /// <param name="applicationType">
        ///   Indicates the type of application. This value is the same as the Component Type provided by the Configuration Server (CfgAppType).
        /// </param>
        public static RequestRegisterApplication Create(int controlObjectId, string applicationName, string password, int processId, ApplicationExecutionMode executionMode, int controlStatus, int applicationType)
        {
            // Takes the mandatory attributes together with the expected startup status and the
            // application type. Optional settings are set through properties afterwards.
            return new RequestRegisterApplicationData(controlObjectId, applicationName, password, processId, executionMode, controlStatus, applicationType);
        }

        /// <summary>
        /// MessageName Property
        /// </summary>
        public string Name
        {
            get{ return MessageName; }
        }

        /// <summary>
        /// Id Property
        /// </summary>
        public int Id
        {
            get{ return MessageId; }
        }

        /// <summary>
        /// Message Reference ID Value of extension attribute as Integer
        /// </summary>
        public abstract int ReferenceId { get; set; }

        /// <summary>
        /// AttributeControlObjectID Value
        /// Attribute Extensions
        /// Client ID of a managed process. This is a required attribute.
        /// (Mandatory)
        /// </summary>
        public abstract int ControlObjectId { get; set; }

        /// <summary>
        /// The name, alias of the application in configuration. (Mandatory)
        /// </summary>
        public abstract string ApplicationName { get; set; }

        /// <summary>
        /// Value of AttributeControlPassword Password for Local Control Agent. (Mandatory)
        /// </summary>
        public abstract string Password { get; set; }

        /// <summary>
        /// Value of AttributeProcessID Process Id of the client application (Mandatory).
        /// </summary>
        public abstract int ProcessId { get; set; }

        /// <summary>
        /// Value of AttributeExecutionMode Application execution mode (Mandatory).
        /// </summary>
        public abstract ApplicationExecutionMode ExecutionMode { get; set; }

        /// <summary>
        /// Expected startup status of the managed application.
        /// </summary>
        public abstract int ControlStatus { get; set; }

        /// <summary>
        /// Value of AttributeApplicationType Type of application (Mandatory).
        /// </summary>
        public abstract int ApplicationType { get; set; }

        /// <summary>
        /// Value of AttributeAutoRestart Boolean that specifies whether or not the application can be automatically restarted by LCA if failure is detected. Default value: true.
        /// </summary>
        public abstract bool AutoRestart { get; set; }

        /// <summary>
        /// Value of AttributeCheckInterval
        /// Attribute Extensions
        /// Time interval in seconds to monitor an application is started. Default value: 180.
        /// </summary>
        public abstract int CheckTimeInterval { get; set; }

        /// <summary>
        /// Value of AttributeStartupTimeout
        /// Attribute Extensions
        /// Time in milliseconds before force kill operation for the started application will be
        /// performed. Default value: 20000.
        /// </summary>
        public abstract int StartupTimeout { get; set; }

        /// <summary>
        /// Value of AttributeShutdownTimeout
        /// Attribute Extensions
        /// Time in milliseconds before force kill operation for the stopped application is performed.
        /// Default value: 300.
        /// </summary>
        public abstract int ShutdownTimeout { get; set; }

        /// <summary>
        /// Value of AttributeCmdLine
        /// Specifies the full qualified file name of an executable to start.
        /// </summary>
        public abstract string CmdLine { get; set; }

        /// <summary>
        /// Value of AttributeCmdParams Specifies the command line parameters.
        /// </summary>
        public abstract string CmdParams { get; set; }

        /// <summary>
        /// Version of the application to be started.
        /// </summary>
        public abstract string Version { get; set; }

        /// <summary>
        /// Value of AttributeWorkdir
        /// Specifies the path to the working directory of the managed server process.
        /// </summary>
        public abstract string Workdir { get; set; }

        /// <summary>
        /// Value of AttributeAppParams
        /// Specifies the command line parameters as name-value pair collection.
        /// </summary>
        public abstract KeyValueCollection AppParams { get; set; }

        /// <summary>
        /// Reads or writes an attribute by its name. Contains reports whether that attribute is
        /// present.
        /// </summary>
        public abstract object this[string name]
        {
            get;
            set;
        }

        public abstract bool Contains(string name);

        /// <summary>
        /// Get string representation of the message
        /// </summary>
        /// <param name="hide">
        /// Indicates whether Protocols should hide sensitive data
        /// </param>
        /// <param name="truncate">
        /// Indicates whether output should be truncated
        /// </param>
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Return a string that represents the message
        /// </summary>
        public override string ToString()
        {
            // The default text form hides sensitive data such as the password and truncates long
            // output, so it can be logged.
            return this.ToString(true, true);
        }

        /// <summary>
        /// Endpoint and protocol id come from protected fields that the concrete message type fills
        /// in. Until that happens they keep their default values.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        public int ProtocolId
        {
            get { return protId; }
        }

        /// <summary>
        /// Deserialization constructor for the [Serializable] contract. A concrete subclass has to
        /// pass its data through it.
        /// </summary>
        protected RequestRegisterApplication(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Internal, so message types can only be derived inside this assembly. Instances are
        /// obtained through Create.
        /// </summary>
        internal RequestRegisterApplication() { }

        protected Endpoint end_point;
        protected int protId;
        /// <summary>
        /// Every instance is tied to the LocalControlAgent protocol description, whatever endpoint
        /// it arrives on.
        /// </summary>
        protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;
    }
}
