/*
 * Command elements for outbound campaigns, each run through Execute with a shared parameter
 * dictionary. One command asks the campaign service for the next preview record. Another
 * negotiates logout for every campaign tied to a media channel and waits up to ten seconds for
 * replies. A third reports whether the campaign manager is still awaiting a log-off
 * acknowledgment. In the code's own comments a true result means the application should hold off
 * and wait, while false lets the action proceed. The campaign commands share a base that resolves
 * a child logger and the named "campaignService" from the enterprise service provider.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.Commons.Logging;
using System;
using System.Linq;
using System.Threading;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign
{
    class CampaignCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected readonly ICampaignService campaignService;
		/// <summary>
		/// Static, so the agent resolved by whichever instance first reads Agent is reused by every
		/// CampaignCommand and subclass afterwards.
		/// </summary>
		private static IAgent agent;

        protected IAgent Agent
        {
            get
            {
                if (agent == null) 
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }

        public CampaignCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("CampaignCommand");
            IEnterpriseServiceProvider iEnterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
            // The service is looked up by the name "campaignService" through the enterprise
            // provider, not through the Unity container itself.
            campaignService = iEnterpriseServiceProvider.Resolve<ICampaignService>("campaignService");
        }

        #region IElementOfCommand Members
        public virtual string Name { get; set; }

        /// <summary>
        /// Base behaviour does nothing and returns false; each derived command overrides it.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
        #endregion
    }

    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Enterprise.Model.Interaction.ICampaign")]
    class GetPreviewRecordCampaignCommand : CampaignCommand
    {
        public GetPreviewRecordCampaignCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("GetPreviewRecordCampaignCommand");

            // The "as" cast yields null when the entry is missing or is not an ICampaign, which
            // triggers the fallback key below.
            var iCampaign = parameters.TryGetValue("CommandParameter") as ICampaign;
            if (iCampaign == null)
            {
                iCampaign = parameters.TryGetValue("CampaignToGetNextRecord") as ICampaign;
                // The fallback entry is removed after reading, so a later run with the same
                // dictionary will not pick up that campaign again.
                parameters.Remove("CampaignToGetNextRecord");
            }
            if (iCampaign == null)
            {
                log.Debug("GetPreviewRecordCampaignCommand : no campaign in CommandParameter to get NextPreview Record");
                return false;
            }

            // If either error flag is true, the command returns true without requesting a record.
            // Absent, null or false flags let the request go ahead.
            if (((parameters.TryGetValue("RescheduledRecordError") as bool?) == true) == true ||
                ((parameters.TryGetValue("MandatoryCallResultMissingError") as bool?) == true) == true)
            {
                if ((parameters.TryGetValue("RescheduledRecordError") as bool?) == true)
                {
                    log.Debug("An error happens on RescheduledRecord. Do not get the next record for now.");
                }
                
                if ((parameters.TryGetValue("MandatoryCallResultMissingError") as bool?) == true)
                {
                    log.Debug("Call Result is mandatory but missing. Do not get the next record for now.");
                }
                // Do not get preview record automatically if the agent did not clic on the SaveAndGetNext button.
                return true;
            }            

            log.Debug("GetPreviewRecordCampaignCommand : campaignName = " + iCampaign.Name);
			// Passes null as the second argument and returns false whether or not a record
			// arrives.
			campaignService.GetPreviewRecord(iCampaign, null);					
            
            return false;
        }
    }

	[ElementOfCommandAttribute(parameters = "Media: Torravan.Desktop.Modules.Core.Model.Agents.IMedia")]
    class NegociatedLogoutCommand : CampaignCommand
    {
        #region Private data
        private ICampaignManager CampaignManager;
        #endregion Private data

        #region Constructors & destructor
        public NegociatedLogoutCommand(IUnityContainer container)
            : base(container)
        {
            CampaignManager = container.Resolve<ICampaignManager>();
        }
        #endregion Constructors & destructor

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("NegociatedLogoutCommand");

            var media = parameters.TryGetValue("Media") as IMedia;
            if (media == null)
            {
                log.Error("NegociatedLogoutCommand : Media is null");
                return false;
            }

            // Collects the campaigns bound to this media channel; an empty list means there is
            // nothing to negotiate.
            IList<IWCampaign> campaigns = CampaignManager.GetIWCampaignByMedia(media);

            if (campaigns.Count == 0)
            {
                if (log.IsDebugEnabled) log.DebugFormat("NegociatedLogoutCommand: no campaigns associated to channel {0}", media.LogSet);
                return false;
            }

            IList<WaitHandle> waitHandles = new List<WaitHandle>();
            IList<IWCampaign> waitHandlecampaigns = new List<IWCampaign>();
            foreach (IWCampaign wCampaign in campaigns)
            {
                try
                {
                    // Only campaigns that allow a logout request get a wait handle. The event is
                    // reset before the request, so the wait below completes only after it is
                    // signalled again.
                    if (wCampaign.IsItPossibleToRequestLogout)
                    {
                        if (log.IsDebugEnabled) log.DebugFormat("NegociatedLogout for the campaign {0} associated to channel {1}", wCampaign.Name, media.LogSet);

                        wCampaign.RequestLogoutTimeSynchroEvent.Reset();
                        waitHandles.Add(wCampaign.RequestLogoutTimeSynchroEvent);
                        waitHandlecampaigns.Add(wCampaign);

                        campaignService.RequestLogout(wCampaign.ESdkCampaign, null);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one campaign is logged and the loop moves on to the remaining
                    // campaigns.
                    log.Error("NegociatedLogoutCommand , Exception ", ex);
                }
            }

            // wait until the server has determined the logout time
            try
            {
                if (waitHandles.Count > 0)
                {
                    // WaitAll needs every collected handle signalled within 10000 ms. On timeout
                    // it returns false straight away, skipping ResetAuthorizedLogOff.
                    if (!WaitHandle.WaitAll(waitHandles.ToArray(), 10000))
                    {
                        log.Debug("NegociatedLogoutCommand WaitAll Timeout");
                        return false;
                    }

                    foreach(IWCampaign wCampaign in waitHandlecampaigns)
                    {
                        // The first campaign with a positive logout time ends the loop with true.
                        // For example, with times null, 0 and 30, the third campaign returns true,
                        // and null or 0 alone count as no wait.
                        if (wCampaign.LogoutTime != null && wCampaign.LogoutTime > 0)
                        {
                            // at least one campaign has a logout time: wait for it.
                            if (log.IsDebugEnabled) log.DebugFormat("NegociatedLogoutCommand Campaign {0} request time to log off",wCampaign.Name);
                            return true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error("NegociatedLogoutCommand WaitAll , Exception ", ex);
            }
            // => Not possible now: no campaign, not logged in a campaign, server not agree the negociated logout...
            // => The applications is not waiting an acknoweldgment, perform it now.
            CampaignManager.ResetAuthorizedLogOff(media);
            return false;
        }
    }

	/// <summary>
	/// Standalone command, not derived from CampaignCommand, so it has no campaign service or
	/// cached agent.
	/// </summary>
	[ElementOfCommandAttribute(parameters = "")]
	class PossibleToCloseApplicationCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public PossibleToCloseApplicationCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("PossibleToCloseApplicationCommand");
		}

		#region IElementOfCommand Members
		public virtual string Name { get; set; }

		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("PossibleToCloseApplicationCommand CampaignManager");
			
			// The campaign manager is resolved on each run, so the flag reflects its state at the
			// moment of the call.
			var isAwaitingRequestLogOff = container.Resolve<ICampaignManager>().IsAwaitingRequestLogOff;
			
			log.InfoFormat("PossibleToCloseApplicationCommand  CampaignManager Is Awaiting RequestLogOff {0}", isAwaitingRequestLogOff);
			// the applications is waiting an acknowledgment => wait a little before to close the applications.
			if (isAwaitingRequestLogOff)
			{
				// True while a log-off acknowledgment is still pending, which in the code's
				// comment means closing should wait a little.
				return true;
			}
			return false;
		}
		#endregion
	}

}
