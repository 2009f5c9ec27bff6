/*
 * Moves every user-data entry whose key starts with "GCS_" into the interaction's extensions and
 * saves the interaction, for the voice call and device named in the incoming event. Evaluate reads
 * ConnID and ThisDN from the envelope's current message and finds the matching interaction through
 * the interaction domain. It then works on a shallow copy: the copy handles the envelope, each
 * GCS_ entry is added to Extensions and removed from the attached data and from UserData, and the
 * copy is saved once. Link connected and disconnected events are skipped, and Evaluate returns
 * true on every path, including a missing envelope. The copy methods let the strategy framework
 * clone instances, and the internal helper finds an interaction whose related ids contain a given
 * id.
 */
namespace Torravan.Enterprise.Services.Strategy
{
    using System;
    using System.Globalization;

    using Torravan.Enterprise.Commons;
    using Torravan.Enterprise.Core;
    using Torravan.Enterprise.Core.Commons;
    using Torravan.Enterprise.Framework.Attributes;
    using Torravan.Enterprise.Model.ComponentModel;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Interaction;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Enterprise.Model.Strategy;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Voice.Protocols.TServer.Events;
   
    /// <summary>
    /// This EventStratgy for Interaction service. it's to process event.
    /// It moves the user data of the interaction with the GCS_ prefix into the interaction extensions
    /// and saves the interaction.
    /// </summary>
    [Serializable]
    [EnterpriseCategory("G3")]
    [EnterpriseCategory("Switch")]
    [EnterpriseStrategy("UserEventInteraction")]
    public class GCSInteractionServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        #region Private members

        /// <summary>
        /// Names of properties on the protocol message; only ConnID and ThisDN are read by Evaluate
        /// in this class.
        /// </summary>
        private const string kConnId = "ConnID";

        private const string kTransferConnID = "TransferConnID";

        private const string kPreviousConnID = "PreviousConnID";

        private const string kThisDN = "ThisDN";

        private const string kThirdPartyDN = "ThirdPartyDN";

        private const string kCallState = "CallState";


        /// <summary>
        /// Fixed at construction and returned by Name; the description, by contrast, can be changed
        /// through Description.
        /// </summary>
        private readonly string m_name;

        private string m_description = null;

        /// <summary>
        /// Exposed through ExitOnError for the caller of the chain; Evaluate itself never reads it
        /// and returns true even when it finds nothing to do.
        /// </summary>
        private bool m_ExitOnError;

        private bool m_Spawn;



        /// <summary>
        /// Excluded from serialization, so a deserialized instance has a null logger; every log
        /// call in Evaluate checks for null first.
        /// </summary>
        [NonSerialized]
        private ILogger m_log = null;

        /// <summary>
        /// ExitOnError defaults to true when it is not given.
        /// </summary>
        public GCSInteractionServiceEventStrategy(string name, string description) : this(name, description, true)
        {
        }

        /// <summary>
        /// Takes the shared logger from ELogger.esdkLog; Enabled and EventAllowed start true and
        /// TargetStrategy starts as Default through the field initializers, while Spawn starts
        /// false.
        /// </summary>
        public GCSInteractionServiceEventStrategy(string name, string description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;

            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used by DeepCopy to rebuild an instance with every flag carried over; it does not assign
        /// m_log, so a deep copy skips all logging.
        /// </summary>
        private GCSInteractionServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {

            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }
        #endregion

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Gets and sets the description for this strategy.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }

            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets the ExitOnError. If true exit from processing chain if error occurs.
        /// </summary>
        public bool ExitOnError
        {
            get
            {
                return m_ExitOnError;
            }
        }
        /// <summary>
        /// Returned by TargetStrategy and set only through the private constructor, so it stays
        /// Default for instances made by the public constructors.
        /// </summary>
        private StrategyType m_type = StrategyType.Default;

