/*
 * Base class for the voice and IM commands. Its constructor resolves the container, a child logger
 * and a voice service, so subclasses can use them directly in Execute. The default Execute does
 * nothing and returns false. Protected helpers strip recording keys from a key-value list and
 * remove the consultation call type from an interaction. The dial plan manager is resolved lazily.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Core;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Protocol;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;

using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Parent class of voice commands
	/// </summary>
	class InteractionVoiceCommand : IElementOfCommand
	{
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		public InteractionVoiceCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("InteractionVoiceCommand");
			// The voice service is looked up by the name "voiceService" through the enterprise
			// service provider, not through the Unity container.
			IEnterpriseServiceProvider sp = container.Resolve<IEnterpriseServiceProvider>();
			voiceService = sp.Resolve<IVoiceService>("voiceService");
		}
		#endregion

		#region Members to override
		/// <summary>
		/// Name of the command
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Implementation of IElementOfCommand
		/// </summary>
		/// <param name="parameters">Parameters</param>
		/// <param name="progressUpdater">Progress observer</param>
		/// <returns></returns>
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			// Returns false when a subclass does not override Execute.
			return false;
		}
		#endregion

		#region Protected members
		protected const string GCTI_RECORD = "gcti::record";
		protected const string GCTI_VIDEO = "gcti::video";

		protected readonly IUnityContainer container;

		protected ILogger log;

		/// <summary>
		/// Reference to the voice service
		/// </summary>
		protected IVoiceService voiceService;

		/// <summary>
		/// Remove Recording key from the KeyValueCollection
		/// </summary>
		/// <param name="kvList"></param>
		protected void RemoveRecordingKeys(KeyValueCollection kvList)
		{
			// Null or empty lists are left unchanged, and each recording key is removed only if
			// present.
			if (kvList != null && kvList.Count > 0)
			{
				if (kvList.ContainsKey("GSIP_RECORD"))
				{
					kvList.Remove("GSIP_RECORD");
				}

				if (kvList.ContainsKey("GSIP_REC_FN"))
				{
					kvList.Remove("GSIP_REC_FN");
				}
			}
		}

		/// <summary>
		/// Remove IW_CallType from the interaction
		/// </summary>
		/// <param name="interaction"></param>
		protected void RemoveConsultationKey(IInteraction interaction)
		{
			if (interaction == null)
			{
				return;
			}

			try
			{
				// Only interactions still marked as consultation whose current enterprise
				// interaction is no longer a consult call lose IW_CallType; any exception is
				// logged and not rethrown.
				if (interaction.IsMarkedConsultation && !interaction.EntrepriseInteractionCurrent.IsConsultCall())
				{
					KeyValueCollection kvList = interaction.GetAllAttachedData();
					if (kvList != null && kvList.ContainsKey("IW_CallType"))
					{
						if (this.log.IsDebugEnabled)
						{
							this.log.DebugFormat("Remove the key {0}", "IW_CallType");
						}
						interaction.RemoveAttachedData("IW_CallType");
					}
				}
			}
			catch (Exception ex)
			{
				log.Error("RemoveConsultationKey interaction '{0}', Exception", ex);
			}
		}

		IDialPlanManager dialPlanManager = null;
		protected IDialPlanManager DialPlanManager
		{
			get
			{
				// Resolved from the container on first access and cached for later calls.
				if (dialPlanManager == null)
				{
					dialPlanManager = container.Resolve<IDialPlanManager>();
				}
				return dialPlanManager;
			}
		}
		#endregion
	}
}
