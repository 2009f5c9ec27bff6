using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Responses
{
    /// <summary>
    /// Represents *ResponseExecutionModeChanged* message.
    /// </summary>
    [Serializable]
    public abstract class ResponseExecutionModeChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Unique message name
        /// </summary>
        public const string MessageName = "ResponseExecutionModeChanged";
        /// <summary>
        /// Unique message id
        /// </summary>
        public const int MessageId = 5;

        /// <summary>
        /// Creates a new instance of *ResponseExecutionModeChanged* message.
        /// </summary>
        public static ResponseExecutionModeChanged Create()
        {
            // The returned instance has no attributes set.
            return new ResponseExecutionModeChangedData();
        }

        /// <summary>
        /// Creates a new instance of *ResponseExecutionModeChanged* message.
        /// </summary>
        /// <param name="executionMode">
        ///   Indicates the execution mode of work with manager and managed processes.
        /// </param>
        /// <param name="processId">
        ///   Identifies the application process identifier that operates in the specified mode.
        /// </param>
        public static ResponseExecutionModeChanged Create(ApplicationExecutionMode executionMode, int processId)
        {
            return new ResponseExecutionModeChangedData(executionMode, processId);
        }

        /// <summary>
        /// Creates a new instance of *ResponseExecutionModeChanged* message.
        /// </summary>
        /// <param name="executionMode">
        ///   Indicates the execution mode of work with manager and managed processes.
        /// </param>
        public static ResponseExecutionModeChanged Create(ApplicationExecutionMode executionMode)
        {
            // The process id is not set, so it keeps its default value.
            return new ResponseExecutionModeChangedData(executionMode);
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
        /// Value of AttributeExecutionMode Attribute Description If application is launched as a part of Local Control Agent set ApplicationExecutionMode_knownprocess value, otherwise set ApplicationExecutionMode_descender value.
        /// </summary>
        public abstract ApplicationExecutionMode ExecutionMode { get; set; }

        /// <summary>
        /// Value of AttributeProcessID Attribute Description Process Id of the application that uses the specified execution mode.
        /// </summary>
        public abstract int ProcessId { get; set; }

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
            // The default text form hides sensitive data and truncates long output.
            return this.ToString(true, true);
        }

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
        /// Deserialization constructor for the [Serializable] contract.
        /// </summary>
        protected ResponseExecutionModeChanged(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Internal, so only types in this assembly can derive from this message. Instances are
        /// obtained through Create.
        /// </summary>
        internal ResponseExecutionModeChanged() { }

        protected Endpoint end_point;
        protected int protId;
        /// <summary>
        /// Every instance carries the LocalControlAgent protocol description.
        /// </summary>
        protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;
    }
}