        /// <summary>
        /// Gets and Sets the Enabled state. If false this Strategy will be escaped !.
        /// </summary>
        bool m_Enabled = true;
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }

        }

        private bool m_EventAllowed = true;
        public bool EventAllowed
        {
            get
            {
                return m_EventAllowed;
            }
        }

        // Gets the Strategy type for this instance. The type often means, what it does ( e.g. Aggregation etc.)
        public StrategyType TargetStrategy
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Lower-case twin of State; both return StrategyStateType.Default regardless of the
        /// instance's fields.
        /// </summary>
        public StrategyStateType state
        {
            get
            {
                return StrategyStateType.Default;
            }
        }
        public bool Spawn
        {
            get
            {
                return m_Spawn;
            }

            set
            {
                m_Spawn = value;
            }
        }
        public ReasonTypes Reasons
        {
            get
            {
                return ReasonTypes.Default;
            }
        }
        public StrategyStateType State
        {
            get
            {
                return StrategyStateType.Default;
            }
        }

        /// <summary>
        /// Evaluate Event for retrieve the interaction info.
        /// Moves the GCS_ attached data of the interaction into its extensions.
        /// interation's object save.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            IHeader header = null;
            IInteraction interaction = null;
            // Only an IEnvelope<IRequest> is handled; anything else is logged as an error and
            // Evaluate still returns true.
            var env = data as IEnvelope<IRequest>;

            if (env == null)
            {
                if (m_log != null)
                {
                    m_log.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Voice strategy '{0}' Envelope is not defined !", new object[] { Name }));
                }

                return true;
            }

            // The protocol message travelling in the envelope's current context; ConnID and ThisDN
            // are read from it as strings.
            var msg = env.Header.CurrentContext.msg;

            // The item must be a voice service that is also an IEnterpriseServiceProvider and is
            // cast to IInteractionDomain for lookup and save; otherwise nothing is changed.
            IVoiceService interactionService = item as IVoiceService;

            if (interactionService != null)
            {
                #region TSever Event

                string connId = Helper.GetPropertyAsString(kConnId, msg);
                string thisDn = Helper.GetPropertyAsString(kThisDN, msg);

                string interactionId = null;

                var platformServices = interactionService as IEnterpriseServiceProvider;

                if (platformServices != null)
                {
                    IPayLoadContext context = null;
                    IInteraction[] targetinteractions = null;
                    IInteraction copiedInteraction = null;

                    #region Retrieve device and interaction

                    if (msg != null)
                    {
                        if (m_log != null)
                        {
                            m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, (msg.Endpoint == null ? "?" : msg.Endpoint.ToString())));
                        }

                        // Link connected and disconnected events leave the interaction null, so
                        // the attached-data step below is skipped for them.
                        switch (msg.Id)
                        {
                            case EventLinkConnected.MessageId:
                            case EventLinkDisconnected.MessageId:
                                // The events are filtered
                                break;
                            default:
                                if (connId != null)
                                {
                                    // The id joins ConnID and ThisDN directly, e.g. ConnID "0001"
                                    // and ThisDN "5001" give "00015001".
                                    interactionId = connId + thisDn;
                                    // GetInteractions may return several interactions for one
                                    // connection; GetTargetInteraction chooses the one for ThisDN,
                                    // or null when none fits.
                                    targetinteractions = ((IInteractionDomain)interactionService).GetInteractions(connId);
                                    interaction = Torravan.Enterprise.Services.Commons.Utils.GetTargetInteraction(targetinteractions, thisDn);
                                }
                                break;
                        }
                    }

                    #endregion Retrieve device and interaction

                    #region Attached Data

                    if (interaction != null)
                    {
                        header = StrategyHelper.getHeader(platformServices, interactionId, context);

                        // The changes are made on the copy returned by ShallowCopy, and it is this
                        // copy that is later passed to SaveInteraction.
                        copiedInteraction = ((IShallowCopy<IInteraction>)interaction).ShallowCopy();

                        if (copiedInteraction != null)
                        {
                            var replyObj = copiedInteraction as ISubscribeable<IEnvelope<IRequest>>;

                            // Handle runs on the copy before the keys are scanned, so the scan
                            // sees whatever Handle has applied to UserData.
                            replyObj.Handle(env);

                            var interactionData = copiedInteraction.Data["UserData"] as InteractionData;

                            //Save all InteractionData with the GCS_ prefix in Interaction Extensions
                            string[] userDataKeys = interactionData.AllKeys;
                            // The loop walks the key array taken before any removal, not an
                            // enumerator over the collection being changed.
                            foreach (string userDataKey in userDataKeys)
                            {
                                // A case-sensitive prefix test: "GCS_Score" is moved, while
                                // "gcs_score" and "Score" stay in the user data.
                                if (userDataKey.StartsWith("GCS_"))
                                {
                                    IDynamicAttribute value = interactionData[userDataKey];

                                    // The attribute is added to Extensions before its key is
                                    // removed, so the value is held in the copy's extensions when
                                    // the removal happens.
                                    copiedInteraction.Data["Extensions"].SetElement(value);

                                    ((IInteractionDomain)interactionService).RemoveAttachedData(copiedInteraction, userDataKey);
                                    // The key is removed in two places: from the attached data
                                    // through the domain and from the copy's own UserData
                                    // collection.
                                    copiedInteraction.Data["UserData"].RemoveElement(userDataKey);
                                }
                            }
                            ((IInteractionDomain)interactionService).SaveInteraction(copiedInteraction);
                        }
                    }

                    #endregion AttachedData
                }

                #endregion TServer Event
            }

            // Always true, whether or not an interaction was found or changed.
            return true;
        }

      
        #region IShallowCopy / IDeepCopy Members

        /// <summary>
        /// MemberwiseClone shares the logger and copies every field value into the new instance.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }
        /// <summary>
        /// Rebuilds the strategy from its public properties through the private constructor.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new GCSInteractionServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn);
        }
        #endregion
    }

    /// <summary>
    /// Linear scan over every interaction of the domain; returns the first whose RelatedId array
    /// holds an entry equal to interactionId, or null when none matches or the list is null.
    /// </summary>
    internal static class InteractionStrategyHelper
    {
        public static IInteraction SearchRelatedInteraction(IVoiceService interactionService, string interactionId)
        {
            IInteraction[] interactions = ((IInteractionDomain)interactionService).GetInteractions();
            if (interactions != null)
            {
                foreach (var interaction in interactions)
                {
                    // Interactions without related ids and null entries inside the array are
                    // skipped instead of compared.
                    if (interaction.RelatedId != null)
                    {
                        string[] arrRelatedID = interaction.RelatedId;
                        foreach (string relatedId in arrRelatedID)
                        {
                            if (relatedId != null)
                            {
                                if (relatedId.Equals(interactionId))
                                {
                                    return interaction;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
