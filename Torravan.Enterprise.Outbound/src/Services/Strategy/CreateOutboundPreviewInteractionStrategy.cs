/*
 * Decides whether a request to create an interaction should become an outbound preview
 * interaction, and builds it when it should. Evaluate expects a CreateInteractionContainer as data
 * and an OpenMediaService as item. It resolves the outbound service from that service and checks
 * the container's media type against the outbound media list. On a match it builds the interaction
 * from the container's device list, passes it to the service's Evaluate, initialises it with all
 * outbound custom fields and stores it on the container. Each call clears the shared event flags,
 * and both copy methods carry the strategy's settings over to a new instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Interaction;

namespace Torravan.Enterprise.Services.Strategy
{
	/// <summary> 
	/// This <b> CreateOutboundPreviewInteractionStrategy </b> class defines an OM Strategy
	/// </summary>
	/// 
	/// <remarks>
	/// It defines a Strategy to automatically create an  <see cref="IOutboundPreviewInteraction">Outbound Preview Interaction object</see>.<br/>
	/// This <b> CreateOutboundPreviewInteractionStrategy </b> strategy also implements the <see cref="IStrategy">Strategy Interface</see>.<br/>
	/// </remarks>
    [EnterpriseStrategyAttribute("CreateInteraction")]
    [EnterpriseCategoryAttribute("InteractionServer")]
    [Serializable]
    public class CreateOutboundPreviewInteractionStrategy : IStrategy
    {
        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Normal;
        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private bool m_Spawn;

        /// <summary>
        /// Not serialized, so it is null after deserialization and in copies built by the private
        /// constructor; every log call below checks it for null first.
        /// </summary>
        [NonSerialized]
        private ILogger m_log;
        private bool possibleAllowed = false;
        /// <summary>
        /// Constructor
        /// Create a strategy for CreateInteractionContainer action triggered by ExcecuteRequest with the default behaviour: no exit on error  
        /// </summary> 
        /// 
        /// <param name="name">make it unique into the Enterprise Framework</param>
        /// <param name="description">implementation of the strategy</param>
        public CreateOutboundPreviewInteractionStrategy(String name, String description)
        {
            m_name = name;
            m_description = description;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Constructor
        /// Create a strategy for CreateInteractionContainer action triggered by ExcecuteRequest  
        /// </summary> 
        /// 
        /// <param name="name">make it unique into the Enterprise Framework</param>
        /// <param name="description">implementation of the strategy</param>
        /// <param name="ExitOnError">whether to exit on error</param>
        public CreateOutboundPreviewInteractionStrategy(String name, String description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used only by DeepCopy. It does not assign m_log, so a deep copy writes no log output.
        /// </summary>
        private CreateOutboundPreviewInteractionStrategy(String name, String description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        public string Name { get { return m_name; } }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        
        public bool ExitOnError { get { return m_ExitOnError; } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool EventAllowed { get { return m_EventAllowed; } }
        public StrategyType TargetStrategy { get { return m_type; } }

        public bool Spawn { get { return m_Spawn; } set { m_Spawn = value; } }

        public StrategyStateType State
        {
            get { return StrategyStateType.STATE_WORKING; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.NONE; }
        }
        public bool Evaluate<D,T>(D data, T item)
        {
            bool ret = true;
            // Cleared on every call and never set back to true in this class, so EventAllowed
            // reports false after the first Evaluate, and DeepCopy passes that value on.
            m_EventAllowed=false;
            possibleAllowed=false;

            CreateInteractionContainer container = data as CreateInteractionContainer;

            OpenMediaService svc = item as OpenMediaService;
            // When item is not an OpenMediaService, this logs an error and returns true without
            // touching the container.
            if(svc==null)
            {
                if (m_log != null)
                {
                    m_log.Error(String.Format("Multimedia strategy '{0}' IOpenMediaService is null", Name));
                }
                return ret;
            }

            // Create Interaction
            IEnterpriseServiceProvider provider = svc;
            // provider is svc itself through its implicit conversion, and it is used only to
            // resolve the outbound service by the name "outboundService".
            if (provider == null)
            {
                if (m_log != null)
                {
                    m_log.Error(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' IEnterpriseServiceProvider is null", Name));
                }
                return ret;
            }

            //Check the m_MediaType in OutboundService
            if (container.MediaType != null)
            {
                IOutboundService os = provider.Resolve<IOutboundService>("outboundService");
                ICollection<string> mediaTypeList = os.GetOutboundMediaList();
                // A null or empty media list also leaves the container unchanged and logs nothing.
                // With the list {"chat"}, the media type "chat" creates an interaction, while
                // "sms" logs a warning and returns true.
                if ((mediaTypeList != null)&&(mediaTypeList.Count > 0))
                {
                    if(mediaTypeList.Contains(container.MediaType))
                    {
                        IOutboundPreviewInteraction newInteraction = null;
                        newInteraction = new OutboundPreviewInteraction(container.DeviceList);
                        // The service evaluates the new interaction before it is initialised with
                        // the custom fields, and it is exposed on the container only after both
                        // steps.
                        svc.Evaluate(newInteraction);
                        ((OutboundPreviewInteraction)newInteraction).init(os.GetAllCustomFields());
                        container.Interaction = (IOpenMediaInteraction)newInteraction;
                        // This is the only path that returns false; every other outcome returns
                        // true.
                        ret = false;
                    }
                    else
                    {
                        if (m_log != null)
                        {
                            m_log.Warn(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' Media Type {1} is not configured in outbound preview media collection", Name, container.MediaType));
                            
                        }
                        
                    }

                }
            }
                
            
            return ret;
        }

        public Torravan.Enterprise.Model.Strategy.IStrategy ShallowCopy()
        {
            // Copies every field, including the current flag values and the same logger reference.
            return this.MemberwiseClone() as IStrategy;
        }

        public Torravan.Enterprise.Model.Strategy.IStrategy DeepCopy()
        {
            // Rebuilds the strategy from the public properties, so possibleAllowed starts false
            // again and the logger is left unset.
            return new CreateOutboundPreviewInteractionStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn);
        }
    }
}
