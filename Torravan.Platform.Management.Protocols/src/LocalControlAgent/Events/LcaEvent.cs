using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Attributes;
using Torravan.Platform.Commons.Protocols.Internal.Blocks;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal.Dependency;
using Torravan.Platform.Commons.Protocols.Internal.UDPImplementation;
using Torravan.Platform.Commons.Protocols.Serialization;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
    [Serializable]
    public abstract class LcaEvent : AbstractMessageBase, IComplexClassEx, IComplexClass
    {
        /// <summary>
        /// Default protocol message name.
        /// </summary>
        public const string MessageName = "LcaEvent";

        /// <summary>
        /// Passes serialization data to the base so derived types can be rebuilt from serialized
        /// form.
        /// </summary>
        protected LcaEvent(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets value of 'ReferenceId'
        /// </summary>
        public abstract int ReferenceId { get; set; }

        /// <summary>
        /// Gets value of 'ExecutionMode'
        /// </summary>
        public abstract ApplicationExecutionMode ExecutionMode { get; set; }

        /// <summary>
        /// Gets value of 'ControlObjectId'
        /// </summary>
        public abstract int ControlObjectId { get; set; }

        /// <summary>
        /// Read from the shared protocol description, so every event reports the same protocol
        /// name.
        /// </summary>
        public string ProtocolName => LocalControlAgentProtocolFactory.protocolDescription.ProtocolName;

        internal LcaEvent()
        {
        }

        public static LcaEvent Create()
        {
            return new LcaEventData();
        }
        /// <summary>
        /// Sets only the execution mode and controlled object; the reference number is not given
        /// here.
        /// </summary>
        public static LcaEvent Create(ApplicationExecutionMode executionMode, int controlObjectId)
        {
            return new LcaEventData(executionMode, controlObjectId);
        }

        /// <summary>
        /// Not virtual, so every derived event reports "LcaEvent" as its name.
        /// </summary>
        public string Name => MessageName;


        public abstract object this[string name] { get; set; }

        public abstract bool Contains( string name);

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="LcaEvent"/>.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the current <see cref="LcaEvent"/>. </returns>
        public override string ToString()
        {
            // Default text hides sensitive values and truncates, so logging an event cannot expose
            // them.
            return ToString(true, true);
        }

        public abstract string ToString(bool hide, bool truncate);
    }
}
