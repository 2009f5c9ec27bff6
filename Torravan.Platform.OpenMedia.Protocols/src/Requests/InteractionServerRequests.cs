/*
 * Defines abstract request messages for the interaction server protocol, grouped into
 * agent-management and interaction-management namespaces. Each class pairs a constant message name
 * and numeric id with abstract field accessors, and its static Create overloads return a matching
 * concrete ...Data object. Code outside this assembly cannot subclass these types because their
 * constructors are internal. Name and Id return the class constants, and ToString() forwards to
 * the abstract two-flag overload. Endpoint, ProtocolDescription and ProtocolId read protected
 * fields, and every instance copies its protocol description from
 * InteractionServerProtocolFactory.protocolDescription when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace AgentManagement
    {
        /// <summary>
        /// Subscription request message. SerializableAttribute is not inherited, so
        /// RequestSubscribeData needs its own attribute to be serializable too.
        /// </summary>
        [Serializable]
        public abstract class RequestSubscribe : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            /// <summary>
            /// Returned by Name for every instance, so a message can be identified without reading
            /// its fields.
            /// </summary>
            public const string MessageName = "RequestSubscribe";
            /// <summary>
            /// Returned by Id. Each request class in this file uses a different constant, so the id
            /// tells one request type from another.
            /// </summary>
            public const int MessageId = 183;

            #region Accessors
            /// <summary>
            /// None of the Create overloads takes a reference id, so callers who need one set it
            /// through this property after creation.
            /// </summary>
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            /// <summary>
            /// Both this type and RequestUnsubscribe take the topic list as a KeyValueCollection
            /// rather than a single string, unlike RequestPublish.
            /// </summary>
            public abstract KeyValueCollection PsTopicList { get; set; }
            #endregion

            #region Users defined accessors
            /// <summary>
            /// Field access by name. Both this indexer and Contains are left to the concrete type,
            /// which decides which names it recognises.
            /// </summary>
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            /// <summary>
            /// The parameterless ToString() below always calls this with both flags set to true.
            /// </summary>
            public abstract string ToString(bool hide, bool truncate);

            #region class members
            /// <summary>
            /// No member of this class assigns end_point or protId, so Endpoint reads null and
            /// ProtocolId reads 0 unless a derived type stores values.
            /// </summary>
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// A field initializer, so it runs for each new instance and captures whatever
            /// reference the factory's static field holds at that moment.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            /// <summary>
            /// Internal, so only types in this assembly can derive. Elsewhere the Create overloads
            /// are the only way to get an instance.
            /// </summary>
            internal RequestSubscribe() { }

            /// <summary>
            /// Returns an instance with no fields supplied. Every value is whatever the
            /// RequestSubscribeData default constructor leaves.
            /// </summary>
            public static RequestSubscribe Create()
            {
                return new RequestSubscribeData();
            }

            /// <summary>
            /// Full overload. ReferenceId is still not among its arguments.
            /// </summary>
            public static RequestSubscribe Create(int proxyClientId, KeyValueCollection extension, KeyValueCollection psTopicList)
            {
                return new RequestSubscribeData(proxyClientId, extension, psTopicList);
            }

            /// <summary>
            /// Short form taking only the topic list. The proxy client id and extension are left to
            /// the RequestSubscribeData constructor.
            /// </summary>
            public static RequestSubscribe Create(KeyValueCollection psTopicList)
            {
                return new RequestSubscribeData(psTopicList);
            }

            #region IMessage implementation
            /// <summary>
            /// Both Name and Id read constants and touch no instance state, so they return the same
            /// value on every instance.
            /// </summary>
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Uses the hide and truncate flags both set to true, so default string output follows
            /// the concrete type's handling of those flags.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            /// <summary>
            /// Virtual, unlike ProtocolDescription and ProtocolId, so a derived type can supply the
            /// endpoint some other way than through end_point.
            /// </summary>
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace AgentManagement
    {
        /// <summary>
        /// Unsubscribe request. It has the same accessors and Create overloads as RequestSubscribe,
        /// differing only in message name, id and the ...Data type it builds.
        /// </summary>
        [Serializable]
        public abstract class RequestUnsubscribe : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestUnsubscribe";
            /// <summary>
            /// Different from RequestSubscribe's 183, so the two requests can be told apart by id
            /// even though their fields match.
            /// </summary>
            public const int MessageId = 184;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            public abstract KeyValueCollection PsTopicList { get; set; }
            #endregion

            #region Users defined accessors
            /// <summary>
            /// Left to the concrete type, like every accessor here.
            /// </summary>
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            /// <summary>
            /// Never assigned in this class. The Endpoint and ProtocolId properties below just
            /// expose these.
            /// </summary>
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Taken from the same static factory field as every other request here, so all of them
            /// report the same description object current at construction.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            /// <summary>
            /// Internal constructor. Outside callers use Create.
            /// </summary>
            internal RequestUnsubscribe() { }

            public static RequestUnsubscribe Create()
            {
                return new RequestUnsubscribeData();
            }

            /// <summary>
            /// ReferenceId is not a parameter, so it keeps the data type's default until set.
            /// </summary>
            public static RequestUnsubscribe Create(int proxyClientId, KeyValueCollection extension, KeyValueCollection psTopicList)
            {
                return new RequestUnsubscribeData(proxyClientId, extension, psTopicList);
            }

            /// <summary>
            /// Only the topic list is supplied. Other fields come from the RequestUnsubscribeData
            /// constructor.
            /// </summary>
            public static RequestUnsubscribe Create(KeyValueCollection psTopicList)
            {
                return new RequestUnsubscribeData(psTopicList);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Uses the overload with both flags true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            /// <summary>
            /// Virtual, so a subclass may override it. ProtocolDescription and ProtocolId are not
            /// virtual.
            /// </summary>
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace AgentManagement
    {
        /// <summary>
        /// Publish request. Unlike the two subscription requests, it carries one topic string plus
        /// event content and a distribution flag.
        /// </summary>
        [Serializable]
        public abstract class RequestPublish : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestPublish";
            /// <summary>
            /// Unique among the request ids in this file.
            /// </summary>
            public const int MessageId = 185;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            /// <summary>
            /// A single topic name, where RequestSubscribe and RequestUnsubscribe hold a topic
            /// list.
            /// </summary>
            public abstract string PsTopic { get; set; }
            public abstract KeyValueCollection PsEventContent { get; set; }
            /// <summary>
            /// A plain bool, so it cannot be left unset. If a Create overload omits it, it reads
            /// whatever the data type assigns, or false by default.
            /// </summary>
            public abstract bool DistributeToOriginator { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Copied once per instance from the factory's static field when the object is
            /// constructed.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestPublish() { }

            /// <summary>
            /// Returns an empty RequestPublishData. Topic and content must be set through the
            /// accessors.
            /// </summary>
            public static RequestPublish Create()
            {
                return new RequestPublishData();
            }

            /// <summary>
            /// Every constructor-settable field is passed, in declaration order after ReferenceId.
            /// </summary>
            public static RequestPublish Create(int proxyClientId, string psTopic, KeyValueCollection psEventContent, bool distributeToOriginator, KeyValueCollection extension)
            {
                return new RequestPublishData(proxyClientId, psTopic, psEventContent, distributeToOriginator, extension);
            }

            /// <summary>
            /// Supplies only topic and content. The proxy client id, distribution flag and
            /// extension come from the RequestPublishData constructor.
            /// </summary>
            public static RequestPublish Create(string psTopic, KeyValueCollection psEventContent)
            {
                return new RequestPublishData(psTopic, psEventContent);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Forwards with both flags true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            /// <summary>
            /// Returns end_point unchanged. Nothing in this class sets it.
            /// </summary>
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Request for the properties of one interaction, named by InteractionId. It is the only
        /// class here with an obsolete Create overload.
        /// </summary>
        [Serializable]
        public abstract class RequestGetInteractionProperties : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestGetInteractionProperties";
            public const int MessageId = 188;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract string InteractionId { get; set; }
            public abstract int ProxyClientId { get; set; }
            /// <summary>
            /// Carried as a flag next to InteractionId. How the server reads it is not decided by
            /// this class.
            /// </summary>
            public abstract bool SearchByExternalId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Per-instance copy of the factory's static description reference.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestGetInteractionProperties() { }

            /// <summary>
            /// No fields supplied, so InteractionId must be set before the message is useful.
            /// </summary>
            public static RequestGetInteractionProperties Create()
            {
                return new RequestGetInteractionPropertiesData();
            }

            /// <summary>
            /// Calls to this overload raise an obsolete warning at compile time but still work. The
            /// four-argument overload below takes the same values plus an extension collection.
            /// </summary>
            [Obsolete("use other create methods")]
            public static RequestGetInteractionProperties Create(string interactionId, int proxyClientId, bool searchByExternalId)
            {
                return new RequestGetInteractionPropertiesData(interactionId, proxyClientId, searchByExternalId);
            }

            /// <summary>
            /// Takes only the interaction id. The proxy client id, search flag and extension are
            /// left to RequestGetInteractionPropertiesData.
            /// </summary>
            public static RequestGetInteractionProperties Create(string interactionId)
            {
                return new RequestGetInteractionPropertiesData(interactionId);
            }

            /// <summary>
            /// Replacement for the obsolete overload. It takes the same first three arguments, in
            /// the same order, plus the extension.
            /// </summary>
            public static RequestGetInteractionProperties Create(string interactionId, int proxyClientId, bool searchByExternalId, KeyValueCollection extension)
            {
                return new RequestGetInteractionPropertiesData(interactionId, proxyClientId, searchByExternalId, extension);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Both flags are passed as true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            /// <summary>
            /// Virtual endpoint accessor over end_point.
            /// </summary>
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Workflow configuration request. It has no short single-value Create overload, only the
        /// empty and the full forms.
        /// </summary>
        [Serializable]
        public abstract class RequestWorkflowConfiguration : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestWorkflowConfiguration";
            public const int MessageId = 191;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            /// <summary>
            /// Declared after Extension, and the full Create overload keeps that order, taking
            /// tenantId last.
            /// </summary>
            public abstract int TenantId { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Set at construction from the static factory field.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestWorkflowConfiguration() { }

            /// <summary>
            /// Empty instance. ProxyClientId, Extension and TenantId are left as
            /// RequestWorkflowConfigurationData sets them.
            /// </summary>
            public static RequestWorkflowConfiguration Create()
            {
                return new RequestWorkflowConfigurationData();
            }

            /// <summary>
            /// ReferenceId is again absent from the argument list and has to be assigned
            /// separately.
            /// </summary>
            public static RequestWorkflowConfiguration Create(int proxyClientId, KeyValueCollection extension, int tenantId)
            {
                return new RequestWorkflowConfigurationData(proxyClientId, extension, tenantId);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Forwards to the two-flag overload with both set to true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Move request built around a snapshot id and a queue name.
        /// </summary>
        [Serializable]
        public abstract class RequestMoveInteractions : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestMoveInteractions";
            public const int MessageId = 196;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            /// <summary>
            /// An int, so when unset it holds whatever the data type's constructor leaves, 0 by
            /// default.
            /// </summary>
            public abstract int SnapshotId { get; set; }
            public abstract string Queue { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Copied per instance from the factory.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestMoveInteractions() { }

            public static RequestMoveInteractions Create()
            {
                return new RequestMoveInteractionsData();
            }

            /// <summary>
            /// Full form with the arguments in accessor order after ReferenceId.
            /// </summary>
            public static RequestMoveInteractions Create(int proxyClientId, int snapshotId, string queue, KeyValueCollection extension)
            {
                return new RequestMoveInteractionsData(proxyClientId, snapshotId, queue, extension);
            }

            /// <summary>
            /// Short form taking only the snapshot id and queue. The proxy client id and extension
            /// come from RequestMoveInteractionsData.
            /// </summary>
            public static RequestMoveInteractions Create(int snapshotId, string queue)
            {
                return new RequestMoveInteractionsData(snapshotId, queue);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Passes true for both flags.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Hold request for one interaction. Its accessors and Create overloads match
        /// RequestResume's, differing only in name, id and the data type built.
        /// </summary>
        [Serializable]
        public abstract class RequestHold : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestHold";
            public const int MessageId = 198;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract string InteractionId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            /// <summary>
            /// Optional reason. Only the full Create overload accepts it, and the short one leaves
            /// it to RequestHoldData.
            /// </summary>
            public abstract ReasonInfo Reason { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Per-instance description copied from the factory at construction.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestHold() { }

            public static RequestHold Create()
            {
                return new RequestHoldData();
            }

            /// <summary>
            /// Arguments follow accessor order. ReferenceId is set separately.
            /// </summary>
            public static RequestHold Create(int proxyClientId, string interactionId, KeyValueCollection extension, ReasonInfo reason)
            {
                return new RequestHoldData(proxyClientId, interactionId, extension, reason);
            }

            /// <summary>
            /// Supplies only the interaction id.
            /// </summary>
            public static RequestHold Create(string interactionId)
            {
                return new RequestHoldData(interactionId);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Uses the overload with both flags true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Resume request with the same fields and overloads as RequestHold.
        /// </summary>
        [Serializable]
        public abstract class RequestResume : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestResume";
            /// <summary>
            /// Follows RequestHold's 198.
            /// </summary>
            public const int MessageId = 199;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract string InteractionId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            /// <summary>
            /// Only the full Create overload accepts the reason.
            /// </summary>
            public abstract ReasonInfo Reason { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestResume() { }

            public static RequestResume Create()
            {
                return new RequestResumeData();
            }

            /// <summary>
            /// Mirrors RequestHold.Create with four arguments.
            /// </summary>
            public static RequestResume Create(int proxyClientId, string interactionId, KeyValueCollection extension, ReasonInfo reason)
            {
                return new RequestResumeData(proxyClientId, interactionId, extension, reason);
            }

            /// <summary>
            /// Only the interaction id. The rest is left to RequestResumeData.
            /// </summary>
            public static RequestResume Create(string interactionId)
            {
                return new RequestResumeData(interactionId);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Both flags are passed as true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Search request holding a condition string, an ordering string and limits on the result.
        /// </summary>
        [Serializable]
        public abstract class RequestFindInteractions : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestFindInteractions";
            public const int MessageId = 202;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            public abstract int TenantId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            public abstract string Condition { get; set; }
            public abstract string Order { get; set; }
            /// <summary>
            /// A plain int, so an unset value is whatever RequestFindInteractionsData assigns. What
            /// 0 or a negative value means is not handled in this class.
            /// </summary>
            public abstract int FindMaxInteractions { get; set; }
            /// <summary>
            /// Declared as int, not bool, so callers pass a number here even though the full Create
            /// signature groups it with the limit.
            /// </summary>
            public abstract int FindIdsOnly { get; set; }
            public abstract ReasonInfo Reason { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Captured per instance from the factory's static field.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestFindInteractions() { }

            public static RequestFindInteractions Create()
            {
                return new RequestFindInteractionsData();
            }

            /// <summary>
            /// Eight arguments in accessor order after ReferenceId. Condition, order and reason go
            /// to RequestFindInteractionsData without checks here.
            /// </summary>
            public static RequestFindInteractions Create(int tenantId, int proxyClientId, KeyValueCollection extension, string condition, string order, int findMaxInteractions, int findIdsOnly, ReasonInfo reason)
            {
                return new RequestFindInteractionsData(tenantId, proxyClientId, extension, condition, order, findMaxInteractions, findIdsOnly, reason);
            }

            /// <summary>
            /// Only the tenant id is supplied. Condition, order, limits and reason come from the
            /// data type's constructor.
            /// </summary>
            public static RequestFindInteractions Create(int tenantId)
            {
                return new RequestFindInteractionsData(tenantId);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Forwards with hide and truncate both true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    namespace InteractionManagement
    {
        /// <summary>
        /// Event distribution request. It carries the most fields in this file, including
        /// interaction, party and reason objects.
        /// </summary>
        [Serializable]
        public abstract class RequestDistributeEvent : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport
        {
            public const string MessageName = "RequestDistributeEvent";
            public const int MessageId = 204;

            #region Accessors
            public abstract int ReferenceId { get; set; }
            /// <summary>
            /// The one value the short Create overload requires.
            /// </summary>
            public abstract int CustomEventId { get; set; }
            public abstract int ProxyClientId { get; set; }
            public abstract KeyValueCollection Extension { get; set; }
            public abstract string MediaTypeName { get; set; }
            public abstract KeyValueCollection EventContent { get; set; }
            /// <summary>
            /// A full InteractionProperties object rather than an id, unlike RequestHold and
            /// RequestResume.
            /// </summary>
            public abstract InteractionProperties Interaction { get; set; }
            public abstract PartyInfo Party { get; set; }
            public abstract ReasonInfo Reason { get; set; }
            #endregion

            #region Users defined accessors
            public abstract object this[string name] { get; set; }
            public abstract bool Contains(string name);
            #endregion

            public abstract string ToString(bool hide, bool truncate);

            #region class members
            protected Endpoint end_point;
            protected int protId;
            #endregion

            /// <summary>
            /// Set for each instance from the factory's static description.
            /// </summary>
            protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

            internal RequestDistributeEvent() { }

            public static RequestDistributeEvent Create()
            {
                return new RequestDistributeEventData();
            }

            /// <summary>
            /// Passes every field except ReferenceId, in accessor order.
            /// </summary>
            public static RequestDistributeEvent Create(int customEventId, int proxyClientId, KeyValueCollection extension, string mediaTypeName, KeyValueCollection eventContent, InteractionProperties interaction, PartyInfo party, ReasonInfo reason)
            {
                return new RequestDistributeEventData(customEventId, proxyClientId, extension, mediaTypeName, eventContent, interaction, party, reason);
            }

            /// <summary>
            /// Short form. Media type, content, interaction, party and reason are all left to
            /// RequestDistributeEventData.
            /// </summary>
            public static RequestDistributeEvent Create(int customEventId)
            {
                return new RequestDistributeEventData(customEventId);
            }

            #region IMessage implementation
            public string Name
            {
                get
                {
                    return MessageName;
                }
            }
            public int Id
            {
                get
                {
                    return MessageId;
                }
            }
            #endregion

            #region Generated Methods
            /// <summary>
            /// Uses the overload with both flags true.
            /// </summary>
            public override string ToString()
            {
                return ToString(true, true);
            }
            #endregion

            #region Message creation
            /// <summary>
            /// Virtual over end_point, which nothing in this class assigns.
            /// </summary>
            public virtual Endpoint Endpoint { get { return end_point; } }
            public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
            public int ProtocolId {
                get {
                    return protId;
                }
            }
            #endregion
        }
    }
}
