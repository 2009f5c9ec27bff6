/*
 * Models an agent entry in a team directory. At construction it fills in the agent's names,
 * contact details and tenant fields, then turns presence reports into per-media states, an overall
 * agent state and lists of media through which the agent can be reached. GetPresence and
 * RegisterPresence query or subscribe through the presence service, and every status they get,
 * returned directly or passed to the callback, goes through SetAgentPresence. SetAgentPresence
 * moves itself onto the UI dispatcher, rebuilds the reachable-media lists and per-media rows from
 * scratch, folds each media state into StatePerson with EvaluateAgentStatus and orders the rows
 * with SortMedia. HasMediaAvailable later reads whichever reachable list
 * ModeActivationConsultation selects.
 */
using System;
using System.Linq;
using System.ComponentModel;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.DependencyInjection;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core;

using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Model;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
	public class Agent : ObjectTC, IAgentTC
	{
		/// <summary>
		/// Media keys as they appear in the presence data; "im" is added to the media list by
		/// SetAgentPresence whenever some capacity entry carries chat.
		/// </summary>
		private const string VoiceMedia = "voice";
		private const string EmailMedia = "email";
		private const string ChatMedia = "chat";
		private const string ImMedia = "im";

		/// <summary>
		/// Supplies DisplayObject.FormattedString; the constructor copies names, user name and
		/// employee id into it so the formatted string is built from them.
		/// </summary>
		public IFormattedCfgAgent cfgAgent;

		private IMediaController mediaController;

		/// <summary>
		/// Callback handed to the presence service; created lazily and cleared in
		/// UnregisterPresence, so repeated get and subscribe calls pass the same instance.
		/// </summary>
		private AgentPresenceMethodDelegate myDelegate;
		
		private IPresenceServiceEx presenceService;

		private ILogger log;

		#region Constructor surcharge
		/// <summary>
		/// Resolves collaborators from the given container, then copies the fields into both this
		/// object and cfgAgent. Null category, level and recent-date arguments leave the base
		/// values untouched. DisplayName and the phone fallback read FormattedString only after the
		/// cfgAgent names are assigned, so they are built from those names.
		/// </summary>
		public Agent(IUnityContainer container, string dbid, string levelType, string levelDbid, string category, string recentDateTime, string firstName, string lastName, string username, string phoneNumber, string emailAddress, string employeeId, string ExternalId, string tenantName, string tenantPassword, IAgent agent)
            :base(dbid, agent)
        {
            cfgAgent = container.Resolve<IFormattedCfgAgent>();
            mediaController = container.Resolve<IMediaController>();
            
            DisplayObject = cfgAgent;
            cfgAgent.Id = dbid;
			
			if (category != null)
				SetCategorySelection(category);
			if (levelType != null)
				LevelType = levelType;
			if (levelDbid != null)
				LevelDbid = levelDbid;
			if (recentDateTime != null)
				RecentDateTime = recentDateTime;

			ContactType = contactType;
			FirstName = firstName;
			cfgAgent.FirstName = firstName;
			LastName = lastName;
			cfgAgent.LastName = lastName;
			UserName = username;
			cfgAgent.UserName = username;
            PhoneNumber = phoneNumber;
			EmailAddress = emailAddress;
            EmployeeId = employeeId;
		    cfgAgent.EmployeeId = employeeId;
		    this.ExternalId = ExternalId;
            // With no phone number the formatted display string stands in, so the voice, IM and
            // SMS entries built in RefreshMediaList still get an address.
            if (String.IsNullOrEmpty(phoneNumber))
            	PhoneNumber = DisplayObject.FormattedString;
            TenantName = tenantName;
            TenantPwd = tenantPassword;
            // EvaluatePresence is fixed here from the global options; with no options it stays
            // false.
            if (PresenceOptions.Default != null)
				EvaluatePresence = PresenceOptions.Default.EvaluatePresence;
            presenceService = container.Resolve<IPresenceServiceEx>();
        	
			DisplayName = DisplayObject.FormattedString;
			
			// Assigning through the setters raises change notifications and leaves the agent with
			// empty presence lists before any presence arrives.
			MediaStateForAgent = new ObservableCollection<AgentMediaPresenceInfo>();
			AvailableMedia = new List<string>();
			AvailableMediaForConsultationCall = new List<string>();
        }
		
        /// <summary>
        /// Runs the main constructor, then applies the category list and display category only when
        /// supplied; an empty displayCategory is ignored like null.
        /// </summary>
        public Agent(IUnityContainer container, string dbid, string levelType, string levelDbid, string category, ListCategory categories, string displayCategory, string recentDateTime, string firstName, string lastName, string username, string phoneNumber, string emailAddress, string employeeId, string ExternalId, string tenantName, string tenantPassword, IAgent agent)
			: this(container, dbid, levelType, levelDbid, category, recentDateTime, firstName, lastName, username, phoneNumber, emailAddress, employeeId, ExternalId, tenantName, tenantPassword, agent)
        {
            if (categories != null)
				Categories = categories;
			if (!String.IsNullOrEmpty(displayCategory))
				DisplayCategory = displayCategory;
        }
        #endregion
        
		#region MediaExtend for Agent

		/// <summary>
		/// Rebuilds the contact media from scratch: voice, IM and SMS all use PhoneNumber as their
		/// address and email uses EmailAddress, then the base picks the default media.
		/// </summary>
		public override void RefreshMediaList()
		{
			listMedias.Clear();

			AddMedia(eMedia.Voice, "PhoneNumber", PhoneNumber);

			AddMedia(eMedia.IM, "IM", PhoneNumber);

			AddMedia(eMedia.Email, "EmailAddress", EmailAddress);

			AddMedia(eMedia.Sms, "Sms", PhoneNumber);


			WhatIsDefaultMedia();
		}

		/// <summary>
		/// Gets the logger.
		/// </summary>
		/// <value>The logger.</value>
		private ILogger Log
		{
			// Created on first use and cached; it is resolved through ContainerAccessPoint, not
			// through the container passed to the constructor.
			get
			{
				if (log == null)
				{
					log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("TeamComAgent");
				}
				return log;
			}
		}

		/// <summary>
		/// Looks up the person by numeric Id in the working tenant. Returns the configured
		/// EmployeeID, null when no person is found, or an empty string when the lookup throws, for
		/// example when Id is not an integer. Because the EmployeeId getter only retries on an
		/// empty string, a failed lookup is retried on the next read while a missing person is not.
		/// </summary>
		private string GetEmployeeId()
		{
			try
			{
				IConfigurationService configurationService = ContainerAccessPoint.Container.Resolve<IConfigurationService>();

				CfgPerson person = configurationService.RetrieveObject<CfgPerson>(
					new CfgPersonQuery() { Dbid = int.Parse(Id), TenantDbid = configurationService.WorkingTenant});
				if (person != null)
				{
					return person.EmployeeID;
				}
				if (Log.IsWarnEnabled)
				{
					Log.WarnFormat("GetEmployeeId: it is not possible to retrieve the EmployeeId for '{0}/{1}'", UserName, Id);
				}
				return null;
			}
			catch (Exception ex)
			{
				if (Log.IsWarnEnabled)
				{
					Log.WarnFormat("GetEmployeeId: it is not possible to retrieve the EmployeeId for '{0}/{1}', Exception:\n{2}", UserName, Id, ex.Message);
				}
			}
			return "";
		}

		/// <summary>
		/// Get the presence of agent
		/// </summary>
		public void GetPresence()
		{
			// One-shot status query; a returned status is applied at once, and myDelegate is
			// passed along so callbacks from the service also end in SetAgentPresence.
			if (presenceService != null)
			{
                // Reading EmployeeId can trigger a configuration lookup; with no id nothing is
                // queried and no state changes.
                if (string.IsNullOrEmpty(EmployeeId))
                {
                    if (Log.IsWarnEnabled)
                    {
                        Log.WarnFormat("GetPresence: EmployeeId is not available for '{0}/{1}'", UserName, Id);
                    }
                    return;
                }
                if (myDelegate == null)
                {
                    myDelegate = GetAgentPresenceInfo;
                }
				var agentStatus = presenceService.GetAgentStatus(EmployeeId, tenantName, tenantPwd, myDelegate);
				if (agentStatus != null)
					SetAgentPresence(agentStatus);
			}
		}

		/// <summary>
		/// Register the presence of agent
		/// </summary>
		public void RegisterPresence()
		{
			// Same checks as GetPresence, but subscribes instead of querying once, so status
			// changes delivered through myDelegate reach SetAgentPresence.
			if (presenceService != null)
			{
                if (string.IsNullOrEmpty(EmployeeId))
                {
                    if (Log.IsWarnEnabled)
                    {
                        Log.WarnFormat("presenceService: EmployeeId is not available for '{0}/{1}'", UserName, Id);
                    }
                    return;
                }
                if (myDelegate == null)
                {
                    myDelegate = GetAgentPresenceInfo;
                }
				var agentStatus = presenceService.SubscribeAgentStatus(EmployeeId, tenantName, tenantPwd, myDelegate);
				if (agentStatus != null)
					SetAgentPresence(agentStatus);
			}
		}

		/// <summary>
		/// Unregister the presence of agent
		/// </summary>
		public void UnregisterPresence()
		{
			// Clearing StatePerson raises a change notification when it was set. The unsubscribe
			// is skipped when there is no employee id, and the delegate is dropped so the next
			// registration creates a new one.
			StatePerson = null;
			if (presenceService != null && !string.IsNullOrEmpty(EmployeeId))
			{
				presenceService.UnsubscribeAgentStatus(EmployeeId, tenantName);
			}
			myDelegate = null;
		}

		private void GetAgentPresenceInfo(IMonitorAgentStatus agentStatus)
		{
			SetAgentPresence(agentStatus);
		}

		/// <summary>
		/// True when any action recorded on the media status equals the requested one; a null or
		/// empty action list yields false.
		/// </summary>
		bool ContainsMediaAction(IMonitorMediaStatus mms, DnActions action)
		{
			if (mms.MediaActions != null && mms.MediaActions.Count > 0)
			{
				foreach (var ma in mms.MediaActions)
				{
                    if (ma.Action == action)
                    {
                        return true;
                    }
				}
			}
			return false;
		}

		/// <summary>
		/// Signature used to re-post SetAgentPresence onto the dispatcher.
		/// </summary>
		private delegate void SetAgentPresenceDelegate(IMonitorAgentStatus monitorAgentStatus);

		/// <summary>
		/// Rebuilds all presence-derived state from one status report: the two reachable-media
		/// lists, the per-media rows and StatePerson. Each media is mapped to an IWMediaStatus,
		/// adjusted by its capacity, added to the lists according to the reachable-status options
		/// and folded into the agent-wide state. Any exception is written to the console and
		/// swallowed, leaving whatever had been built up to that point.
		/// </summary>
		public void SetAgentPresence(IMonitorAgentStatus monitorAgentStatus)
		{
			try
			{
				// Bound collections are changed only on the UI thread, so a call from another
				// thread is re-posted at Send priority and returns without touching state.
				if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (SetAgentPresenceDelegate)SetAgentPresence, monitorAgentStatus);
					return;
				}
				// Status names from the options ("loggedoff", "notready", "busy") that make a
				// media count as reachable even when the agent is not ready on it.
				string[] tipListReachableMedia = null;
				if (TeamCommunicatorOptions.Default != null)
                {
					tipListReachableMedia = TeamCommunicatorOptions.Default.ReachableStatusList;
				}
				// Starting point for EvaluateAgentStatus; if no media contributes, the agent is
				// reported as logged off.
				IWMediaStatus stateFinalForAgent = IWMediaStatus.LoggedOff;

				// The lists are cleared before the null check, so a null report empties every list
				// and row but leaves StatePerson as it was.
				AvailableMedia.Clear();
				AvailableMediaForConsultationCall.Clear();
				MediaStateForAgent.Clear();
				var listOfPresenceInfo = new Dictionary<string, AgentMediaPresenceInfo>();

                if (monitorAgentStatus == null)
                {
                    return;
                }

				// Media types used for outbound push preview are dropped from presence in the loop
				// below.
				string[] pushPreviewMedias = null;
				if (Torravan.Desktop.Modules.Core.CoreOptions.Default != null) 
                {
                    pushPreviewMedias = Torravan.Desktop.Modules.Core.CoreOptions.Default.OutboundPushPreviewMediaTypes;
                }
				IList<string> mediaList;
                if (monitorAgentStatus.MediaCapacities != null)
                {
					// A separate list, so adding "im" below does not alter the report's capacity
					// keys.
					mediaList = monitorAgentStatus.MediaCapacities.Keys.ToList();
                }
                else
                {
					mediaList = new List<string>();
                }
				IDictionary<string, int> mediaCapacities;
				if (monitorAgentStatus.MediaCapacities != null)
				{
                    // Copied, so the "im" entries added below stay out of the report's own
                    // dictionaries.
                    mediaCapacities = new Dictionary<string, int>(monitorAgentStatus.MediaCapacities);
                }
				else
				{
                    mediaCapacities = new Dictionary<string, int>();
                }
				IDictionary<string, int> mediaMaxCapacities;
				if (monitorAgentStatus.MediaMaxCapacities != null)
				{
                    mediaMaxCapacities = new Dictionary<string, int>(monitorAgentStatus.MediaMaxCapacities);
                }
				else
				{
                    mediaMaxCapacities = new Dictionary<string, int>();
                }

                // Capacity entries with a non-zero chat maximum; null when there are none, in
                // which case no IM row is produced.
                var mediasIM = GetMediasIM(monitorAgentStatus.MediaDnCapacities);
				// Interactions in the chat media are distributed to the workspace both by chat and by im inQueues.
				if (mediasIM != null)
				{
					mediaList.Add(ImMedia);
					// -1 marks "not found yet"; if nothing sets them, "im" gets -1 for both
					// values.
					int maxCapacity = -1;
					int currentCapacity = -1;
					//First get the data from the media which will handle the most interactions.
                    if (monitorAgentStatus.MediaMaxCapacities.ContainsKey(ChatMedia) && monitorAgentStatus.MediaMaxCapacities[ChatMedia] > 0)
					{
						// The combined chat figures are used whenever chat has a positive maximum.
						maxCapacity = monitorAgentStatus.MediaMaxCapacities[ChatMedia];
						currentCapacity = monitorAgentStatus.MediaCapacities[ChatMedia];
					}
					//If chat is set as unlimited we then will get the capacity from media set as unlimited (if any).
					if (maxCapacity == -1)
					{
						// Walks the entries' chat capacities: the first one found is taken, and a
						// later one replaces it only when that later one is full. For example,
						// visiting entry A at 1 of 3 and then entry B at 3 of 3 leaves "im" at 3
						// of 3, which the Ready branch below shows as Busy.
						foreach (var mediaIM in mediasIM.Values)
						{
							if (mediaIM.MediaCapacities != null && mediaIM.MediaCapacities.ContainsKey(ChatMedia))
							{
								var capacityInfo = mediaIM.MediaCapacities[ChatMedia];
								if (capacityInfo != null)
								{
									if (maxCapacity == -1)
									{
										maxCapacity = capacityInfo.MediaMaxCapacity;
										currentCapacity = capacityInfo.MediaCapacity;
									}
									else if (capacityInfo.MediaCapacity >= capacityInfo.MediaMaxCapacity)
									{
										maxCapacity = capacityInfo.MediaMaxCapacity;
										currentCapacity = capacityInfo.MediaCapacity;
									}
								}
							}
						}
					}
					// Keyed by "im", so the capacity lookups in the switch find values for the
					// added media.
					mediaMaxCapacities.Add(ImMedia, maxCapacity);
					mediaCapacities.Add(ImMedia, currentCapacity);
				}

				foreach (var mediaType in mediaList)
				{
					// Empty keys, SMS session and MMS types, and push-preview media never produce
					// presence rows.
					if (string.IsNullOrEmpty(mediaType)) continue;
					if (mediaType == "smssession" || mediaType == "mms") continue;
					if (pushPreviewMedias != null && Enumerable.Contains(pushPreviewMedias, mediaType)) continue;
					// mediaName is the normalized key for rows and display; mediaType keeps the
					// raw form used for capacity lookups and the reachable lists.
					var mediaName = mediaType.Trim().ToLower();
					var mediaNameDisplay = mediaName;
					IWMediaStatus stateForMedia = IWMediaStatus.LoggedOff;
					// Voice state comes from the individual entry statuses, not from one media
					// status; if no entry carries voice capacity the media is skipped. When the
					// report has no per-entry capacities at all, stateForMedia stays LoggedOff.
					if (mediaName == VoiceMedia)
					{
						if (monitorAgentStatus.MediaDnCapacities != null)
						{
							var mediasVoice = GetMediasVoice(monitorAgentStatus.MediaDnCapacities);
							if (mediasVoice == null)
							{
								continue;
							}
							if (mediaController != null)
							{
								var mediaNameDisplayFromAdapter = mediaController.GetMediaDisplayName(mediaName);
								if (!string.IsNullOrEmpty(mediaNameDisplayFromAdapter))
								{
									mediaNameDisplay = mediaNameDisplayFromAdapter;
								}
							}
							stateForMedia = GetVoiceStatus(monitorAgentStatus.MediaStatuses, mediasVoice);
						}
					}
					else if (mediaName == ImMedia)
					{
						if (monitorAgentStatus.MediaDnCapacities != null)
						{
							var mediasLinkToIM = GetMediasIM(monitorAgentStatus.MediaDnCapacities);
							if (mediasLinkToIM == null)
							{
								continue;
							}
							// IM uses a localized label and falls back to "im"; its state comes
							// from the voice statuses of the entries that also carry chat
							// capacity.
							mediaNameDisplay = LanguageDictionary.Current.Translate<string>("TeamCommunicator.PresenceView.IMMedia", "Text");
							if (string.IsNullOrEmpty(mediaNameDisplay))
							{
								mediaNameDisplay = mediaName;
							}
							stateForMedia = GetVoiceStatus(monitorAgentStatus.MediaStatuses, mediasLinkToIM);
						}
					}
					else
					{
						// Any other media needs an entry in MediaStatuses, otherwise it is
						// skipped.
						if (!monitorAgentStatus.MediaStatuses.ContainsKey(mediaType))
						{
							continue;
						}
						if (mediaController != null)
						{
							string mediaNameDisplayFromAdapter = mediaController.GetMediaDisplayName(mediaName);
							if (!string.IsNullOrEmpty(mediaNameDisplayFromAdapter))
							{
								if (mediaName == EmailMedia)
								{
									mediaNameDisplay = mediaNameDisplayFromAdapter;
								}
								else
								{
									// For media other than email the controller's display name
									// also replaces the row key, so such rows no longer match the
									// fixed keys in SortMedia and go to its alphabetical tail.
									mediaName = mediaNameDisplay = mediaNameDisplayFromAdapter;
								}
							}
						}
					    // This overload inspects recent actions, so a talking status can still
					    // come out as Ready or NotReady.
					    stateForMedia = ConvertMediaStatus(monitorAgentStatus.MediaStatuses[mediaType]);
					}

					// Capacity turns the raw state into the shown one: Ready with room left stays
					// Ready, Ready or NotReady at capacity shows Busy, and Busy with room left
					// shows Ready. Every media in one of these three states is offered for
					// consultation calls. For normal calls it is offered when shown Ready, and
					// otherwise only when the options name the matching state: "notready" for a
					// NotReady or zero-maximum media, "busy" when it is full.
					switch (stateForMedia)
					{
						case IWMediaStatus.LoggedOff:
							// Logged-off media get no row and do not affect StatePerson; they are
							// offered in both lists only when the options list "loggedoff".
							if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "loggedoff"))
							{
								AvailableMedia.Add(mediaType);
								AvailableMediaForConsultationCall.Add(mediaType);
							}
							break;
						case IWMediaStatus.Ready:
							// Example: email Ready with maximum 0 is shown Busy, yet it is
							// reachable for normal calls only if "notready" is in the options
							// list.
							if (mediaMaxCapacities[mediaType] == 0)
							{
								//Ready media with MaxCapacity=0 is considered as Busy to keep connection with the team
								if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "notready"))
								{
									AvailableMedia.Add(mediaType);
								}
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Busy, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.Busy);
							}
							else if (mediaCapacities[mediaType] < mediaMaxCapacities[mediaType])
							{
								//normal case
								AvailableMedia.Add(mediaType);
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Ready, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.Ready);
							}
							else
							{
								//should not happen
								if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "busy"))
								{
									AvailableMedia.Add(mediaType);
								}
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Busy, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.Busy);
							}
							AvailableMediaForConsultationCall.Add(mediaType);
							break;
						case IWMediaStatus.NotReady:
							// Example: chat NotReady at 1 of 2 stays NotReady; at 2 of 2 it is
							// shown Busy.
							if (mediaCapacities[mediaType] < mediaMaxCapacities[mediaType])
							{
								//normal case
								if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "notready"))
								{
									AvailableMedia.Add(mediaType);
								}
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.NotReady, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.NotReady);
							}
							else
							{
								//should not happen
								if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "busy"))
								{
									AvailableMedia.Add(mediaType);
								}
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Busy, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.Busy);
							}
							AvailableMediaForConsultationCall.Add(mediaType);
							break;
						case IWMediaStatus.Busy:
							if (mediaCapacities[mediaType] < mediaMaxCapacities[mediaType])
							{
								//should not happen
								AvailableMedia.Add(mediaType);
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Ready, mediaType));
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, IWMediaStatus.Ready);
							}
							else
							{
								//normal case 
								if (tipListReachableMedia != null && tipListReachableMedia.Length > 0 && Enumerable.Contains(tipListReachableMedia, "busy"))
								{
									AvailableMedia.Add(mediaType);
								}
								listOfPresenceInfo.Add(mediaName, new AgentMediaPresenceInfo(mediaNameDisplay, IWMediaStatus.Busy, mediaType));
								// stateForMedia is Busy here, so this is the same fold as in the
								// other Busy branches.
								stateFinalForAgent = EvaluateAgentStatus(stateFinalForAgent, stateForMedia);
							}
							AvailableMediaForConsultationCall.Add(mediaType);
							break;
						default:
							break;
					}
				}

				// Assigned after the loop, so the change notification fires once with the combined
				// state.
				StatePerson = stateFinalForAgent;
				WhatIsDefaultMedia();
				SortMedia(listOfPresenceInfo);
                // The collection was refilled in place, so a property change for
                // MediaStateForAgent is raised explicitly in addition to the collection's own
                // events.
                OnPropertyChanged("MediaStateForAgent");
			}
			catch (Exception exc)
			{
                string message = exc.ToString();
				Console.WriteLine("MORLAND - EXCEPTION - " + message);
			}
		}

        /// <summary>
        /// Combines the agent state so far with one media's state. Mixing Ready with NotReady or
        /// Busy gives ConditionallyReady, which no later media changes. Busy outranks NotReady, a
        /// LoggedOff agent state takes whatever comes next, and a LoggedOff media changes nothing.
        /// Example: voice Ready then email NotReady gives Ready, then ConditionallyReady; voice
        /// NotReady then chat Busy gives Busy.
        /// </summary>
        private IWMediaStatus EvaluateAgentStatus(IWMediaStatus agentStatus, IWMediaStatus mediaStatus)
        {
            IWMediaStatus returnValue = agentStatus;
            switch (mediaStatus)
            {
            	case IWMediaStatus.Ready:
            		if (agentStatus == IWMediaStatus.NotReady || agentStatus == IWMediaStatus.Busy)
						returnValue = IWMediaStatus.ConditionallyReady;
					else
						if (agentStatus == IWMediaStatus.LoggedOff)
							returnValue = IWMediaStatus.Ready;
            		break;
            	case IWMediaStatus.NotReady:
            		if (agentStatus == IWMediaStatus.Ready)
						returnValue = IWMediaStatus.ConditionallyReady;
					else
						if (agentStatus == IWMediaStatus.LoggedOff)
							returnValue = IWMediaStatus.NotReady;
            		break;
            	case IWMediaStatus.Busy:
            		if (agentStatus == IWMediaStatus.Ready)
						returnValue = IWMediaStatus.ConditionallyReady;
					else
						if (agentStatus == IWMediaStatus.LoggedOff || agentStatus == IWMediaStatus.NotReady)
							returnValue = IWMediaStatus.Busy;
            		break;
            }
            return returnValue;
        }
        
		/// <summary>
		/// Fixed order of voice, IM, chat and email, then the remaining rows sorted by key; each
		/// fixed entry is removed before the sort so it appears only once.
		/// </summary>
		private void SortMedia(Dictionary<string, AgentMediaPresenceInfo> listOfPresenceInfo)
		{
			if (listOfPresenceInfo.ContainsKey(VoiceMedia))
			{
				MediaStateForAgent.Add(listOfPresenceInfo[VoiceMedia]);
				listOfPresenceInfo.Remove(VoiceMedia);
			}
			if (listOfPresenceInfo.ContainsKey(ImMedia))
			{
				MediaStateForAgent.Add(listOfPresenceInfo[ImMedia]);
				listOfPresenceInfo.Remove(ImMedia);
			}
			if (listOfPresenceInfo.ContainsKey(ChatMedia))
			{
				MediaStateForAgent.Add(listOfPresenceInfo[ChatMedia]);
				listOfPresenceInfo.Remove(ChatMedia);
			}
            if (listOfPresenceInfo.ContainsKey(EmailMedia))
            {
				MediaStateForAgent.Add(listOfPresenceInfo[EmailMedia]);
				listOfPresenceInfo.Remove(EmailMedia);
			}
			foreach (var item in from x in listOfPresenceInfo orderby x.Key select x)
			{
				MediaStateForAgent.Add(item.Value);
			}
			listOfPresenceInfo.Clear();
			listOfPresenceInfo = null;
		}

		/// <summary>
		/// Converts the media status.
		/// </summary>
		/// <param name="mediaStatus">The media status.</param>
		private IWMediaStatus ConvertMediaStatus(MediaStatus mediaStatus)
		{
			// Plain mapping used per entry in GetVoiceStatus: after-call work counts as Ready,
			// Aux, AtHome and other reasons count as NotReady, talking and engaged count as Busy,
			// and anything else counts as LoggedOff.
			switch (mediaStatus)
			{
				case MediaStatus.Ready:
				case MediaStatus.AfterCallWork:
					return IWMediaStatus.Ready;

				case MediaStatus.NotReady:
				case MediaStatus.Aux:
				case MediaStatus.AtHome:
				case MediaStatus.OtherReason:
					return IWMediaStatus.NotReady;

				case MediaStatus.TalkingInbound:
				case MediaStatus.TalkingOutbound:
				case MediaStatus.Engaged:
					return IWMediaStatus.Busy;

				case MediaStatus.LoggedOut:
				default:
					return IWMediaStatus.LoggedOff;
			}
		}

		/// <summary>
		/// Converts the media status.
		/// </summary>
		/// <param name="monitorMediaStatus">The media status.</param>
		private IWMediaStatus ConvertMediaStatus(IMonitorMediaStatus monitorMediaStatus)
		{
			// While talking or engaged, the last WaitForNextCall or NotReadyForNextCall action,
			// scanning the list from its end, is taken as the media state instead of Busy. If
			// neither action is present, the plain mapping below applies.
			if (monitorMediaStatus.Status == MediaStatus.TalkingInbound ||
				monitorMediaStatus.Status == MediaStatus.TalkingOutbound ||
				monitorMediaStatus.Status == MediaStatus.Engaged)
			{
				var i = monitorMediaStatus.MediaActions.Count - 1;
				if (i >= 0)
				{
					for (var j = i; j >= 0; j--)
					{
						var act = monitorMediaStatus.MediaActions.ElementAt(j);
						if (act.Action == DnActions.WaitForNextCall)
						{
							return IWMediaStatus.Ready;
						}
                       if (act.Action == DnActions.NotReadyForNextCall)
                        {
							return IWMediaStatus.NotReady;
						}
					}
				}
			}

			switch (monitorMediaStatus.Status)
			{
				case MediaStatus.Ready:
				case MediaStatus.AfterCallWork:
					return IWMediaStatus.Ready;

				case MediaStatus.NotReady:
				case MediaStatus.Aux:
				case MediaStatus.AtHome:
				case MediaStatus.OtherReason:
					return IWMediaStatus.NotReady;

				case MediaStatus.TalkingInbound:
				case MediaStatus.TalkingOutbound:
				case MediaStatus.Engaged:
					return IWMediaStatus.Busy;

				case MediaStatus.LoggedOut:
				default:
					return IWMediaStatus.LoggedOff;
			}
		}

		/// <summary>
		/// Public backing field; writing it directly bypasses the notification raised by
		/// StatePerson.
		/// </summary>
		public IWMediaStatus? statePerson;

		/// <summary>
		/// Combined agent state; null until presence has been applied, and again after
		/// UnregisterPresence. Notifies only on an actual change.
		/// </summary>
		public IWMediaStatus? StatePerson
		{
			get
			{
				return statePerson;
			}
			set
			{
				if (statePerson != value)
				{
					statePerson = value;
					OnPropertyChanged("StatePerson");
				}
			}
		}

        /// <summary>
        /// Returns the shown state of the row whose raw media type equals the argument, or null
        /// when there is none; a request for "im" is looked up as "chat".
        /// </summary>
        public IWMediaStatus? GetAgentStateByMedia(string media)
        {
            if (MediaStateForAgent == null) return null;            
            if (media == ImMedia) media = ChatMedia;
            foreach (AgentMediaPresenceInfo media_presence in MediaStateForAgent)
            {
                if (media == media_presence.MediaType)
                {
                    return media_presence.MediaState;
                }
            }
            return null;
        }
		
		private ObservableCollection<AgentMediaPresenceInfo> mediaStateForAgent = new ObservableCollection<AgentMediaPresenceInfo>();

		public ObservableCollection<AgentMediaPresenceInfo> MediaStateForAgent
		{
			get
			{
				return mediaStateForAgent;
			}
			set
			{
				mediaStateForAgent = value;
				OnPropertyChanged("MediaStateForAgent");
			}
		}

		/// <summary>
		/// Raw media types reachable for a normal contact; SetAgentPresence rebuilds it in place
		/// and HasMediaAvailable reads it.
		/// </summary>
		private List<string> availableMedia = new List<string>();

		public List<string> AvailableMedia
		{
			get { return availableMedia; }
			set
			{
				availableMedia = value;
				OnPropertyChanged("AvailableMedia");
			}
		}

		/// <summary>
		/// Raw media types reachable while ModeActivationConsultation is on; it includes every
		/// Ready, NotReady and Busy media regardless of the reachable-status options.
		/// </summary>
		private List<string> availableMediaForConsultationCall = new List<string>();

		public List<string> AvailableMediaForConsultationCall
		{
			get { return availableMediaForConsultationCall; }
			set
			{
				availableMediaForConsultationCall = value;
				OnPropertyChanged("AvailableMediaForConsultationCall");
			}
		}

		/// <summary>
		/// Workbin is always available. For None and Workitem the MediaInfo's own media string is
		/// checked, and every other kind is converted from the enum. ModeActivationConsultation
		/// chooses the list, and a null list counts as unavailable.
		/// </summary>
		public bool HasMediaAvailable(MediaInfo mediaInfo)
		{
			eMedia typeMedia = mediaInfo.MediaType;
			string media = mediaInfo.Media;
			if (media == "workbin") return true;
			switch (typeMedia)
			{
				case eMedia.None:
				case eMedia.Workitem:
					break;
				default:
					media = UtilObjectTC.EnumMediaToStringMedia(typeMedia);
					break;
			}

			if (ModeActivationConsultation)
			{
				if (AvailableMediaForConsultationCall != null && AvailableMediaForConsultationCall.Contains(media))
				{
					return true;
				}
			}
			else
			{
				if (AvailableMedia != null && AvailableMedia.Contains(media))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Collects, by code, the capacity entries whose capacity for the given media has a
		/// non-zero maximum. Returns null rather than an empty dictionary when nothing matches or
		/// an argument is null, and SetAgentPresence relies on that null to skip the media.
		/// </summary>
		public IDictionary<string, IMonitorMediaCapacity> GetMediasDnCapacities(IDictionary<string, IMonitorMediaCapacity> mediaCapacities, string media)
		{
			if (mediaCapacities == null)
			{
				return null;
			}
			if (media == null)
			{
				return null;
			}
			IDictionary<string, IMonitorMediaCapacity> listMedias = null;

			foreach (string code in mediaCapacities.Keys)
			{
				IMonitorMediaCapacity monitorMediaCapacity = mediaCapacities[code];
				if (monitorMediaCapacity.MediaCapacities != null && monitorMediaCapacity.MediaCapacities.ContainsKey(media))
				{
					IMediaCapacityInfo mediaCapacityInfo = monitorMediaCapacity.MediaCapacities[media];
					if (mediaCapacityInfo != null && mediaCapacityInfo.MediaMaxCapacity != 0)
					{
						if (listMedias == null)
						{
							listMedias = new Dictionary<string, IMonitorMediaCapacity>();
						}
						listMedias[code] = monitorMediaCapacity;
					}
				}
			}
			return listMedias;
		}

		public IDictionary<string, IMonitorMediaCapacity> GetMediasVoice(IDictionary<string, IMonitorMediaCapacity> mediaCapacities)
		{
			return GetMediasDnCapacities(mediaCapacities, VoiceMedia);
		}

		public IDictionary<string, IMonitorMediaCapacity> GetMediasIM(IDictionary<string, IMonitorMediaCapacity> mediaCapacities)
		{
			return GetMediasDnCapacities(mediaCapacities, ChatMedia);
		}

		/// <summary>
		/// Picks one state from the voice statuses of the given entries. A Busy entry wins at once.
		/// Between entries of the same DNType, Ready beats NotReady and LoggedOff changes nothing.
		/// An entry of another type replaces the result only when no type was chosen yet or a
		/// DeviceType.ACDQueue entry follows a DeviceType.DN one. Example: a DeviceType.DN entry
		/// NotReady, then an ACDQueue entry Ready, gives Ready.
		/// </summary>
		public IWMediaStatus GetVoiceStatus(IDictionary<string, IMonitorMediaStatus> mediaStatuses, IDictionary<string, IMonitorMediaCapacity> mediaCapacities)
		{
			IWMediaStatus status = IWMediaStatus.LoggedOff;

			DeviceType dnType = DeviceType.Unknown;
			foreach (string code in mediaCapacities.Keys)
			{
				if (mediaStatuses.ContainsKey(code))
				{
					IMonitorMediaStatus monitorMediaStatus = mediaStatuses[code];
					if (monitorMediaStatus != null)
					{
						if (monitorMediaStatus.MediaType == VoiceMedia)
						{
							IWMediaStatus tmpWMediaStatus = ConvertMediaStatus(monitorMediaStatus.Status);
							// A LoggedOut action recorded on the entry overrides its status.
							if (ContainsMediaAction(monitorMediaStatus, DnActions.LoggedOut))
							{
								tmpWMediaStatus = IWMediaStatus.LoggedOff;
							}
							//busy has the priority
							if (tmpWMediaStatus == IWMediaStatus.Busy)
							{
								status = tmpWMediaStatus;
								dnType = monitorMediaStatus.DNType;
								break;
							}

							if (dnType == monitorMediaStatus.DNType)
							{
								switch (tmpWMediaStatus)
								{
									case IWMediaStatus.LoggedOff:
										//do nothing 
										break;
									case IWMediaStatus.Ready:
										status = tmpWMediaStatus;
										dnType = monitorMediaStatus.DNType;
										break;
									case IWMediaStatus.NotReady:
										if (status == IWMediaStatus.Ready)
										{
											break;
										}
										status = tmpWMediaStatus;
										dnType = monitorMediaStatus.DNType;
										break;
								}
							}
							else
							{
								if (dnType == DeviceType.Unknown || (dnType == DeviceType.DN && monitorMediaStatus.DNType == DeviceType.ACDQueue))
								{
									status = tmpWMediaStatus;
									dnType = monitorMediaStatus.DNType;
								}
							}
						}
					}
				}
			}
			return status;
		}
		#endregion

		#region DataBinding Override + WCF

		private string contactType;

		[ReadOnly(true)]
		public string ContactType
		{
			set
			{
				contactType = value;
				OnPropertyChanged("ContactType");
			}
			get
			{
				return contactType;
			}
		}

		private string photo;

		/// <summary>
		/// Set on the first read of Photo whether or not a search ran, so the photo lookup is
		/// attempted at most once per agent, even if the option is turned on later.
		/// </summary>
		private bool alreadySearch = false;

		[ReadOnly(true)]
		public string Photo
		{
			set
			{
				photo = value;
				OnPropertyChanged("Photo");
			}
			get
			{
				// Searches by first and last name only when the options show photos and no photo
				// has been set.
				if (TeamCommunicatorOptions.Default != null && TeamCommunicatorOptions.Default.TeamCommunicatorPhotoContactIsVisible)
				{
					if (!alreadySearch)
					{ 
						if (string.IsNullOrEmpty(photo))
                        {
							photo = ToolsPhoto.FindPhoto(FirstName, LastName);
						}
					}
				}
				alreadySearch = true;
				return photo;
			}
		}

		private string firstName;

		[ReadOnly(true)]
		public string FirstName
		{
			set
			{
				firstName = value;
				OnPropertyChanged("FirstName");
			}
			get
			{
				return firstName;
			}
		}

		private string lastName;

		[ReadOnly(true)]
		public string LastName
		{
			set
			{
				lastName = value;
				OnPropertyChanged("LastName");
			}
			get
			{
				return lastName;
			}
		}

		private string userName;

		[ReadOnly(true)]
		public string UserName
		{
			set
			{
				userName = value;
				OnPropertyChanged("UserName");
			}
			get
			{
				return userName;
			}
		}

		private string phoneNumber;

		[ReadOnly(true)]
		public string PhoneNumber
		{
			set
			{
				phoneNumber = value;
				OnPropertyChanged("PhoneNumber");
			}
			get
			{
				return phoneNumber;
			}
		}

		private string emailAddress;

		[ReadOnly(true)]
		public string EmailAddress
		{
			set
			{
				emailAddress = value;
				OnPropertyChanged("EmailAddress");
			}
			get
			{
				return emailAddress;
			}
		}

		private string employeeId;

		[ReadOnly(true)]
		public string EmployeeId
		{
			set
			{
				employeeId = value;
				OnPropertyChanged("EmployeeId");
			}
			get
			{
				// Only an empty string triggers the configuration lookup; a null id, whether from
				// the constructor or from a lookup that found no person, is kept as is.
				if (employeeId == "")
				{
					employeeId = GetEmployeeId();
				}
				return employeeId;
			}
		}

        private string externalId;

        [ReadOnly(true)]
        public string ExternalId
        {
            set
            {
                externalId = value;
                OnPropertyChanged("ExternalId");
            }
            get
            {
                return externalId;
            }
        }

        /// <summary>
        /// The presence calls above pass the backing fields tenantName and tenantPwd, not these
        /// properties.
        /// </summary>
        private string tenantName;

        [ReadOnly(true)]
        public string TenantName
        {
            set
            {
                tenantName = value;
                OnPropertyChanged("TenantName");
            }
            get
            {
                return tenantName;
            }
        }

        private string tenantPwd;

        [ReadOnly(true)]
        public string TenantPwd
        {
            set
            {
                tenantPwd = value;
                OnPropertyChanged("TenantPwd");
            }
            get
            {
                return tenantPwd;
            }
        }

        /// <summary>
        /// Chooses which reachable list HasMediaAvailable consults.
        /// </summary>
        private bool modeActivationConsultation = false;

        public bool ModeActivationConsultation
        {
            set
            {
            	modeActivationConsultation = value;
                OnPropertyChanged("ModeActivationConsultation");
            }
            get
            {
                return modeActivationConsultation;
            }
        }
        
   		/// <summary>
   		/// Set only in the constructor, from PresenceOptions.
   		/// </summary>
   		private bool evaluatePresence;

   		[ReadOnly(true)]
		public bool EvaluatePresence
		{
			private set
			{
				evaluatePresence = value;
				OnPropertyChanged("EvaluatePresence");
			}
			get
			{
				return evaluatePresence;
			}
		}

		#region Attributes Emails

		/// <summary>
		/// Rebuilt on each read from the base media list, keeping only email entries.
		/// </summary>
		[ReadOnly(true)]
		public ObservableCollection<MediaInfo> MediasEmail
		{
			get
			{
				return GetOnlyListMedia(eMedia.Email);
			}
		}

			#endregion
			#endregion

		/// <summary>
		/// Copies presence state from the given agent into this one, sharing its list and
		/// collection instances rather than copying their contents, then calls the base class.
		/// </summary>
		public override void Clone(ObjectTC destination)
		{
			Agent agent = destination as Agent;
			if (agent != null)
			{
				StatePerson = agent.StatePerson;
				AvailableMedia = agent.AvailableMedia;
				AvailableMediaForConsultationCall = agent.AvailableMediaForConsultationCall;
                ModeActivationConsultation = agent.ModeActivationConsultation;
				MediaStateForAgent = agent.MediaStateForAgent;
			}
			base.Clone(destination);
		}

		/// <summary>
		/// Does nothing for agents.
		/// </summary>
		public override void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
		{
		}
    }
}
