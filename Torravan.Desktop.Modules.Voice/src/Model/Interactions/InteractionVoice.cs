/*
 * Models one voice call for the agent desktop. It turns enterprise interaction events into party
 * lists, call status, visual state and the bindable IsItPossibleTo flags that enable the call
 * buttons. Update is the entry point for each event: it moves onto the WPF dispatcher, rebuilds
 * Parties and InteractionParties and queues configuration lookups for parties on a private serial
 * AsyncDelegatePublisher. It then asks the other voice interactions to recompute and computes this
 * call's actions, auto-answer, sounds and deferred auto-close actions. Initialize reads
 * consultation links and the switch type from EntrepriseInteractionCurrent and Media, so both must
 * be set first. Release undoes the subscriptions made by the constructor, Initialize and Update.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Voice.Model.RoutingBase;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Configuration;
using System.Threading.Tasks;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using IEnterpriseInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;
using AgentStatus = Torravan.Desktop.Modules.Core.Model.Agents.Status;
using ConfigOptions = Torravan.Desktop.Infrastructure.Configuration.Options;
using PsdkKeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
using Action = System.Action;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Each call action has its own flag field and property. The setters raise PropertyChanged only
	/// when the value really changes, so recomputing every flag on every event notifies the view
	/// only about the flags that moved. Most flags are written by UpdateActionPossibles. The
	/// disaster-recovery handler and a consultation child also write some of them, the child
	/// through the parent's ActiveConsultation properties.
	/// </summary>
	internal class InteractionVoice : Interaction, IInteractionVoice
	{
		protected const int SIPTS_PRIVATE_REQUEST_BAD_VOICE_QUALITY = 3020;
		protected const int SIPTS_PRIVATE_INFO_BAD_VOICE_QUALITY = 4019;

		/// <summary>
		/// Resolved once in the constructor by the name "voiceService". Every attached-data read,
		/// write and removal in this class goes through it, and Release uses it to delete
		/// unfinished enterprise interactions. Each of those methods checks it for null and then
		/// does nothing.
		/// </summary>
		protected IVoiceService voiceService;

		/// <summary>
		/// Set in Initialize on the aspect switch when the "VirtualRelatedId" parent is found. From
		/// then on the call counts as a consult call when mirroring complete rights to the parent,
		/// when deciding whether to evaluate the contact party, and when auto-closing on deletion.
		/// </summary>
		private bool isVirtualConsultCall;
		/// <summary>
		/// Once true, the EntrepriseInteractionCurrent setter stops searching the place's media for
		/// a channel. It is set there when a Media is associated, and also at the end of the live
		/// branch of UpdateActionPossibles.
		/// </summary>
		private bool firstInitialization;

		private bool isAutoAnswer;

		/// <summary>
		/// Backing fields for the IsItPossibleTo properties below. They are written through the
		/// properties so that change notifications fire. The two CompleteTransfer and
		/// CompleteConference fields are also read directly when their values are pushed to a
		/// parent interaction.
		/// </summary>
		private bool isItPossibleToMakeCall;
		private bool isItPossibleToAnswerCall;
		private bool isItPossibleToReleaseCall;
		private bool isItPossibleToHoldCall;
		private bool isItPossibleToRetrieveCall;
		private bool isItPossibleToRedirectCall;
		private bool isItPossibleToRejectCall;
		private bool isItPossibleToSendDTMF;
		private bool isItPossibleToMarkDone;
		/// <summary>
		/// True when the call is in an end state (Idle, Completed, Failure, Release) or has no live
		/// enterprise interaction. It is separate from the VoiceCanMarkDone option. It blocks
		/// consultation and callback creation, and child interactions read it on their parent when
		/// they decide on instant messaging.
		/// </summary>
		private bool voiceStatusPossibleToMarkDone;
		private bool isItPossibleToInitTransfer;
		private bool isItPossibleToCompleteTransfer;
		private bool isItPossibleToSingleStepTransfer;
		private bool isItPossibleToMuteTransfer;
		private bool isItPossibleToOneStepTransfer;
		private bool isItPossibleToInitConference;
		private bool isItPossibleToCompleteConference;
		private bool isItPossibleToSingleStepConference;
		/// <summary>
		/// Written on this interaction by a consultation child from its own UpdateActionPossibles,
		/// so the parent can offer completing the transfer or conference that the child has
		/// started.
		/// </summary>
		private bool isItPossibleToCompleteTransferActiveConsultation;
		private bool isItPossibleToCompleteConferenceActiveConsultation;
		private bool isItPossibleToConsultCall;
		private bool isItPossibleToAlternate;
		private bool isItPossibleToReconnect;
		private bool isItPossibleToResume;
		private bool isItPossibleToMuteOn;
		private bool isItPossibleToMuteOff;
		private bool isItPossibleToInitiateIM;
		private bool isItPossibleToRecordCall;

		/// <summary>
		/// Set in Initialize for outbound consult calls that carry a related id. It is set even
		/// when the parent interaction is not found.
		/// </summary>
		private bool isConsultCall;
		private bool isItPossibleToStopRecordCall;
		/// <summary>
		/// Set when a "gcti::record" party is on the call. Update clears it at the start of each
		/// event only when the recording type is NETANN, so with other recording types it stays
		/// true once a record party has been seen.
		/// </summary>
		private bool isCallRecorded;
		private bool isCallRecordingSessionActive;

		private bool isScreenRecording;

		/// <summary>
		/// Update rebuilds isCallMonitored, isSilentMonitoringNew and isCallMonitoredByMe from the
		/// parties on every event. isMonitoringStopped is only ever set here: once a barge-in or
		/// coaching call drops below three parties, it keeps IsMonitored and IsMonitoredByMe false
		/// on later recomputations.
		/// </summary>
		private bool isCallMonitored;
		private bool isSilentMonitoringNew;
		private bool isCallMonitoredByMe;
		private bool isMonitoringStopped;

		/// <summary>
		/// Offered while this agent supervises in barge-in or coaching, and refused while silently
		/// monitoring. UpdateActionPossibles clears it together with the coaching and barge-in
		/// switches when the monitored leg is gone.
		/// </summary>
		private bool isItPossibleToSwitchToMute;

		/// <summary>
		/// Set when this supervisor is seen in coaching, either by visibility or, on Cisco, by the
		/// call being held. Nothing in this class clears it.
		/// </summary>
		private bool hasBeenCoached;

		/// <summary>
		/// Copied from the voice media in Initialize. The switch flags below are derived from it.
		/// </summary>
		private CfgSwitchType switchType;
		/// <summary>
		/// The Media cast to IMediaVoice in Initialize. It is null for other media, in which case
		/// every switch flag stays false and the disaster-recovery hooks are not attached.
		/// </summary>
		private IMediaVoice mediaVoice;

		/// <summary>
		/// Derived once in Initialize, from the switch type or from the switch policy label. They
		/// select switch-specific rules for resume, DTMF, conferences, recording, monitoring and
		/// listen disconnect.
		/// </summary>
		private bool isLucentG3;
		private bool isA4400;
		private bool isSIP;
		private bool isCiscoCallManager;
		private bool isNortelMeridianCallCenterMLSPolicy;
		private bool isAspect;

		/// <summary>
		/// Per-interaction options built from the contextual config manager. Release removes the
		/// contextual instance and sets this to null, so option reads after Release would fail.
		/// </summary>
		protected VoiceOptions voiceOptions;

		/// <summary>
		/// Name of the owner's first device, captured by the EntrepriseInteractionCurrent setter.
		/// It picks the right voice channel when an endpoint holds several DNs.
		/// </summary>
		private string thisDN { get; set; }

		/// <summary>
		/// Serial queue for configuration lookups that must stay off the UI thread: the agent
		/// lookup for new parties, the retry for potential agents and the main party lookup.
		/// Release stops it, which drops lookups that have not started yet.
		/// </summary>
		private AsyncDelegatePublisher asyncDelegatePublisher;

		/// <summary>
		/// The ringing or preview sound started by Update, or null. It is cleared when the call
		/// leaves Ringing and PreviewOutbound, or when the active channel closes.
		/// </summary>
		private ISong songRinging;

		/// <summary>
		/// Name, location and physical translation of the main party that was last sent for lookup.
		/// Update compares them with each event's main party so that it repeats the lookup only
		/// when one of them changes. The empty name also means that no main party was set yet.
		/// </summary>
		private string oldMainParty = "";
		private string oldMainPartyLocation = "";
		private string oldMainPartyPhysical = "";

		/// <summary>
		/// Null until the first UpdateActionPossibles call, which stores
		/// IsItPossibleToSubmitNewCallback as it is at that point. Later recomputations restore
		/// this stored value instead of the current one.
		/// </summary>
		private bool? submitNewCallbackPossibleInitialValue = null;

		/// <summary>
		/// Wires the formatted view objects, reads the hold alarm options and starts the duration
		/// timer. The IsItPossibleTo flags keep their default values until the first event reaches
		/// Update or UpdateActionPossibles runs.
		/// </summary>
		public InteractionVoice(IUnityContainer container, ILogger log, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, IAgent agent, IFormattedInteractionVoice formattedInteractionVoice, Torravan.Desktop.Infrastructure.Configuration.IConfigManager configManager, IConfigAttachedDataManager configAttachedDataManager)
			: base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
		{
			this.log = log.CreateChildLogger("InteractionVoice");
			this.log.Debug("InteractionVoice()");
			asyncDelegatePublisher = new AsyncDelegatePublisher();

			// By default Release deletes the enterprise interactions that are not done from the
			// voice service. Setting this to false before Release keeps them.
			IsItPossibleToCleanUpESDKContext = true;

			voiceService = entrepriseService.Resolve<IVoiceService>("voiceService");

			// The formatter gets the contextual config manager before it becomes FormattedObject,
			// so its display formats follow this interaction's options. Its id is the interaction
			// id.
			formattedInteractionVoice.ConfigManager = ContextualConfigManager;
			FormattedObject = formattedInteractionVoice;
			FormattedObject.Id = InteractionId;

			// A placeholder main party formatter is set up front. Update releases it and replaces
			// it once the real main party is resolved or found to be missing.
			var mainParty = container.Resolve<IFormattedParty>();
			mainParty.RelatedInteraction = this;

			FormattedInteractionVoice.MainPartyFormattedObject = mainParty;

			// Options are built per interaction. The hold-duration and post-call-duration switches
			// are read from them once, here.
			voiceOptions = VoiceOptions.CreateNewInstance(ContextualConfigManager);
			showHoldDuration = voiceOptions.ShowHoldDuration;
			if (showHoldDuration)
			{
				// The option holds two numbers of seconds: when the hold alarm starts and when the
				// hold timer ends. Fewer than two entries means no hold indicator timer.
				string[] holdIndicatorTimer = voiceOptions.HoldIndicatorTimer;
				if (holdIndicatorTimer != null && holdIndicatorTimer.Length >= 2)
				{
					try
					{
						// int.Parse throws on text that is not a number. The catch below only logs
						// it, and the hold indicator timer stays off.
						int start = int.Parse(holdIndicatorTimer[0]);
						int end = int.Parse(holdIndicatorTimer[1]);
						// Both values must be non-zero with end above start. Otherwise no hold
						// indicator timer is shown. A parse error is only logged.
						if (start != 0 && end != 0 && end > start)
						{
							TimeSpan timeStart    = new TimeSpan(0, 0, start);
							TimeSpan timeEnd      = new TimeSpan(0, 0, end);

							// The hold alarm threshold is start as a percent of end. For example,
							// start 30 and end 60 give 50.
							Alarm.Threshold       = (int)(timeStart.TotalSeconds/timeEnd.TotalSeconds*100);
							// MaxTime is the end value. For example, an end of 60 gives a
							// one-minute alarm range.
							Alarm.MaxTime         = timeEnd;
							showHoldIndicatorTimer = true;
						}
					}
					catch (Exception e)
					{
						log.Error("ConfigureAlarm, Exception", e);
					}
				}
			}
			// The post-call duration switch is read before the duration timer starts, so the timer
			// sees both switches.
			showPostCallDuration = voiceOptions.ShowPostCallDuration;
			StartDurationTimer();

			// Parties holds the Party objects for the non-owner parties of the call.
			// InteractionParties is the list the view shows. Update adds a new party to Parties at
			// once, and to InteractionParties only after the context commands have run.
			Parties = new ObservableCollection<Party>();
			InteractionParties = new ObservableCollection<IInteractionParty>();

			// Every add to or removal from the manager's interactions recomputes
			// IsItPossibleToConsult. Release detaches the handler.
			if (interactionManager != null && interactionManager.Interactions != null)
			{
				interactionManager.Interactions.CollectionChanged += Interactions_CollectionChanged;
			}
		}

		/// <summary>
		/// Recomputes only IsItPossibleToConsult. It uses the same rule as the disposition part of
		/// UpdateActionPossibles, except that it checks the direct ParentInteraction rather than
		/// the highest live ancestor.
		/// </summary>
		void Interactions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Check if it is possible to create a Callback, a Consult or a Recording
			bool possible;
			// Monitoring or coaching sessions never allow consult, callback or recording.
			if (this.MonitoringMode == SupervisorMode.SilentMonitoring || this.MonitoringMode == SupervisorMode.Coaching)
			{
				possible = false;
			}
			else
			{
				// A call that can already be marked done has ended, so it cannot start a
				// consultation.
				possible = !VoiceStatusPossibleToMarkDone;
			}

			// Check if this interaction is already a consultation
			if (possible && IsMarkedConsultation && ParentInteraction != null && !ParentInteraction.IsIdle)
			{
				possible = false;
			}

			IsItPossibleToConsult = possible;
		}

		/// <summary>
		/// Update's bundle auto-close compares this value to find the other voice interactions in
		/// the same bundle.
		/// </summary>
		public override string Type { get { return "InteractionVoice"; } }

		/// <summary>
		/// Runs its work once. It links an outbound consultation or an aspect virtual consultation
		/// to its parent, reads the attached data, derives the switch flags, and hooks the
		/// disaster-recovery and property-changed handlers.
		/// </summary>
		public override void Initialize()
		{
			if (IsInitialized)
			{
				return;
			}

			#region Consultation

			// An outbound consult with a related id becomes a child of the interaction holding
			// that id. It inherits that interaction's ancestors plus the parent itself.
			if ((EntrepriseInteractionCurrent != null) && (EntrepriseInteractionCurrent.RelatedId != null) &&
			    (EntrepriseInteractionCurrent.RelatedId.Length > 0) && EntrepriseInteractionCurrent.IsConsultCall() && (EntrepriseInteractionCurrent.IdType.Direction == MediaDirectionType.Outbound))
			{
				IsChildInteraction = true;
				// Only the first related enterprise id is used to find the parent.
				var ParentInteractionById = interactionManager.GetInteractionByEntrepriseId(EntrepriseInteractionCurrent.RelatedId[0]);
				if (ParentInteractionById != null)
				{
					ParentInteractionId = ParentInteractionById.InteractionId;
					if (!string.IsNullOrEmpty(ParentInteractionId))
					{
						var interactionById = interactionManager.GetInteractionById(ParentInteractionId);
						if (interactionById != null)
						{
							// ancestorIds ends up as the parent's ancestors followed by the parent
							// itself, ordered from the root down. For example, a parent P whose
							// ancestors are [A] gives [A, P].
							ancestorIds.AddRange(interactionById.AncestorIds);
						}
						ancestorIds.Add(ParentInteractionId);
					}
				}
				else
				{
					log.ErrorFormat("{0} did not find the relatedInteraction {1}", InteractionId, EntrepriseInteractionCurrent.RelatedId[0]);
				}
				// The call is marked as a consult call even when its parent was not found. Only
				// the parent links stay empty.
				IsConsultCall = true;
			}

			// Attached data is refreshed before the switch and aspect checks, because the aspect
			// branch reads "VirtualRelatedId" from it.
			OnRefreshAttachedData();

			mediaVoice = Media as IMediaVoice;
			if (mediaVoice != null)
			{
				switchType = mediaVoice.SwitchType;
				// LucentG3 and NortelMeridian are recognised by the switch policy label, and the
				// other switches by the switch type.
				isLucentG3 = mediaVoice.SwitchPolicyLabel == "LucentDefinityG3";

				// Both soft-switch types count as SIP. SIP decides the resume rule, recording,
				// listen disconnect and monitoring mode switches.
				isSIP = switchType == CfgSwitchType.CFGSwitchGenSoftSwitch ||
				   switchType == CfgSwitchType.CFGSwitchSoftswitch;

				isA4400 = switchType == CfgSwitchType.CFGSwitchA4400;
				isCiscoCallManager = switchType == CfgSwitchType.CFGSwitchCiscoCallManager;
				isNortelMeridianCallCenterMLSPolicy = mediaVoice.SwitchPolicyLabel == "NortelMeridianCallCenter::MLS";
				isAspect = switchType == CfgSwitchType.CFGSwitchAspect;

				if (mediaVoice.IsSIPMedia)
				{
					// Only SIP media raise the disaster-recovery switch event. Release detaches
					// the handler under the same condition.
					mediaVoice.DisasterRecoverySwitchedActivePairChanged += mediaVoice_DisasterRecoverySwitchedActivePairChanged;
				}
			}

			// On the aspect switch, consult links come from the "VirtualRelatedId" attached data
			// and are marked virtual.
			if (isAspect)
			{
				var parentRelatedEntrepriseId = GetAttachedData("VirtualRelatedId") as string;
				if (!string.IsNullOrEmpty(parentRelatedEntrepriseId))
				{
					IsChildInteraction = true;
					var parentInteraction = interactionManager.GetInteractionByEntrepriseId(parentRelatedEntrepriseId);
					if (parentInteraction != null)
					{
						isVirtualConsultCall = true;
						ParentInteractionId = parentInteraction.InteractionId;
						if (!string.IsNullOrEmpty(ParentInteractionId))
						{
							var interactionById = interactionManager.GetInteractionById(ParentInteractionId);
							if (interactionById != null)
							{
								ancestorIds.AddRange(interactionById.AncestorIds);
							}
							ancestorIds.Add(ParentInteractionId);
						}
					}
					else
					{
						log.ErrorFormat("{0} did not find the VirtualRelatedInteraction {1}", InteractionId, parentRelatedEntrepriseId);
					}
				}
			}
			#endregion

			// The property-changed handler is attached only once, because Initialize returns early
			// after this point.
			IsInitialized = true;

			// The handler is attached after IsInitialized is set. A second Initialize returns
			// before it gets here, so the handler is attached only once.
			PropertyChanged += InteractionVoice_PropertyChanged;
		}

		/// <summary>
		/// Reacts only to OutboundChainRecord, so that outbound ASM parties get the dialed number
		/// as soon as the chain record arrives.
		/// </summary>
		private void InteractionVoice_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "OutboundChainRecord")
			{
				UpdateOutboundASMParties();
			}
		}

		/// <summary>
		/// Called when OutboundChainRecord changes, from Update, and again at the end of the queued
		/// party lookup. Repeated runs set the same display names and the same customer party
		/// values.
		/// </summary>
		private void UpdateOutboundASMParties()
		{
			// This applies to outbound ASM records only. The phone number comes from attached data
			// first, then from the first chain record.
			if (IsOutboundASM && HasOutboundChainRecord)
			{
				var phoneNumber = "";

				if (UserData != null && UserData.ContainsKey("IW_Outbound_PhoneNumber"))
				{
					phoneNumber = UserData["IW_Outbound_PhoneNumber"] as string;
				}
				else if (OutboundChainRecord != null && OutboundChainRecord.Records != null && OutboundChainRecord.Records.Count > 0)
				{
					// Only the first chain record is read. The enumerator is moved once to reach
					// it.
					var enumerator = OutboundChainRecord.Records.GetEnumerator();
					enumerator.MoveNext();

					phoneNumber = enumerator.Current.PhoneNumber;
				}

				InteractionParty callProcessingPortParty = null;
				// The first party of Unknown type is taken as the call-processing port.
				foreach (InteractionParty interactionParty in InteractionParties)
				{
					if (interactionParty != null && interactionParty.InteractionPartyType == InteractionPartyType.Unknown)
					{
						callProcessingPortParty = interactionParty;
						break;
					}
				}

				if (callProcessingPortParty != null)
				{
					if (string.IsNullOrEmpty(callProcessingPortParty.Name))
					{
						log.Debug("CallProcessingPort party found. Update it");
					}
					else
					{
						log.DebugFormat("CallProcessingPort party found ({0}). Update it", callProcessingPortParty.Name);
					}

					// Without a phone number the display names stay as they are, but the
					// contact-id step below still runs.
					if (!string.IsNullOrEmpty(phoneNumber))
					{
						var callProcessingPortFormattedObject = callProcessingPortParty.FormattedObject as IFormattedParty;
						if (callProcessingPortFormattedObject != null)
						{
							callProcessingPortFormattedObject.DisplayName = phoneNumber;
						}

						// The main party display gets the number too, so the call header shows the
						// dialed number rather than the port.
						var mainFormattedObject = FormattedInteractionVoice.MainPartyFormattedObject as IFormattedParty;
						if (mainFormattedObject != null)
						{
							mainFormattedObject.DisplayName = phoneNumber;
							DisplayMainParty(FormattedInteractionVoice.MainPartyFormattedObject.FormattedString, "CallProcessingPort update");
						}
					}

					string contactId = "";
					if (UserData != null && UserData.ContainsKey("Contact.Id"))
					{
						contactId = UserData["Contact.Id"] as string;
					}
					// With a contact id, the port party is turned into the customer party.
					if (!string.IsNullOrEmpty(contactId))
					{
						callProcessingPortParty.InteractionPartyType = InteractionPartyType.Other;
						callProcessingPortParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
						callProcessingPortParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

						// SetCustomerInformation runs before ContactId is stored on the party's
						// UserData.
						SetCustomerInformation(callProcessingPortParty);
						callProcessingPortParty.UserData["ContactId"] = contactId;
					}
				}
			}
		}

		/// <summary>
		/// Undoes the subscriptions made by the constructor, Initialize and Update. It deletes the
		/// unfinished enterprise interactions, releases the main party formatter, removes the
		/// options and stops the lookup queue.
		/// </summary>
		public override void Release()
		{
			if (interactionManager != null && interactionManager.Interactions != null)
			{
				interactionManager.Interactions.CollectionChanged -= Interactions_CollectionChanged;
			}

			// The disaster-recovery lock set by a stacked call is released. A pair left pending
			// gets its last state back.
			if (mediaVoice != null && mediaVoice.IsSIPMedia)
			{
				if (mediaVoice.disasterRecovery != null && mediaVoice.disasterRecovery.IsEnabled)
				{
					var drPair = mediaVoice.getDRPair() as MediaVoice;
					if (drPair != null)
					{
						log.Debug("[DisasterRecovery] InteractionVoice Release Lock for AgentStatus restoration due to stacked call");
						// Clearing HasStackedCall lifts the lock set by
						// mediaVoice_DisasterRecoverySwitchedActivePairChanged. A pair still in
						// DRPending then gets its last agent status back.
						drPair.disasterRecovery.HasStackedCall = false;
						if (drPair.MediaState.State == AgentStatus.DRPending)
						{
							drPair.RestoreDRLastState();
						}
					}
				}
				mediaVoice.DisasterRecoverySwitchedActivePairChanged -= mediaVoice_DisasterRecoverySwitchedActivePairChanged;
			}

			// The channel's Closed handler is detached only if Update attached it, and only while
			// the current enterprise interaction still has an active channel.
			if (subscribeActiveChannel)
			{
				if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.ActiveChannel != null)
				{
					EntrepriseInteractionCurrent.ActiveChannel.Closed -= ActiveChannel_Closed;
					subscribeActiveChannel = false;
				}
			}

			PropertyChanged -= InteractionVoice_PropertyChanged;

			// Enterprise interactions that are not done are deleted from the voice service when
			// this interaction is released.
			if (IsItPossibleToCleanUpESDKContext)
			{
				// Enterprise interactions that are already done are left alone. Each of the others
				// is deleted through the voice service.
				foreach (IEnterpriseInteraction entrepriseInteraction in EntrepriseInteractions)
				{
					if (!entrepriseInteraction.IsDone())
					{
						voiceService.DeleteInteraction(entrepriseInteraction);
					}
				}
			}

			if (FormattedInteractionVoice.MainPartyFormattedObject != null)
			{
				FormattedInteractionVoice.MainPartyFormattedObject.Release();
			}

			// Options are removed after base.Release.
			base.Release();
			// The contextual options are removed only after base.Release has run.
			VoiceOptions.RemoveContextualInstance(this);

			if (voiceOptions != null)
			{
				voiceOptions = null;
			}

			// Dropping the reference does not stop an auto-answer thread that is still sleeping.
			// That thread checks the call state itself before it answers.
			if (threadAutoAnswerConsultCall != null)
			{
				threadAutoAnswerConsultCall = null;
			}

			// Lookups still waiting in the queue are dropped. A lookup that is already running
			// goes on to its end.
			asyncDelegatePublisher.Stop();
		}

		/// <summary>
		/// Returns false and does nothing when there is no voice service or no current enterprise
		/// interaction. Otherwise it writes through the voice service and returns true.
		/// </summary>
		public override bool SetAttachedData(Torravan.Platform.Commons.Collections.KeyValueCollection attacheddata)
		{
			if (voiceService != null && EntrepriseInteractionCurrent != null)
			{
				voiceService.SetAttachedData(EntrepriseInteractionCurrent, attacheddata);
				// Bindings on UserData are refreshed only for idle calls.
				UserDataOnPropertyChangedIfIdle();
				return true;
			}
			return false;
		}

		public override bool SetAttachedData(string key, object value)
		{
			if (voiceService != null && EntrepriseInteractionCurrent != null)
			{
				voiceService.SetAttachedData(EntrepriseInteractionCurrent, key, value);
				UserDataOnPropertyChangedIfIdle();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raises the UserData change only while the call is idle. For a live call no notification
		/// is raised here.
		/// </summary>
		protected void UserDataOnPropertyChangedIfIdle()
		{
			if (IsIdle)
			{
				OnPropertyChanged("UserData");
			}
		}

		/// <summary>
		/// Reads the whole collection from the voice service and indexes it by key. Returns null
		/// when there is no service, no current interaction or no collection. An empty collection
		/// is only logged.
		/// </summary>
		public override object GetAttachedData(string key)
		{
			if (voiceService != null && EntrepriseInteractionCurrent != null)
			{
				KeyValueCollection attachedData = voiceService.GetAttachedData(EntrepriseInteractionCurrent);
				if (attachedData == null)
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("GetAttachedData, find no attached data collection for the interaction '{0}'", this);
					}
					return null;
				}

				if (log.IsDebugEnabled && attachedData.Count == 0)
				{
					log.DebugFormat("GetAttachedData, attached data collection is empty for the interaction '{0}'", this);
				}

				return attachedData[key];
			}
			return null;
		}

		/// <summary>
		/// Exceptions from the voice service are logged, and null is returned, as it is when there
		/// is no service or no current interaction.
		/// </summary>
		public override KeyValueCollection GetAllAttachedData()
		{
			if (voiceService != null && EntrepriseInteractionCurrent != null)
			{
				try
				{
					return voiceService.GetAttachedData(EntrepriseInteractionCurrent);
				}
				catch (Exception e)
				{
					log.Error("Cannot get the AttachedData", e);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false when there is no voice service or no current enterprise interaction.
		/// Otherwise it removes the key through the voice service and returns true.
		/// </summary>
		public override bool RemoveAttachedData(string key)
		{
			if (voiceService != null && EntrepriseInteractionCurrent != null)
			{
				voiceService.RemoveAttachedData(EntrepriseInteractionCurrent, key);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Where a rejected call is sent. UpdateActionPossibles fills these from the attached-data
		/// key named by InteractionRejectRoute, or from the call's first queue. RejectMethod is
		/// written only when the route has a method prefix, so it can keep the value from an
		/// earlier computation.
		/// </summary>
		public string RejectRoute { get; private set; }
		public string RejectRouteLocation { get; private set; }
		public string RejectMethod { get; private set; }

		#region Possibles

		/// <summary>
		/// Recomputes every call action flag. With a live enterprise interaction it reads the
		/// possible-action array, indexed by ProtocolAction, and combines each entry with task
		/// permissions and switch rules. Otherwise it clears the call actions and leaves only
		/// make-call and disposition. forceComputePossible skips the cached ActionsTransitions and
		/// asks the possible service. Update passes true for the other voice interactions.
		/// </summary>
		public virtual void UpdateActionPossibles(bool forceComputePossible)
		{
			log.Debug("UpdateActionPossibles()");

			// The callback right as first seen is kept once. Later recomputations restore it when
			// the call is not internal.
			if (!submitNewCallbackPossibleInitialValue.HasValue)
			{
				submitNewCallbackPossibleInitialValue = IsItPossibleToSubmitNewCallback;
			}

			// A stacked interaction keeps the rights set at stacking time.
			if (IsInteractionStacked)
			{
				log.Debug("UpdateActionPossibles Interaction is stacked, Event is ignored ...");
				return;
			}

			// Tells the debug logs whether the actions came from the event's cached transitions or
			// from the service.
			string source = "Event";
			if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.IsNonIdle())
			{
				bool[] actions = null;
				if (!forceComputePossible)
				{
					// Actions cached on the interaction are preferred. A forced call always asks
					// the possible-action service instead.
					actions = EntrepriseInteractionCurrent.ActionsTransitions;
				}
				if (actions == null)
				{
					source = "Service PST";
					// The possible service is resolved by name on each computation that needs it.
					var possibleSPT = entrepriseService.Resolve<PSTServiceImpl>("PossibleService");
					actions = possibleSPT.ArePossible(EntrepriseInteractionCurrent);
				}
				// With no action set at all, every right keeps its previous value.
				if (actions == null)
				{
					log.ErrorFormat("UpdateActionPossibles is impossible PossibleService ({0}) returns null {1}", source, this);
					return;
				}

				if (log.IsDebugEnabled)
				{
					// Only these actions are listed in the debug line. The array itself holds more
					// entries.
					List<ProtocolAction> procActions = new List<ProtocolAction>() { 
						ProtocolAction.AnswerCall,
						ProtocolAction.SingleStepTransfer,
						ProtocolAction.InitTransfer,
						ProtocolAction.MuteTransfer,
						ProtocolAction.SingleStepConference,
						ProtocolAction.InitConference,
						ProtocolAction.Alternate,
						ProtocolAction.ReconnectCall,
						ProtocolAction.ReleaseCall,
						ProtocolAction.CompleteTransfer,
						ProtocolAction.CompleteConference,
						ProtocolAction.HoldCall,
						ProtocolAction.RetrieveCall,
						ProtocolAction.SendDTMF,
						ProtocolAction.RedirectCall,
						ProtocolAction.MuteOn,
						ProtocolAction.MuteOff,
						ProtocolAction.DeleteFromConference,
						ProtocolAction.ListenDisconnect,
						ProtocolAction.ListenReconnect
					};
					StringBuilder sb = new StringBuilder();
					if (actions != null)
					{
						foreach (ProtocolAction action in procActions)
						{
							// The action array is indexed by the ProtocolAction enum value.
							int idx = (int)action;
							if (actions[idx] == true)
							{
								if (sb.Length > 0)
								{
									sb.Append(" | ");
								}
								sb.Append(Enum.GetName(typeof(ProtocolAction), idx));
							}
						}
					}

					log.Debug("SPL Possibles source:'" + source + "' Interaction:'" + InteractionId + "/" + EntrepriseInteractionCurrent.Id + "': " + sb.ToString());
				}

				InteractionStateType state = EntrepriseInteractionCurrent.State;
				if (state == InteractionStateType.Connected)
				{
					// Records that the call reached Connected at least once. The auto-close on a
					// deleted context reads it.
					wasConnected = true;
				}

				#region COMPUTE POSSIBLE ACTION

				// True when another voice interaction on the same media is dialing or starting a
				// consultation. The resume rule below reads it.
				bool otherInteracionRunning = false;
				// A snapshot is taken because the manager's collection can change while this runs.
				foreach (IInteraction interaction in interactionManager.Interactions.ToArray())
				{
					IInteractionVoice interactionVoice = interaction as IInteractionVoice;
					if (interactionVoice != null && interactionVoice.Media == Media
						&& interactionVoice.InteractionId != InteractionId
						&& interactionVoice.EntrepriseInteractionCurrent != null)
					{
						if (interactionVoice.EntrepriseInteractionCurrent.State == InteractionStateType.Dialing || interactionVoice.EntrepriseInteractionCurrent.State == InteractionStateType.InitiatedConsult)
						{
							otherInteracionRunning = true;
						}
					}
				}

				// The answer right comes from the switch alone. No task permission is checked.
				IsItPossibleToAnswerCall = actions[(int)ProtocolAction.AnswerCall];

				// Each transfer or conference action needs both the switch's permission and the
				// agent's task. A task that is false hides the button even when the switch allows
				// the action.
				IsItPossibleToInitTransfer = actions[(int)ProtocolAction.InitTransfer] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepTransfer"];

				IsItPossibleToInitConference = actions[(int)ProtocolAction.InitConference] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepConference"];
				// On the aspect switch, two-step transfer depends only on the call being held and
				// the task.
				if (isAspect)
				{
					IsItPossibleToInitTransfer = EntrepriseInteractionCurrent.IsHeld() && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepTransfer"];
				}

				IsItPossibleToSingleStepTransfer = actions[(int)ProtocolAction.SingleStepTransfer] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canOneStepTransfer"];

				// Cisco CallManager never offers a single-step conference, whatever the switch's
				// action array says.
				if (isCiscoCallManager)
				{
					IsItPossibleToSingleStepConference = false;
				}
				else
				{
					IsItPossibleToSingleStepConference = actions[(int)ProtocolAction.SingleStepConference] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canOneStepConference"];
				}

				IsItPossibleToMuteTransfer = actions[(int)ProtocolAction.MuteTransfer] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canOneStepTransfer"];

				OneStepTransferMode myOneStepTrsfMode = OneStepTransferMode.Default;
				if (CoreOptions.Default.VoiceOneStepTrsfMode != null)
				{
					// The option is lowercased with the invariant culture before the comparison.
					// For example, "Mute-Transfer" selects MuteTransfer, and any other text keeps
					// Default.
					string vamVaml = CoreOptions.Default.VoiceOneStepTrsfMode.ToLower(System.Globalization.CultureInfo.InvariantCulture);
					switch (vamVaml)
					{
						case "mute-transfer":
							myOneStepTrsfMode = OneStepTransferMode.MuteTransfer;
							break;
						case "single-step-transfer":
							myOneStepTrsfMode = OneStepTransferMode.SingleStepTransfer;
							break;
					}
				}
				// The configured one-step mode picks which underlying transfer enables the
				// one-step button. With mode Default, either one enables it. With a mode set and
				// only the other kind possible, the button is off. An unrecognised mode string
				// counts as Default.
				if ((IsItPossibleToSingleStepTransfer && (myOneStepTrsfMode == OneStepTransferMode.SingleStepTransfer)) || (IsItPossibleToMuteTransfer && (myOneStepTrsfMode == OneStepTransferMode.MuteTransfer)))
				{
					IsItPossibleToOneStepTransfer = true;
				}
				else if (IsItPossibleToSingleStepTransfer || IsItPossibleToMuteTransfer)
				{
					IsItPossibleToOneStepTransfer = (myOneStepTrsfMode == OneStepTransferMode.Default);
				}
				else
				{
					IsItPossibleToOneStepTransfer = false;
				}

				// Alternating needs a second call to switch to, so this needs either a parent or a
				// child.
				IsItPossibleToAlternate = actions[(int)ProtocolAction.Alternate] && (ParentInteraction != null || HasChildInteraction);

				// Compute IsItPossibleToCompleteConference|CompleteTransfer again, out of the set of actions of the consultation, because of a "shared attrib" with the parent
				IInteraction realParent = ParentInteraction;
				if (realParent != null)
				{
					// The walk climbs while the next ancestor is still live, so realParent ends at
					// the highest live ancestor in an unbroken chain. For example, if C's parent B
					// is live and B's parent A is idle, the walk from C stops at B.
					while (realParent.ParentInteraction != null
							&& realParent.ParentInteraction.EntrepriseInteractionCurrent != null && realParent.ParentInteraction.EntrepriseInteractionCurrent.IsNonIdle())
					{
						realParent = realParent.ParentInteraction;
					}
				}

				bool hasActiveParent = (realParent != null && realParent.EntrepriseInteractionCurrent != null && realParent.EntrepriseInteractionCurrent.IsNonIdle());
				// This reads this call's own ReconnectCall action, and only when the ancestor
				// found above is still live.
				bool hasRealParentRetrieveCapability = hasActiveParent && actions[(int)ProtocolAction.ReconnectCall];

				// With the release end-consult method, reconnect depends on ReleaseCall. Otherwise
				// it depends on ReconnectCall.
				if (VoiceOptions.END_CONSULT_METHOD_RELEASE == VoiceOptions.Default.EndConsultationMethod)
				{
					IsItPossibleToReconnect = hasActiveParent && actions[(int)ProtocolAction.ReleaseCall] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canReconnectCall"];
				}
				else
				{
					IsItPossibleToReconnect = hasRealParentRetrieveCapability && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canReconnectCall"];
				}

				// Release is hidden while a live parent exists, so ending a consultation goes
				// through reconnect.
				IsItPossibleToReleaseCall = actions[(int)ProtocolAction.ReleaseCall] && !hasActiveParent && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canReleaseCall"];

				// "shared attrib" With ParentInteraction
				IsItPossibleToCompleteTransfer = hasActiveParent && actions[(int)ProtocolAction.CompleteTransfer] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepTransfer"];
				IsItPossibleToCompleteConference = hasActiveParent && actions[(int)ProtocolAction.CompleteConference] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepConference"];

				// On these two switch types, a connected consult (a consult profile or 3 or more
				// parties) always offers init transfer and conference per task, when neither init
				// nor complete was offered.
				if (isCiscoCallManager || isNortelMeridianCallCenterMLSPolicy)
				{
					// A consult profile or three or more parties counts as a consultation. For
					// example, a connected call with three parties qualifies even without a
					// consult profile.
					bool isConsult = EntrepriseInteractionCurrent.Profile == ProfileType.Consult || EntrepriseInteractionCurrent.Profile == ProfileType.Consult_Held || (EntrepriseInteractionCurrent.Parties != null && EntrepriseInteractionCurrent.Parties.Length >= 3);
					if (EntrepriseInteractionCurrent.State == InteractionStateType.Connected)
					{
						if (isConsult)
						{
							if (!IsItPossibleToInitTransfer && !IsItPossibleToCompleteTransfer)
							{
								IsItPossibleToInitTransfer = ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepTransfer"];
							}
							if (!IsItPossibleToInitConference && !IsItPossibleToCompleteConference)
							{
								IsItPossibleToInitConference = ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canTwoStepConference"];
							}
						}
					}
				}

				if (this.MonitoringMode == SupervisorMode.SilentMonitoring || this.MonitoringMode == SupervisorMode.Coaching)
				{
					// A supervisor who is silently monitoring or coaching cannot start a consult
					// call.
					IsItPossibleToConsultCall = false;
				}
				else
				{
					// A consult call can start when either a two-step transfer or a two-step
					// conference can start.
					IsItPossibleToConsultCall = IsItPossibleToInitTransfer || IsItPossibleToInitConference;
				}

				IInteractionVoice parentIsVoice = realParent as IInteractionVoice;
				if (parentIsVoice != null)
				{
					// The parent's "complete from consultation" rights mirror this consultation. A
					// non-consult child clears them.
					if (EntrepriseInteractionCurrent.IsConsultCall() || isVirtualConsultCall)
					{
						// The private fields are read instead of the properties. They hold the
						// values that were just set above.
						parentIsVoice.IsItPossibleToCompleteConferenceActiveConsultation = isItPossibleToCompleteConference;
						parentIsVoice.IsItPossibleToCompleteTransferActiveConsultation = isItPossibleToCompleteTransfer;
					}
					else
					{
						parentIsVoice.IsItPossibleToCompleteConferenceActiveConsultation = false;
						parentIsVoice.IsItPossibleToCompleteTransferActiveConsultation = false;
					}
				}

				// Hold and retrieve share one task permission.
				IsItPossibleToHoldCall = actions[(int)ProtocolAction.HoldCall] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canHoldRetrieveCall"];

				IsItPossibleToRetrieveCall = actions[(int)ProtocolAction.RetrieveCall] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canHoldRetrieveCall"];

				// Resume is offered only in the Held, OfferedOutbound and InitiatedConsult states.
				// It is refused in every other state.
				switch (state)
				{
					case InteractionStateType.Held:
					case InteractionStateType.OfferedOutbound:
					case InteractionStateType.InitiatedConsult:
						// With another call on the same media dialing or initiating a consult,
						// resume is offered only on the LucentG3 and SIP switch types.
						if (otherInteracionRunning)
						{
							if (isLucentG3 || isSIP)
							{
								IsItPossibleToResume = true;
							}
							else
							{
								IsItPossibleToResume = false;
							}
						}
						else
						{
							IsItPossibleToResume = true;
						}
						break;
					default:
						IsItPossibleToResume = false;
						break;
				}

				// On the aspect switch DTMF is refused on a consult call that is connected,
				// ringing or dialing. In every other case the rule is the same as on the other
				// switches.
				if (isAspect)
				{
					if (InteractionStateType.Connected == EntrepriseInteractionCurrent.State ||
					 InteractionStateType.Ringing == EntrepriseInteractionCurrent.State ||
					 InteractionStateType.Dialing == EntrepriseInteractionCurrent.State)
					{
						if (EntrepriseInteractionCurrent.IsConsultCall())
						{
							IsItPossibleToSendDTMF = false;
						}
						else
						{
							IsItPossibleToSendDTMF = actions[(int)ProtocolAction.SendDTMF] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canSendDTMF"];
						}
					}
					else
					{
						IsItPossibleToSendDTMF = actions[(int)ProtocolAction.SendDTMF] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canSendDTMF"];
					}
				}
				else
				{
					IsItPossibleToSendDTMF = actions[(int)ProtocolAction.SendDTMF] && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canSendDTMF"];
				}

				// Redirect comes from the switch alone. Reject depends on redirect and on finding
				// a route.
				IsItPossibleToRedirectCall = actions[(int)ProtocolAction.RedirectCall];

				// The route and its location are reset on every computation. RejectMethod is not
				// reset.
				RejectRoute = RejectRouteLocation = "";
				if (!IsItPossibleToRedirectCall)
				{
					IsItPossibleToRejectCall = false;
				}
				else
				{
					log.Debug("It's possible to redirect the call");
					log.Debug("Look for reject route");
					if (string.IsNullOrEmpty(coreOptions.InteractionRejectRoute))
					{
						log.Debug("Option InteractionRejectRoute is null or not set. A Redirect will be made to the Queue if available");
						RejectRouteWithQueue();
					}
					else
					{
						log.DebugFormat("Option InteractionRejectRoute not null ({0}). Look for it in attached data.", coreOptions.InteractionRejectRoute);
						KeyValueCollection attachedData = GetAllAttachedData();
						if (attachedData != null)
						{
							log.DebugFormat("There are some attached data in interactions");
							// The value is read as a string. A missing or empty value falls back
							// to the queue.
							string contactData = attachedData.GetAsString(coreOptions.InteractionRejectRoute);
							if (string.IsNullOrEmpty(contactData))
							{
								log.Debug(string.Format("Key {0} is not set in attached data. A Redirect will be made to the Queue if available", coreOptions.InteractionRejectRoute));
								RejectRouteWithQueue();
							}
							else
							{
								IsItPossibleToRejectCall = true;

								log.DebugFormat("RedirectRoute in attached data is {0}", contactData);

								// The route format is "[method:]route[@location]". For example,
								// "m:7001@siteA" gives method "m", route "7001" and location
								// "siteA". Only the first ':' and the first '@' are used.
								int idx = contactData.IndexOf(':');
								if (idx != -1)
								{
									RejectMethod = contactData.Substring(0, idx);
									contactData = contactData.Substring(idx + 1);
								}
								idx = contactData.IndexOf('@');
								if (idx != -1)
								{
									RejectRoute = contactData.Substring(0, idx);
									RejectRouteLocation = contactData.Substring(idx + 1);
								}
								else
								{
									RejectRoute = contactData;
									RejectRouteLocation = "";
								}
							}
						}
						else
						{
							log.Debug("There is no attached data. A Redirect will be made to the Queue if available");
							RejectRouteWithQueue();
						}
					}

					if (log.IsDebugEnabled)
					{
						log.DebugFormat("RejectRoute is {0}; RejectRouteLocation is {1}; RejectMethod is {2}"
							, string.IsNullOrEmpty(RejectRoute) ? "not set" : RejectRoute
							, string.IsNullOrEmpty(RejectRouteLocation) ? "not set" : RejectRouteLocation
							, string.IsNullOrEmpty(RejectMethod) ? "not set" : RejectMethod);
					}
				}

				// Parties leaves out the owner, so two or more entries means at least two other
				// parties besides the agent.
				bool isMore2Parties = (Parties.Count >= 2);

				IsItPossibleToMuteOn = actions[(int)ProtocolAction.MuteOn];

				IsItPossibleToMuteOff = actions[(int)ProtocolAction.MuteOff];

				#region Recording

				if (isCallRecorded)
				{
					// While recording, only stopping is offered. Stopping uses the same emergency
					// recording task as starting.
					IsItPossibleToStopRecordCall = ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canMakeEmergencyRecording"];
					IsItPossibleToRecordCall = false;
				}
				else
				{
					IsItPossibleToStopRecordCall = false;

					// Recording is allowed when a single-step conference is possible, since the
					// recorder joins as an extra party.
					var itPossibleToRecordCall = actions[(int)ProtocolAction.SingleStepConference]; //"MakeMixedRecording[for 2nd party]";

					// here we use the backend switch capacities to restrict the availability of the recording button
					IsItPossibleToRecordCall = ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canMakeEmergencyRecording"]
						&& (voiceOptions.ActiveVoiceRecordingType.ToLower() == "netann")
						&& (isSIP || isCiscoCallManager)
						&& itPossibleToRecordCall;
				}

				#endregion Recording

				#region Supervisor

				// The silent-monitoring flag is shown only when the monitoring task is enabled.
				this.IsSilentMonitoring = isSilentMonitoringNew && ((ConfigOptions)CoreOptions.Default).Task["InteractionWorkspace.Voice.Monitoring.ShowSilentMonitoring"];

				// IsMonitored and IsMonitoredByMe write the masked values back, so after
				// monitoring stops both stay false until Update rebuilds the raw flags.
				IsMonitored = (isCallMonitored && !(isMonitoringStopped));
				IsMonitoredByMe = (isCallMonitoredByMe && !(isMonitoringStopped));

				// With fewer than 3 parties the monitored leg is gone, so barge-in or coaching
				// ends and every switch option is turned off.
				int iMonitoredOn = 3;
				if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.Parties != null)
				{
					if (EntrepriseInteractionCurrent.Parties.Length < iMonitoredOn)
					{
						// A barge-in falls back to Whisper mode and is no longer counted as
						// monitored by this agent.
						if (MonitoringMode == SupervisorMode.BargeIn)
						{
							isMonitoringStopped = true;
							IsMonitoredByMe = false;
							this.MonitoringMode = SupervisorMode.Whisper;

							this.IsItPossibleToSwitchToMute = this.IsItPossibleToSwitchToCoaching = this.IsItPossibleToSwitchToBargeIn = false;

						}
						else if (MonitoringMode == SupervisorMode.Coaching)
						{
							// Coaching stays in Coaching mode here, with IsMonitoredByMe true. The
							// stopped mask at the next computation then turns IsMonitoredByMe
							// false.
							isMonitoringStopped = true;
							IsMonitoredByMe = true;
							MonitoringMode = SupervisorMode.Coaching;

							this.IsItPossibleToSwitchToMute = this.IsItPossibleToSwitchToCoaching = this.IsItPossibleToSwitchToBargeIn = false;

						}
					}
				}

				foreach (var item in Parties)
				{
					// Removing a party from a conference needs two or more other parties, and a
					// call that is not monitored.
					item.IsItPossibleToDeleteFromConference = actions[(int)ProtocolAction.DeleteFromConference]
							&& isMore2Parties && !isCallMonitored && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canDeleteFromConference"];

					bool listenDisconnect = false;
					bool listenReconnect = false;

					if (isSIP)
					{
						// On SIP, listen disconnect and reconnect follow the conference state
						// rather than the action set.
						bool isInConference = IsInConference();
						if (isInConference == true)
						{
							listenDisconnect = true;
							listenReconnect = true;
						}
						else
						{
							listenDisconnect = false;
							listenReconnect = false;
						}

					}
					else
					{
						listenDisconnect = actions[(int)ProtocolAction.ListenDisconnect];
						listenReconnect = actions[(int)ProtocolAction.ListenReconnect];
					}

					// Listen disconnect is offered only for a connected party and listen reconnect
					// only for a disconnected one. Both need the task and an identified party.
					item.IsItPossibleToListenDisconnect = listenDisconnect && !item.ListenDisconnected && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canListenDisconnectReconnect"] && item.IsIdentified;
					item.IsItPossibleToListenReconnect = listenReconnect && item.ListenDisconnected && ((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canListenDisconnectReconnect"] && item.IsIdentified;
					// IsItPossibleToAll is true when any of the three party actions is possible.
					item.IsItPossibleToAll = item.IsItPossibleToDeleteFromConference;
					item.IsItPossibleToAll |= item.IsItPossibleToListenDisconnect;
					item.IsItPossibleToAll |= item.IsItPossibleToListenReconnect;
				}

				#endregion Supervisor

				#endregion //COMPUTE POSSIBLE ACTION

				#region Disposition

				// These end states allow mark-done and disable consultation and callback creation.
				switch (state)
				{
					case InteractionStateType.Idle:
					case InteractionStateType.Completed:
					case InteractionStateType.Failure:
					case InteractionStateType.Release:
						VoiceStatusPossibleToMarkDone = true;
						break;
					default:
						VoiceStatusPossibleToMarkDone = false;
						break;
				}
				// Mark-done needs both the VoiceCanMarkDone option and an end state.
				IsItPossibleToMarkDone = voiceOptions.VoiceCanMarkDone && VoiceStatusPossibleToMarkDone;

				bool possible;
				if (this.MonitoringMode == SupervisorMode.SilentMonitoring || this.MonitoringMode == SupervisorMode.Coaching)
				{
					possible = false;
					IsItPossibleToSubmitNewCallback = false;
				}
				else
				{
					possible = !VoiceStatusPossibleToMarkDone;
					// The stored value is always set by this point, by the first lines of this
					// method.
					if (submitNewCallbackPossibleInitialValue.HasValue)
					{
						// Internal calls never allow a new callback.
						if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.IdType.Internal.HasValue && EntrepriseInteractionCurrent.IdType.Internal.Value)
						{
							IsItPossibleToSubmitNewCallback = false;
						}
						else
						{
							IsItPossibleToSubmitNewCallback = submitNewCallbackPossibleInitialValue.Value;
						}
					}
				}

				// Check if this interaction is already a consultation
				if (possible && IsMarkedConsultation && realParent != null && !realParent.IsIdle)
				{
					possible = false;
				}

				IsItPossibleToConsult = possible;

				// Without the "im" media capacity, instant messaging is never offered.
				if (Agent.HasMediaCapacity("im"))
				{
					// Instant messaging is offered whenever a consult call is possible. Otherwise
					// it is refused on an ended call. For a live call with a voice parent it
					// follows whether the parent has ended, and a live call without a voice parent
					// may always start it.
					if (IsItPossibleToConsultCall)
					{
						IsItPossibleToInitiateIM = true;
					}
					else
					{
						if (VoiceStatusPossibleToMarkDone)
						{
							IsItPossibleToInitiateIM = false;
						}
						else
						{
							IInteractionVoice parent = this.ParentInteraction as IInteractionVoice;
							if (parent != null)
							{
								if (parent.VoiceStatusPossibleToMarkDone)
								{
									IsItPossibleToInitiateIM = true;
								}
								else
								{
									IsItPossibleToInitiateIM = false;
								}
							}
							else
							{
								IsItPossibleToInitiateIM = true;
							}
						}
					}
				}
				else
				{
					IsItPossibleToInitiateIM = false;
				}

				#endregion Disposition

				// Once the live branch has run, the EntrepriseInteractionCurrent setter stops
				// searching for a media channel.
				firstInitialization = true;
			}
			else
			{
				// Without a live enterprise interaction, only make-call and disposition stay
				// available. Every call action is cleared.
				IsItPossibleToMakeCall = true;

				#region Disposition
				VoiceStatusPossibleToMarkDone = true;
				IsItPossibleToMarkDone = voiceOptions.VoiceCanMarkDone && VoiceStatusPossibleToMarkDone;

				if (this.MonitoringMode == SupervisorMode.SilentMonitoring || this.MonitoringMode == SupervisorMode.Coaching)
				{
					IsItPossibleToConsult = false;
					IsItPossibleToSubmitNewCallback = false;
				}
				else
				{
					// Without a live call, consultation is also refused while this agent is
					// monitoring the call.
					IsItPossibleToConsult = (!VoiceStatusPossibleToMarkDone && !IsMonitoredByMe);
					if (submitNewCallbackPossibleInitialValue.HasValue)
					{
						// An internal call never allows a new callback. Otherwise the stored value
						// applies, and it is refused while this agent monitors the call.
						if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.IdType.Internal.HasValue)
						{
							if (EntrepriseInteractionCurrent.IdType.Internal.Value)
							{
								IsItPossibleToSubmitNewCallback = false;
							}
							else
							{
								IsItPossibleToSubmitNewCallback = submitNewCallbackPossibleInitialValue.Value && !IsMonitoredByMe;
							}
						}
						else
						{
							IsItPossibleToSubmitNewCallback = submitNewCallbackPossibleInitialValue.Value && !IsMonitoredByMe;
						}
					}
				}

				#endregion Disposition

				#region PossibleAction

				IsItPossibleToAnswerCall = false;
				IsItPossibleToReleaseCall = false;

				IsItPossibleToHoldCall = false;
				IsItPossibleToRetrieveCall = false;
				IsItPossibleToResume = false;

				IsItPossibleToInitTransfer = false;
				IsItPossibleToCompleteTransfer = false;
				IsItPossibleToMuteTransfer = false;
				IsItPossibleToSingleStepTransfer = false;
				IsItPossibleToOneStepTransfer = false;
				IsItPossibleToInitConference = false;
				IsItPossibleToCompleteConference = false;
				IsItPossibleToSingleStepConference = false;
				IsItPossibleToConsultCall = false;
				IsItPossibleToCompleteConferenceActiveConsultation = false;
				IsItPossibleToCompleteTransferActiveConsultation = false;

				// A finished consultation still pushes its complete rights to its live parent so
				// the parent's buttons update.
				if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.IsConsultCall())
				{
					// The same walk as in the live branch finds the highest live ancestor.
					IInteraction realParent = ParentInteraction;
					if (realParent != null)
					{
						while (realParent.ParentInteraction != null
							&& realParent.ParentInteraction.EntrepriseInteractionCurrent != null && realParent.ParentInteraction.EntrepriseInteractionCurrent.IsNonIdle())
						{
							realParent = realParent.ParentInteraction;
						}
					}
					if (realParent != null)
					{
						IInteractionVoice parentIsVoice = realParent as IInteractionVoice;
						if (parentIsVoice != null)
						{
							// The fields were cleared a few lines above, so the ancestor's
							// complete-from-consultation rights become false.
							parentIsVoice.IsItPossibleToCompleteConferenceActiveConsultation = isItPossibleToCompleteConference;
							parentIsVoice.IsItPossibleToCompleteTransferActiveConsultation = isItPossibleToCompleteTransfer;
						}
					}
				}

				IsItPossibleToSendDTMF = false;

				IsItPossibleToStopRecordCall = false;
				IsItPossibleToRecordCall = false;

				IsItPossibleToInitiateIM = false;

				IsItPossibleToMuteOff = false;
				IsItPossibleToMuteOn = false;

				// Status is cleared along with the call actions.
				Status = "";

				// Every per-party action is cleared, so a finished call shows no conference
				// controls.
				foreach (var item in Parties)
				{
					item.IsItPossibleToAll = false;
					item.IsItPossibleToDeleteFromConference = false;
					item.IsItPossibleToListenDisconnect = false;
					item.IsItPossibleToListenReconnect = false;
				}

				#endregion PossibleAction
			}

            // Logs each listed flag by its property name through AddIsPossibleToString, and only
            // when debug logging is on.
            if (log.IsDebugEnabled)
            {
                StringBuilder capabilitiesPossibles = new StringBuilder();

                AddIsPossibleToString("IsItPossibleToMakeCall", capabilitiesPossibles);

                AddIsPossibleToString("IsItPossibleToAnswerCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToReleaseCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToHoldCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToRetrieveCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToRedirectCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToRejectCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToSendDTMF", capabilitiesPossibles);
                AddIsPossibleToString("VoiceStatusPossibleToMarkDone", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToMarkDone", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToConsult", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToInsertStandardResponse", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToInitTransfer", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToCompleteTransfer", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToSingleStepTransfer", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToMuteTransfer", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToInitConference", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToCompleteConference", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToSingleStepConference", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToConsultCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToAlternate", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToReconnect", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToResume", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToMuteOn", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToMuteOff", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToInitiateIM", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToRecordCall", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToStopRecordCall", capabilitiesPossibles);

                AddIsPossibleToString("IsSilentMonitoring", capabilitiesPossibles);
                AddIsPossibleToString("IsCallRecording", capabilitiesPossibles);

                AddIsPossibleToString("IsItPossibleToCompleteTransferActiveConsultation", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToCompleteConferenceActiveConsultation", capabilitiesPossibles);
                AddIsPossibleToString("IsAutoAnswer", capabilitiesPossibles);
                AddIsPossibleToString("IsItPossibleToCreateDispositionCode", capabilitiesPossibles);
                AddIsPossibleToString("IsMonitoredByMe", capabilitiesPossibles);
                log.Debug("Computed possibles, source:'" + source + "' Interaction:'" + InteractionId + "/" + (EntrepriseInteractionCurrent != null ? EntrepriseInteractionCurrent.Id : "?") + "': " + capabilitiesPossibles.ToString());
            }
		}

		/// <summary>
		/// Retrieve the Queue Name if exist
		/// </summary>
		private void RejectRouteWithQueue()
		{
			// Reject is offered only when the call has at least one queue. RejectRouteLocation
			// stays as the caller reset it.
			if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.Queue != null && entrepriseInteraction.Queue.Length > 0)
			{
				// The reject route falls back to the first queue of the call.
				RejectRoute = EntrepriseInteractionCurrent.Queue.First();
				IsItPossibleToRejectCall = true;
			}
			else
			{
				IsItPossibleToRejectCall = false;
			}
		}

		/// <summary>
		/// Supervisors who monitor or coach, and parties left with only a silent or coaching
		/// supervisor, are never counted as a conference. Otherwise a consult profile means a
		/// conference.
		/// </summary>
		public bool IsInConference()
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("IsInConference ? IsMonitoredByMe:{0} MonitoringMode:{1}", IsMonitoredByMe, MonitoringMode);
			}

			// When this agent monitors the call, silent monitoring and coaching never count as a
			// conference. Barge-in and whisper go on to the profile check below.
			if (IsMonitoredByMe)
			{
				if (MonitoringMode == SupervisorMode.SilentMonitoring) // Silent Monitoring
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("IsInConference False [Reason:MonitoringMode({0})]", MonitoringMode);
					}

					return false;
				}

				if (MonitoringMode == SupervisorMode.Coaching) // Coaching
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("IsInConference False [Reason:MonitoringMode({0})]", MonitoringMode);
					}

					return false;
				}
			}
			else
			{
				// A silent-monitoring supervisor on the call, with only one listed party, does not
				// make the call a conference.
				if (isSilentMonitoringNew && (InteractionParties.Count == 1))
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("IsInConference False [Reason:isSilentMonitoringNew && 1 Party]");
					}

					return false;
				}

				if (InteractionParties.Count == 2)
				{
					// The parties are copied to an array before the loop reads them.
					var parties = InteractionParties.ToArray();
					foreach (var party in parties)
					{
						if (party.IsSupervisor && party.Visibility == Visibility.CoachingOnly)
						{
							if (log.IsDebugEnabled)
							{
								log.DebugFormat("IsInConference False [Reason:IsSupervisor && 2 Parties]");
							}
							return false;
						}
					}
				}
			}

			if (EntrepriseInteractionCurrent != null)
			{
				// Only the Consult and Consult_Held profiles count as a conference.
				bool isInConference = EntrepriseInteractionCurrent.Profile == ProfileType.Consult || EntrepriseInteractionCurrent.Profile == ProfileType.Consult_Held;
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("IsInConference {0} [Reason:Profille({1})]", isInConference, EntrepriseInteractionCurrent.Profile);
				}
				return isInConference;
			}

			if (log.IsDebugEnabled)
			{
				log.DebugFormat("IsInConference False [Reason:None]");
			}

			return false;
		}

		#endregion Possibles

		/// <summary>
		/// Update sets it from its per-event local flag. The setter raises no PropertyChanged.
		/// </summary>
		private bool isPartySuspended;
		/// <summary>
		/// Property to indicate if at least one party is in state LIstenDisconnected
		/// </summary>
		public bool IsPartySuspended
		{
			get { return isPartySuspended; }
			set
			{
				if (isPartySuspended != value)
				{
					isPartySuspended = value;
				}
			}
		}
		/// <summary>
		/// displayHoldDuration comes from the base class. It switches the labels between post-call
		/// and call duration and between hold and total duration. Each Translate call falls back to
		/// the English text given.
		/// </summary>
		public string PropertiesTooltipDuration
		{
			get
			{
				if (displayHoldDuration == false)
				{
					return (string)LanguageDictionary.Current.Translate("Windows.VoiceView.TooltipPostCallDuration", "Tooltip", "Post Call Duration", typeof(string));
				}
				else
				{
					return (string)LanguageDictionary.Current.Translate("Windows.VoiceView.TooltipHoldDuration", "Tooltip", "Hold Duration", typeof(string));
				}
			}
		}
		public string PropertiesTooltipSecondaryDuration
		{
			get
			{
				if (displayHoldDuration == false)
				{
					return (string)LanguageDictionary.Current.Translate("Windows.VoiceView.TooltipCallDuration", "Tooltip", "Call Duration", typeof(string));
				}
				else
				{
					return (string)LanguageDictionary.Current.Translate("Windows.VoiceView.TooltipTotalDuration", "Tooltip", "Total Duration", typeof(string));
				}
			}
		}

		public virtual IList<Party> Parties { get; private set; }

		public override IList<IInteractionParty> InteractionParties { get; protected set; }

		/// <summary>
		/// Update sets it from the identified originator on inbound calls, or the identified target
		/// on outbound calls. The last matching party wins. When none is found it falls back to ANI
		/// or DNIS.
		/// </summary>
		private string phoneNumber = "";
		public virtual string PhoneNumber
		{
			get { return phoneNumber; }
			set
			{
				if (phoneNumber != value)
				{
					phoneNumber = value;
					OnPropertyChanged("PhoneNumber");
				}
			}
		}

		private string callStatus = "";
		public virtual string Status
		{
			get { return callStatus; }
			set
			{
				if (callStatus != value)
				{
					callStatus = value;
					OnPropertyChanged("Status");
				}
			}
		}

		private string dn = "";
		public virtual string DnId
		{
			get { return dn; }
		}

		/// <summary>
		/// The id of the current enterprise interaction, or an empty string when there is none.
		/// </summary>
		public virtual string TConnectionId
		{
			get
			{
				if (EntrepriseInteractionCurrent != null)
				{
					return EntrepriseInteractionCurrent.Id;
				}

				return "";
			}
		}

		/// <summary>
		/// Update sets it from each event's owner. Events without an owner leave the old value.
		/// </summary>
		public IDevice[] Device { get; private set; }

		public virtual string InitialInteractionId { get { return initialInteractionId; } }
		private string initialInteractionId = "";

		public virtual string ConsultationInteractionId { get { return consultationInteractionId; } }
		private string consultationInteractionId = "";

		public virtual string ActiveInteractionId { get { return activeInteractionId; } }
		private string activeInteractionId = "";

		/// <summary>
		/// A consult call is always treated as a marked consultation.
		/// </summary>
		public override bool IsMarkedConsultation
		{
			get
			{
				if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.IsConsultCall())
				{
					return true;
				}
				return base.IsMarkedConsultation;
			}
		}

		#region Possibles

		#region InitiateIM

		/// <summary>
		/// Set to true only when there is no live call. The live branch of UpdateActionPossibles
		/// never writes it.
		/// </summary>
		public virtual bool IsItPossibleToMakeCall
		{
			get { return isItPossibleToMakeCall; }
			set
			{
				if (isItPossibleToMakeCall != value)
				{
					isItPossibleToMakeCall = value;
					OnPropertyChanged("IsItPossibleToMakeCall");
				}
			}
		}

		#endregion InitiateIM

		#region Answer

		public virtual bool IsItPossibleToAnswerCall
		{
			get { return isItPossibleToAnswerCall; }
			set
			{
				if (isItPossibleToAnswerCall != value)
				{
					isItPossibleToAnswerCall = value;
					OnPropertyChanged("IsItPossibleToAnswerCall");
				}
			}
		}

		#endregion Answer

		#region Release

		public virtual bool IsItPossibleToReleaseCall
		{
			get { return isItPossibleToReleaseCall; }
			set
			{
				if (isItPossibleToReleaseCall != value)
				{
					isItPossibleToReleaseCall = value;
					OnPropertyChanged("IsItPossibleToReleaseCall");
				}
			}
		}


		#endregion Release

		#region Hold And Retrieve

		public virtual bool IsItPossibleToHoldCall
		{
			get { return isItPossibleToHoldCall; }
			set
			{
				if (isItPossibleToHoldCall != value)
				{
					isItPossibleToHoldCall = value;
					OnPropertyChanged("IsItPossibleToHoldCall");
				}
			}
		}

		public virtual bool IsItPossibleToRetrieveCall
		{
			get { return isItPossibleToRetrieveCall; }
			set
			{
				if (isItPossibleToRetrieveCall != value)
				{
					isItPossibleToRetrieveCall = value;
					OnPropertyChanged("IsItPossibleToRetrieveCall");
				}
			}
		}

		#endregion Hold And Retrieve

		#region Redirect

		public virtual bool IsItPossibleToRedirectCall
		{
			get { return isItPossibleToRedirectCall; }
			set
			{
				if (isItPossibleToRedirectCall != value)
				{
					isItPossibleToRedirectCall = value;
					OnPropertyChanged("IsItPossibleToRedirectCall");
				}
			}
		}

		public virtual bool IsItPossibleToRejectCall
		{
			get { return isItPossibleToRejectCall; }
			set
			{
				if (isItPossibleToRejectCall != value)
				{
					isItPossibleToRejectCall = value;
					OnPropertyChanged("IsItPossibleToRejectCall");
				}
			}
		}

		#endregion Redirect

		#region SendDTMF

		public virtual bool IsItPossibleToSendDTMF
		{
			get { return isItPossibleToSendDTMF; }
			set
			{
				if (isItPossibleToSendDTMF != value)
				{
					isItPossibleToSendDTMF = value;
					OnPropertyChanged("IsItPossibleToSendDTMF");
				}
			}
		}

		#endregion SendDTMF

		#region Disposition

		/// <summary>
		/// Needs both the VoiceCanMarkDone option and an ended call. The disaster-recovery handler
		/// also sets it to true directly.
		/// </summary>
		public override bool IsItPossibleToMarkDone
		{
			get { return isItPossibleToMarkDone; }
			set
			{
				if (isItPossibleToMarkDone != value)
				{
					isItPossibleToMarkDone = value;
					OnPropertyChanged("IsItPossibleToMarkDone");
				}
			}
		}
		/// <summary>
		/// Read by child interactions when they decide on instant messaging, and by the
		/// interactions collection handler.
		/// </summary>
		public bool VoiceStatusPossibleToMarkDone
		{
			get
			{
				return voiceStatusPossibleToMarkDone;
			}
			set
			{
				if (voiceStatusPossibleToMarkDone != value)
				{
					voiceStatusPossibleToMarkDone = value;
					OnPropertyChanged("VoiceStatusPossibleToMarkDone");
				}
			}
		}

		#endregion Disposition

		#region Consultation

		/// <summary>
		/// Written by UpdateActionPossibles, by the interactions collection handler and by the
		/// disaster-recovery handler.
		/// </summary>
		public override bool IsItPossibleToConsult
		{
			get { return isItPossibleToConsult; }
			set
			{
				if (isItPossibleToConsult != value)
				{
					isItPossibleToConsult = value;
					OnPropertyChanged("IsItPossibleToConsult");
				}
			}
		}

		#endregion Consultation

		#region SIF - InteractionSendStandardResponse

		public override bool IsItPossibleToInsertStandardResponse
		{
			get { return isItPossibleToInsertStandardResponse; }
			set
			{
				if (isItPossibleToInsertStandardResponse != value)
				{
					isItPossibleToInsertStandardResponse = value;
					OnPropertyChanged("IsItPossibleToInsertStandardResponse");
				}
			}
		}

		#endregion SIF - InteractionSendStandardResponse

		#region Transfer

		public bool IsItPossibleToInitTransfer
		{
			get { return isItPossibleToInitTransfer; }
			set
			{
				if (isItPossibleToInitTransfer != value)
				{
					isItPossibleToInitTransfer = value;
					OnPropertyChanged("IsItPossibleToInitTransfer");
				}
			}
		}

		public virtual bool IsItPossibleToCompleteTransfer
		{
			get { return isItPossibleToCompleteTransfer; }
			set
			{
				if (isItPossibleToCompleteTransfer != value)
				{
					isItPossibleToCompleteTransfer = value;
					OnPropertyChanged("IsItPossibleToCompleteTransfer");
				}
			}
		}

		public bool IsItPossibleToSingleStepTransfer
		{
			get { return isItPossibleToSingleStepTransfer; }
			set
			{
				if (isItPossibleToSingleStepTransfer != value)
				{
					isItPossibleToSingleStepTransfer = value;
					OnPropertyChanged("IsItPossibleToSingleStepTransfer");
				}
			}
		}

		public virtual bool IsItPossibleToMuteTransfer
		{
			get { return isItPossibleToMuteTransfer; }
			set
			{
				if (isItPossibleToMuteTransfer != value)
				{
					isItPossibleToMuteTransfer = value;
					OnPropertyChanged("IsItPossibleToMuteTransfer");
				}
			}
		}

		/// <summary>
		/// Derived from the single-step and mute transfer rights and the VoiceOneStepTrsfMode
		/// option.
		/// </summary>
		public bool IsItPossibleToOneStepTransfer
		{
			get { return isItPossibleToOneStepTransfer; }
			set
			{
				if (isItPossibleToOneStepTransfer != value)
				{
					isItPossibleToOneStepTransfer = value;
					OnPropertyChanged("IsItPossibleToOneStepTransfer");
				}
			}
		}
		#endregion Transfer

		#region Conference

		public bool IsItPossibleToInitConference
		{
			get { return isItPossibleToInitConference; }
			set
			{
				if (isItPossibleToInitConference != value)
				{
					isItPossibleToInitConference = value;
					OnPropertyChanged("IsItPossibleToInitConference");
				}
			}
		}

		public virtual bool IsItPossibleToCompleteConference
		{
			get { return isItPossibleToCompleteConference; }
			set
			{
				if (isItPossibleToCompleteConference != value)
				{
					isItPossibleToCompleteConference = value;
					OnPropertyChanged("IsItPossibleToCompleteConference");
				}
			}
		}

		public bool IsItPossibleToSingleStepConference
		{
			get { return isItPossibleToSingleStepConference; }
			set
			{
				if (isItPossibleToSingleStepConference != value)
				{
					isItPossibleToSingleStepConference = value;
					OnPropertyChanged("IsItPossibleToSingleStepConference");
				}
			}
		}
		#endregion Conference

		/// <summary>
		/// Property to computer the possibility to use CompleteTransferToParent
		/// </summary>
		public bool IsItPossibleToCompleteTransferActiveConsultation
		{
			get { return isItPossibleToCompleteTransferActiveConsultation; }
			set
			{
				if (isItPossibleToCompleteTransferActiveConsultation != value)
				{
					isItPossibleToCompleteTransferActiveConsultation = value;
					OnPropertyChanged("IsItPossibleToCompleteTransferActiveConsultation");
				}
			}
		}

		/// <summary>
		/// Property to computer the possibility to use CompleteConferenceToParent
		/// </summary>
		public bool IsItPossibleToCompleteConferenceActiveConsultation
		{
			get { return isItPossibleToCompleteConferenceActiveConsultation; }
			set
			{
				if (isItPossibleToCompleteConferenceActiveConsultation != value)
				{
					isItPossibleToCompleteConferenceActiveConsultation = value;
					OnPropertyChanged("IsItPossibleToCompleteConferenceActiveConsultation");
				}
			}
		}

		#region ConsultCall

		/// <summary>
		/// False in silent monitoring and coaching. Otherwise true when either a two-step transfer
		/// or a two-step conference can start.
		/// </summary>
		public virtual bool IsItPossibleToConsultCall
		{
			get { return isItPossibleToConsultCall; }
			set
			{
				if (isItPossibleToConsultCall != value)
				{
					isItPossibleToConsultCall = value;
					OnPropertyChanged("IsItPossibleToConsultCall");
				}
			}
		}

		public virtual bool IsItPossibleToAlternate
		{
			get { return isItPossibleToAlternate; }
			set
			{
				if (isItPossibleToAlternate != value)
				{
					isItPossibleToAlternate = value;
					OnPropertyChanged("IsItPossibleToAlternate");
				}
			}
		}

		public virtual bool IsItPossibleToReconnect
		{
			get { return isItPossibleToReconnect; }
			set
			{
				if (isItPossibleToReconnect != value)
				{
					isItPossibleToReconnect = value;
					OnPropertyChanged("IsItPossibleToReconnect");
				}
			}
		}

		/// <summary>
		/// Depends on the call state and on whether another call on the same media is dialing or
		/// starting a consultation.
		/// </summary>
		public virtual bool IsItPossibleToResume
		{
			get { return isItPossibleToResume; }
			set
			{
				if (isItPossibleToResume != value)
				{
					isItPossibleToResume = value;
					OnPropertyChanged("IsItPossibleToResume");
				}
			}
		}
		#endregion ConsultCall

		#region InteractionMute

		public virtual bool IsItPossibleToMuteOn
		{
			get { return isItPossibleToMuteOn; }
			set
			{
				if (isItPossibleToMuteOn != value)
				{
					isItPossibleToMuteOn = value;
					OnPropertyChanged("IsItPossibleToMuteOn");
				}
			}
		}

		public virtual bool IsItPossibleToMuteOff
		{
			get { return isItPossibleToMuteOff; }
			set
			{
				if (isItPossibleToMuteOff != value)
				{
					isItPossibleToMuteOff = value;
					OnPropertyChanged("IsItPossibleToMuteOff");
				}
			}
		}


		#endregion InteractionMute

		#region InitiateIM

		public virtual bool IsItPossibleToInitiateIM
		{
			get { return isItPossibleToInitiateIM; }
			set
			{
				if (isItPossibleToInitiateIM != value)
				{
					isItPossibleToInitiateIM = value;
					OnPropertyChanged("IsItPossibleToInitiateIM");
				}
			}
		}

		#endregion InitiateIM

		#region Recording

		/// <summary>
		/// Stored in the base class. SetRecordingState writes it together with
		/// IsCallRecordingSessionActive.
		/// </summary>
		public virtual bool IsCallRecording
		{
			get { return base.IsCallRecording; }
			set { base.IsCallRecording = value; }
		}

		public virtual bool IsCallRecordingSessionActive
		{
			get
			{
				return isCallRecordingSessionActive;
			}
			set
			{
				// The check goes through the property, which returns the same field.
				if (IsCallRecordingSessionActive != value)
				{
					isCallRecordingSessionActive = value;
					OnPropertyChanged("IsCallRecordingSessionActive");
				}
			}
		}

		public virtual bool IsScreenRecording
		{
			get
			{
				return isScreenRecording;
			}
			set
			{
				if (isScreenRecording != value)
				{
					isScreenRecording = value;
					OnPropertyChanged("IsScreenRecording");
				}
			}
		}

		public virtual bool IsItPossibleToRecordCall
		{
			get { return isItPossibleToRecordCall; }
			set
			{
				if (isItPossibleToRecordCall != value)
				{
					isItPossibleToRecordCall = value;
					OnPropertyChanged("IsItPossibleToRecordCall");
				}
			}
		}

		public virtual bool IsItPossibleToStopRecordCall
		{
			get { return isItPossibleToStopRecordCall; }
			set
			{
				if (isItPossibleToStopRecordCall != value)
				{
					isItPossibleToStopRecordCall = value;
					OnPropertyChanged("IsItPossibleToStopRecordCall");
				}
			}
		}

		#endregion Recording

		#region Consult
		public virtual bool IsConsultCall
		{
			get { return isConsultCall; }
			set
			{
				if (isConsultCall != value)
				{
					isConsultCall = value;
					OnPropertyChanged("IsConsultCall");
				}
			}
		}

		#endregion Consult

		#endregion Possibles

		public bool IsItPossibleToCleanUpESDKContext { get; set; }

		#region IsMonitored
		/// <summary>
		/// UpdateActionPossibles writes the masked value back through this setter. After monitoring
		/// stops, the field stays false until the next Update rebuilds it.
		/// </summary>
		public bool IsMonitored
		{
			get { return isCallMonitored; }
			set
			{
				if (isCallMonitored != value)
				{
					isCallMonitored = value;
					OnPropertyChanged("IsMonitored");
				}
			}
		}

		/// <summary>
		/// Starts true. It is cleared when this supervisor's visibility or the party count rules
		/// out barge-in.
		/// </summary>
		private bool isItPossibleToSwitchToBargeIn = true;
		public bool IsItPossibleToSwitchToBargeIn
		{
			get { return isItPossibleToSwitchToBargeIn; }
			set
			{
				if (isItPossibleToSwitchToBargeIn != value)
				{
					isItPossibleToSwitchToBargeIn = value;
					OnPropertyChanged("IsItPossibleToSwitchToBargeIn");
				}
			}
		}

		private bool isItPossibleToSwitchToCoaching = true;
		public bool IsItPossibleToSwitchToCoaching
		{
			get { return isItPossibleToSwitchToCoaching; }
			set
			{
				if (isItPossibleToSwitchToCoaching != value)
				{
					isItPossibleToSwitchToCoaching = value;
					OnPropertyChanged("IsItPossibleToSwitchToCoaching");
				}
			}
		}

		public bool IsItPossibleToSwitchToMute
		{
			get
			{
				return isItPossibleToSwitchToMute;
			}
			set
			{
				if (isItPossibleToSwitchToMute != value)
				{
					isItPossibleToSwitchToMute = value;
					OnPropertyChanged("IsItPossibleToSwitchToMute");
				}
			}
		}

		public bool HasBeenCoached
		{
			get { return hasBeenCoached; }
			set
			{
				if (hasBeenCoached != value)
				{
					hasBeenCoached = value;
					OnPropertyChanged("HasBeenCoached");
				}
			}
		}

		#endregion

		/// <summary>
		/// One-shot guard, so each interaction sends at most one auto-answer.
		/// </summary>
		private bool autoAnswerAlreadyExecuted = false;

		private bool isItPossibleToConsult;

		private bool isItPossibleToInsertStandardResponse;

		/// <summary>
		/// Set only by the disaster-recovery handler. After that, Update returns before applying
		/// events and UpdateActionPossibles returns before computing.
		/// </summary>
		private bool isInteractionStacked;

		private bool IsInteractionStacked
		{
			get { return isInteractionStacked; }
			set
			{
				if (isInteractionStacked != value)
				{
					isInteractionStacked = value;
					OnPropertyChanged("IsInteractionStacked");
				}
			}
		}

		/// <summary>
		/// Set when the first auto-close block queues a close. It stops both auto-close blocks in
		/// Update on later events.
		/// </summary>
		private bool isAlreadyAutoClosed;

		private Thread threadAutoAnswerConsultCall;

		/// <summary>
		/// Tracks whether ActiveChannel.Closed is hooked, so Update hooks it once and Release
		/// unhooks it.
		/// </summary>
		private bool subscribeActiveChannel = false;

		private bool wasConnected = false;

		public bool IsSIPClusterMedia
		{
			get { return mediaVoice != null && mediaVoice.IsSIPCluster; }
		}

		public virtual bool HasAnotherChildInteractionNonIdle()
		{
		    // This is true when any child voice interaction is still non-idle.
		    return ChildInteractions.Cast<IInteraction>().Where(interaction => (interaction as IInteractionVoice) != null && interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.IsNonIdle()).Count() > 0;
		}

		/// <summary>
		/// Builds a formatter for one party. It is an agent formatter when the configuration lookup
		/// finds a person, and otherwise a plain party formatter with the party's name. A missing
		/// call, a null party or an unidentified party gives an empty plain formatter. The lookup
		/// runs on the caller's thread, unlike the queued lookups in Update.
		/// </summary>
		public override IFormattedObject EvaluateParty(IParty party)
		{
			if ((EntrepriseInteractionCurrent != null) && (party != null) && party.IsIdentified)
			{
				ResultPerson party3 = container.Resolve<IEvaluateVoiceParty2>().EvaluteParty(party, InteractionId, EntrepriseInteractionCurrent.Id, mediaVoice);
				if (party3.CfgPerson != null)
				{
					try
					{
						var formattedCfgAgent = container.Resolve<IFormattedCfgAgent>();
						formattedCfgAgent.RelatedInteraction = this;

						formattedCfgAgent.LastName = party3.CfgPerson.LastName;
						formattedCfgAgent.FirstName = party3.CfgPerson.FirstName;
						formattedCfgAgent.EmployeeId = party3.CfgPerson.EmployeeID;
						formattedCfgAgent.UserName = party3.CfgPerson.UserName;

						return formattedCfgAgent;
					}
					catch (Exception ex)
					{
						// If filling the agent formatter fails, the plain formatter with the
						// party's name is returned instead.
						log.Warn("EvaluateParty, Party:'" + party.Name + "', Exception", ex);

						IFormattedParty fParty = container.Resolve<IFormattedParty>();
						fParty.RelatedInteraction = this;

						fParty.DisplayName = party.Name;
						return fParty;
					}
				}

				IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
				formattedParty.RelatedInteraction = this;

				formattedParty.DisplayName = party.Name;

				return formattedParty;
			}

			IFormattedParty formattedParty2 = container.Resolve<IFormattedParty>();
			formattedParty2.RelatedInteraction = this;

			return formattedParty2;
		}

		/// <summary>
		/// Returns the first Party whose Name matches exactly, or null. Update calls it with a real
		/// name or an "UnidentifiedPartyN" key.
		/// </summary>
		private Party GetPartyByName(string name)
		{
			foreach (Party item in Parties)
			{
				if (item.Name == name)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// Only T-Server events are read. A missing or empty "GSIP_RECORD" counts as "OFF".
		/// </summary>
		private void UpdateRecordingState(IMessage msg)
		{
		    if (msg == null) return;
		    String recordingState = null;
		    // Only T-Server events are examined. Any other message is only logged.
		    var tServerEvent = msg as TServerEvent;
		    if (tServerEvent != null)
		    {
		        log.DebugFormat("[UpdateActiveRecording] Event {0} filtered for recording state proicessing", msg != null ? msg.Name : "null");

                if (tServerEvent.UserData != null)
		        {
		            recordingState = tServerEvent.UserData.GetAsString("GSIP_RECORD");
		        }
		        if (string.IsNullOrEmpty(recordingState))
		        {
		            recordingState = "OFF";
		        }

                log.DebugFormat("[UpdateActiveRecording] {0}", (recordingState != null ? recordingState : "off"));

                SetRecordingState(recordingState);
		    }
		    else
		    {
		        log.DebugFormat("[UpdateActiveRecording] No UserData found on event '{0}'", msg != null ? msg.Name : "null");
		    }
		}

		private void SetRecordingState(string recordingState)
		{
			// An empty state stops recording only when the absence-based indicator option is on.
			// Otherwise the state is kept.
			if (string.IsNullOrEmpty(recordingState))
			{
				// For Avaya-CM and Avaya-MLS, we need to stop only via the KV-list OFF. For all else, make use of KV-list Absence as stopping recording indicator.
				if (CoreOptions.Default.StopRecordingIndicatorByKVAbsence)
				{
					IsCallRecordingSessionActive = false;
					IsCallRecording = false;
				}

				return;
			}

			// "on" means recording and session active, "paused" means session active but not
			// recording, and "off" means neither. Other values are ignored.
			switch (recordingState.ToLowerInvariant())
			{
				case "on":
					IsCallRecording = true;
					IsCallRecordingSessionActive = true;
					break;
				case "off":
					IsCallRecordingSessionActive = false;
					IsCallRecording = false;
					break;
				case "paused":
					IsCallRecordingSessionActive = true;
					IsCallRecording = false;
					break;
			}
		}

		/// <summary>
		/// Applies one enterprise interaction event. A null envelope, header or body is logged and
		/// ignored. On the UI thread it runs base.Update and rebuilds the party lists, status and
		/// idle flag. It asks the other voice interactions to recompute, then computes this call's
		/// actions, visual state, auto-answer and sounds, and queues deferred auto-close actions.
		/// </summary>
		public override void Update(IEnvelope<IEnterpriseInteraction> tsp)
		{
			if (tsp == null)
			{
				log.WarnFormat("Update - tsp is null {0}", this);
				return;
			}

			if (tsp.Header == null)
			{
				log.WarnFormat("Update - tsp.Header is null {0}", this);
				return;
			}

			if (tsp.Body == null)
			{
				log.WarnFormat("Update - tsp.Body is null {0}", this);
				return;
			}
			// Filled from the context manager and applied as ParentIWCallbackId after the event is
			// handled.
			String sIdParentCallbackParent = null;

			// Events can arrive on a non-UI thread. The call is re-entered synchronously on the
			// WPF dispatcher at Send priority, so all party, state and property changes below run
			// on the UI thread.
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				// Invoke is synchronous, so the event is fully applied on the UI thread before
				// this call returns. The outer call then skips the else branch but still reaches
				// the callback and auto-close code below, where sIdParentCallbackParent is still
				// null.
				System.Windows.Application.Current.Dispatcher.Invoke(
					System.Windows.Threading.DispatcherPriority.Send,
					(OnEntrepriseInteractionEventDelegate)Update, tsp);
			}
			else
			{
				// A log tag for this event, such as "[Event:Name[ref]]", appended to the party
				// debug lines.
				String msg = "[Event:None]";
				Object referenceID = "None";

				bool isUserEventLCTParties = false;
				bool useLocationOnUserEvent = true;

				// This local, not the field of the same name, collects suspensions for this event.
				// It sets VisualState and IsPartySuspended at the end.
				bool isPartySuspended = false;
				if (tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.msg != null)
				{
					if (tsp.Header.CurrentContext.msg.Contains("ReferenceID"))
					{
						referenceID = tsp.Header.CurrentContext.msg["ReferenceID"];
					}

					msg = string.Format("[Event:{0}[{1}]]", tsp.Header.CurrentContext.msg.Name, referenceID);

					// For a user event carrying LCTPartiesLength, useLocationOnUserEvent ends
					// false when the event lists no parties or its first party has a location. For
					// example, a length of 2 with "LCTParty0_location" gives false. The flag only
					// decides whether a PotentialAgent mark is dropped.
					if (tsp.Header.CurrentContext.msg.Name == "EventUserEvent")
					{
						if (tsp.Header.CurrentContext.msg.Contains("Extensions"))
						{
							var kvColl = tsp.Header.CurrentContext.msg["Extensions"] as PsdkKeyValueCollection;
							if (kvColl != null && kvColl.ContainsKey("LCTPartiesLength"))
							{
								isUserEventLCTParties = true;
								int lctPartiesLength = kvColl.GetAsInt("LCTPartiesLength");
								msg = string.Format("[Event:{0}[{1}][LCTPartiesLength:{2}]]", tsp.Header.CurrentContext.msg.Name, referenceID, lctPartiesLength);
								if (lctPartiesLength > 0 && kvColl.ContainsKey("LCTParty0_location"))
								{
									useLocationOnUserEvent = false;
								}
								if (lctPartiesLength == 0)
								{
									useLocationOnUserEvent = false;
								}
							}
						}
					}
				}

				// After a disaster-recovery switch marks this interaction as stacked, no further
				// event changes it. The base update is skipped too.
				if (IsInteractionStacked)
				{
					return;
				}

				// The base class applies the event first. The code below reads the updated
				// EntrepriseInteractionCurrent and UserData.
				base.Update(tsp);

				// A callback parent id found in the context manager under the correlator is used
				// once, then removed. It is applied at the end of Update.
				var parentCallbackIdFromEvt = HasParentCallback;

				if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
				{
					var contextMgr = container.Resolve<IContextManager>();
					sIdParentCallbackParent = contextMgr.GetContext(tsp.Header.CorrelatorData, "ParentIWCallbackId") as string;
					if (!string.IsNullOrEmpty(sIdParentCallbackParent))
					{
						log.Debug("[.Callback.] Created from Callback Interaction(id: " + sIdParentCallbackParent + ")");
						parentCallbackIdFromEvt = true;
						contextMgr.RemoveContext(tsp.Header.CorrelatorData, "ParentIWCallbackId");
					}
				}

				if (tsp.Body.Owner != null)
				{
					// The owner's devices are copied for this event. An event without an owner is
					// logged and leaves Device as it was.
					Device = tsp.Body.Owner.Device;
				}
				else
				{
					log.ErrorFormat("Receive an event with no owner {0}", this);
				}

				if (EntrepriseInteractionCurrent != null)
				{
				    // Hooked once per interaction, so a closing channel stops the ringing sound.
				    if (!subscribeActiveChannel && EntrepriseInteractionCurrent.ActiveChannel != null)
				    {
				        EntrepriseInteractionCurrent.ActiveChannel.Closed += ActiveChannel_Closed;
				        subscribeActiveChannel = true;
				    }

				    // Recording state is read from events only when active recording is allowed by
				    // both tasks and the recording type is MSML. Consulted calls are included only
				    // when the option asks for them.
				    if (((ConfigOptions)CoreOptions.Default).Task["InteractionWorkspace.ActiveRecording.canUse"] && ((ConfigOptions)CoreOptions.Default).Task["InteractionWorkspace.Voice.canMonitorRecording"]
				        && VoiceOptions.Default.ActiveVoiceRecordingType.Equals("MSML", StringComparison.InvariantCultureIgnoreCase))
				    {
				        // Check profile-setting to record consults or not
				        if (EntrepriseInteractionCurrent.Profile != ProfileType.Consulted || VoiceOptions.Default.ActiveRecordingConsultCalls)
				        {
				            if (CoreOptions.Default.IsActiveRecordingEvent(tsp.Header.CurrentContext.msg.Id))
				            {
				                UpdateRecordingState(tsp.Header.CurrentContext.msg);
				            }
				        }
				    }
					// Children and calls that are connected, held or dialing stop being pending. A
					// completed callback-born call becomes pending again.
					if (IsChildInteraction || this.EntrepriseInteractionCurrent.State == InteractionStateType.Connected || this.EntrepriseInteractionCurrent.State == InteractionStateType.Held || this.EntrepriseInteractionCurrent.State == InteractionStateType.Dialing)
						this.IsPending = false;
					else if (parentCallbackIdFromEvt && this.EntrepriseInteractionCurrent.State == InteractionStateType.Completed)
					{
						log.Debug("[.Callback.] Update()... " + InteractionId + " HasParentCallback + State = Ended... set IsPending back to TRUE");
						this.IsPending = true;
					}
					if (InteractionStateType.Connected == EntrepriseInteractionCurrent.State || InteractionStateType.OfferedOutbound == EntrepriseInteractionCurrent.State)
					{
						// The first connect time is stored once and never overwritten.
						if (!UserData.ContainsKey("EstablishedDateTime"))
						{
							// The timestamp is local time and is written only once.
							UserData["EstablishedDateTime"] = System.DateTime.Now;
						}
					}

					// A search is needed for a connected call with no callback parent. It is also
					// needed for one with a callback parent when the context reports Error. The
					// attached key IW_WebcallbackInteractionId then names the parked parent
					// callback.
					bool needSearchCallbackOnContextError = false;
					IInteraction parentCallback = null;

					if (!HasParentCallback && InteractionStateType.Connected.Equals(EntrepriseInteractionCurrent.State))
					{
						log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = false && State = Connected... search for IW_WebcallbackInteractionId in AttachedData");
						log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = false && State = Connected... ContextState = " + tsp.Header.CurrentContext.ContextState);
						needSearchCallbackOnContextError = true;
					}
					else if (HasParentCallback && InteractionStateType.Connected.Equals(EntrepriseInteractionCurrent.State))
					{
						if (ContextStateType.Error.Equals(tsp.Header.CurrentContext.ContextState))
						{
						    log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = true && State = Connected && ContextState = Error... an error occures... check that parentCallback is not there...");
							parentCallback = interactionManager.GetInteractionById(ParentIWCallbackId);
							if (parentCallback == null)
							{
								log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = true && State = Connected && ContextState = Error... an error occures... parentCallback is not there... search for IW_WebcallbackInteractionId in AttachedData");
								needSearchCallbackOnContextError = true;
							}
							else
							{
								log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = true && State = Connected && ContextState = Error... an error occures... parentCallback is there... (state = " + parentCallback.State + ")... but search for IW_WebcallbackInteractionId in AttachedData anyway !!");
								needSearchCallbackOnContextError = true;
							}
						}
						else
						{
							log.Debug("[.Callback.] " + InteractionId + " HasParentCallback = true && State = Connected... BUT ContextState != Error... " + tsp.Header.CurrentContext.ContextState);
						}
					}
					if (needSearchCallbackOnContextError)
					{
						var paretCallbackId = GetAttachedData("IW_WebcallbackInteractionId") as string;
						log.Debug("[.Callback.] ID= " + EntrepriseInteractionCurrent.Id + " try to get ParentCallbackId in Attached Data... AD[IW_WebcallbackInteractionId] = " + paretCallbackId);
						if (!string.IsNullOrEmpty(paretCallbackId))
						{
							// When the parent callback interaction is gone, it is pulled now. When
							// it is still there, an IW_WebcallbackError entry is added to UserData
							// instead.
							if (parentCallback == null)
							{
								log.Debug("[.Callback.] ID= " + EntrepriseInteractionCurrent.Id + " and parentCallback = null >> run InteractionCallbackPullParent [IW_WebcallbackInteractionId] = " + paretCallbackId);
								PullParkedParentCallbackId(paretCallbackId);
							}
							else
							{
								log.Debug("[.Callback.] ID= " + EntrepriseInteractionCurrent.Id + " and parentCallback != null >> add IWWebcallbackError to UserData to run InteractionCallbackPullParent later...");
								UserData.Add("IW_WebcallbackError", "ERROR");
							}
						}
					}
					// For message id 63, an InvalidDestination or InvalidNumber state raises the
					// matching warning alert for this case.
					if (tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.msg != null && 63 == tsp.Header.CurrentContext.msg.Id)
					{
						if (InteractionStateType.InvalidDestination.Equals(EntrepriseInteractionCurrent.State))
						{
							container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId) { Id = "Warning.Party.Busy", Target = "Text", Parameters = new object[0] });
						}
						else if (InteractionStateType.InvalidNumber.Equals(EntrepriseInteractionCurrent.State))
						{
							container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId) { Id = "Warning.Party.Busy.SitInvalidnum", Target = "Text", Parameters = new object[0] });
						}
					}

					PSDKEventType psdkEventType = PSDKEventType.Unknown;

					// OtherDN names the party that the listen disconnect and reconnect events
					// apply to.
					var otherDN = tsp.Body["OtherDN"] != null ? tsp.Body["OtherDN"].ToString() : null;
					IMessage currentMsg = null;
					if (tsp.Header.CurrentContext.msg != null)
					{
						currentMsg = tsp.Header.CurrentContext.msg;
						if (tsp.Header.CurrentContext.msg.Name == "EventListenDisconnected")
						{
							psdkEventType = PSDKEventType.EventListenDisconnected;
						}
						else if (tsp.Header.CurrentContext.msg.Name == "EventListenReconnected")
						{
							psdkEventType = PSDKEventType.EventListenReconnected;
						}
					}

					var mediaTypeIsInbound = MediaDirectionType.Inbound.Equals(EntrepriseInteractionCurrent.IdType.Direction);

					// Keyed by party name, or by an "UnidentifiedPartyN" key. It holds this
					// event's non-owner parties that pass the filters below. Existing Party
					// objects missing from it are candidates for removal.
					var entrepriseParties = new Dictionary<string, IParty>();

					// With NETANN recording, the recorded flag is rebuilt from the record party on
					// each event. Monitoring flags are always rebuilt.
					if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("NETANN", StringComparison.InvariantCultureIgnoreCase))
					{
						// Monitoring flags are rebuilt from this event's parties on every event.
						isCallRecorded = false;
					}
					isCallMonitored = false;
					isSilentMonitoringNew = false;
					isCallMonitoredByMe = false;

					int unidentifiedPartyIndex = 0;

					List<Party> partiesNew = new List<Party>();

					int iAddedPartyRangeMin = 2;

					// For recording
					foreach (var item in EntrepriseInteractionCurrent.Parties)
					{
						if (item.Name == "gcti::record")
						{
							isCallRecorded = true;
							// A recording party adds one leg to the call. When it is present, the
							// party-count threshold rises from 2 to 3, so silent supervisors are
							// still hidden only when more than the normal legs are present.
							iAddedPartyRangeMin = 3;
						}
					}
					// The identified parties created in this event. The queued lookup reads it for
					// the agent lookup and then clears it.
					IDictionary<IParty, Party> lookupParties = new Dictionary<IParty, Party>();

					foreach (var p in EntrepriseInteractionCurrent.Parties)
					{
						base.DisplayParty("", p);

						if (mediaTypeIsInbound)
						{
							// The phone number is taken from the identified originator on inbound
							// calls and from the identified target on outbound ones. With several
							// matches the last one wins.
							if (p.IsIdentified && p.PartyType == PartyInfoType.Originator)
							{
								PhoneNumber = p.Name;
							}
						}
						else
						{
							if (p.IsIdentified && p.PartyType == PartyInfoType.Target)
							{
								PhoneNumber = p.Name;
							}
						}

						// On Cisco any non-owner supervisor counts as silent monitoring. Elsewhere
						// only silent or monitoring-only visibility does.
						if (!(p.IsOwner) && p.Role != null && (p.Role.RoleProfile == PartyType.Supervisor))
						{
							if (isCiscoCallManager)
							{
								isSilentMonitoringNew = true;
							}
							else
							{
								if (p.Role.Visibility == Visibility.SilentMonitoring || p.Role.Visibility == Visibility.MonitoringOnly)
								{
									isSilentMonitoringNew = true;
								}
							}
						}

						if (!(p.Name == "gcti::record"))
						{
							// With the team-lead task, an owner party that is a supervisor means
							// this agent is monitoring the call. A visible supervisor role also
							// marks the call as monitored.
							if (VoiceOptions.Default.Task["InteractionWorkspace.TeamLead.canUse"] && p.IsOwner)
							{
								if (p.PartyType == PartyInfoType.Supervisor)
								{
									isCallMonitoredByMe = true;
								}
								if ((p.Role != null) && (p.Role.RoleProfile == PartyType.Supervisor))
								{
									isCallMonitoredByMe = true;
									if (p.Role.Visibility != Visibility.SilentMonitoring &&
										  p.Role.Visibility != Visibility.MonitoringOnly)
									{
										isCallMonitored = true;
									}
								}
								if (isCallMonitoredByMe && p.Role != null)
								{
									// On Cisco a held call means this supervisor is coaching.
									// Otherwise the supervisor is silently monitoring and may
									// switch to coaching.
									if (isCiscoCallManager)
									{
										if (EntrepriseInteractionCurrent.State == InteractionStateType.Held)
										{
											this.MonitoringMode = SupervisorMode.Coaching;

											IsItPossibleToSwitchToMute = true;
											IsItPossibleToSwitchToCoaching = false;

											HasBeenCoached = true;

										}
										else
										{
											IsItPossibleToSwitchToMute = false;
											IsItPossibleToSwitchToCoaching = true;

											MonitoringMode = SupervisorMode.SilentMonitoring;
										}
									}
									else
									{
										// Visibility sets the mode. MonitoringAndCoachingAllowed
										// means barge-in and CoachingOnly means coaching, and both
										// allow switching to mute. The two silent visibilities
										// mean silent monitoring.
										switch(p.Role.Visibility)
										{
											case Visibility.MonitoringAndCoachingAllowed:
												IsItPossibleToSwitchToMute = true;
												IsItPossibleToSwitchToBargeIn = IsItPossibleToSwitchToCoaching = false;
												this.MonitoringMode = SupervisorMode.BargeIn;
												break;
											case Visibility.CoachingOnly:
												IsItPossibleToSwitchToMute = true;
												IsItPossibleToSwitchToBargeIn = IsItPossibleToSwitchToCoaching = false;
												this.MonitoringMode = SupervisorMode.Coaching;
												HasBeenCoached = true;
												break;
											case Visibility.MonitoringOnly:
											case Visibility.SilentMonitoring:
												IsItPossibleToSwitchToMute = false;
												// Switching to silent monitoring records, on SIP,
												// which mode can be resumed. An existing silent mode
												// is left unchanged.
												if (MonitoringMode != SupervisorMode.SilentMonitoring)
												{
													IsItPossibleToSwitchToBargeIn = isSIP && (MonitoringMode == SupervisorMode.BargeIn || MonitoringMode == SupervisorMode.Whisper);
													IsItPossibleToSwitchToCoaching = isSIP && MonitoringMode == SupervisorMode.Coaching;
													MonitoringMode = SupervisorMode.SilentMonitoring;
												}
												break;
										}
									}
								}
							}

							// A supervisor with no role, or with a visible role, marks the call as
							// monitored. For example, a silent supervisor on a call with 3 legs
							// and no recorder exceeds the threshold of 2, so it is left out of the
							// party lists.
							if (p.PartyType == PartyInfoType.Supervisor)
							{
								if (p.Role == null)
								{
									isCallMonitored = true;
								}
								else if (p.Role.Visibility != Visibility.SilentMonitoring && p.Role.Visibility != Visibility.MonitoringOnly)
								{
									isCallMonitored = true;
								}
								else if (EntrepriseInteractionCurrent.Parties.Length > iAddedPartyRangeMin ||
										State == InteractionStateType.Release || State == InteractionStateType.Completed)
								{
									continue;
								}
							}

							// The owner party, the agent's own DN, never gets a Party object.
							if (!p.IsOwner)
							{
								string key = p.Name;
								if (!p.IsIdentified)
								{
									// Unidentified parties are keyed by their position among this
									// event's unidentified parties, for example
									// "UnidentifiedParty0" and "UnidentifiedParty1". A later event
									// matches them to existing Party objects by that key.
									key = "UnidentifiedParty" + unidentifiedPartyIndex;
									unidentifiedPartyIndex++;
								}

								entrepriseParties.Add(key, p);
								// An existing Party is reused when its name matches, so its flags
								// and formatted object survive from one event to the next.
								var party = GetPartyByName(key);
								if (party == null)
								{
									party = new Party();
									party.Name = key;

									party.ListenDisconnected = false;
									// A party starts as identified. The unidentified branch below
									// sets it to false.
									party.IsIdentified = true;
									if ((p.PartyType == PartyInfoType.Supervisor) ||
										  (p.Role != null && p.Role.RoleProfile == PartyType.Supervisor))
									{
										party.IsSupervisor = true;
										party.Visibility = p.Role != null ? p.Role.Visibility : Visibility.NotSet;
									}
									else
									{
										party.IsSupervisor = false;
										party.Visibility = Visibility.NotSet;
									}

									if (p.Context != null && !string.IsNullOrEmpty(p.Context.Location))
									{
										party.Location = p.Context.Location;
									}
									if (p.IsIdentified)
									{
										// Identified parties are queued for an agent lookup. Their
										// display name is the raw name until that lookup finishes.
										lookupParties.Add(p, party);

										IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
										formattedParty.RelatedInteraction = this;

										party.FormattedObject = formattedParty;
										formattedParty.DisplayName = p.Name;
										party.PartyInfoType = p.PartyType;
										party.Interaction = this;

										partiesNew.Add(party);

										// The party goes into Parties now and into
										// InteractionParties only after the context commands have
										// run.
										Parties.Add(party);

										if (party.FormattedObject is IFormattedPartyInformation)
										{
											(party.FormattedObject as IFormattedPartyInformation).RelatedInteraction = this;
										}

										if (log.IsDebugEnabled)
										{
											log.DebugFormat("[Party] Add Party: {0}[{1}] {2}, {3}", party.Name, party.FormattedObject.FormattedString, msg, this);
										}
									}
									else
									{
										IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
										formattedParty.RelatedInteraction = this;

										party.FormattedObject = formattedParty;
										party.PartyInfoType = p.PartyType;
										party.Interaction = this;

										party.IsIdentified = false;

										partiesNew.Add(party);

										Parties.Add(party);

										log.DebugFormat("[Party] Add Unidentified Party: {0}[{1}] {2}, {3}", party.Name, party.FormattedObject.FormattedString, msg, this);
									}
								}
								else
								{
									// An existing party that is identified but still Unknown may
									// be retried as an agent if an earlier lookup marked it.
									if (p.IsIdentified && party.InteractionPartyType == InteractionPartyType.Unknown)
									{
										bool refreshAgentAssociationAsync = true;
										// A party marked "PotentialAgent" by an earlier lookup is
										// looked up again once its location is known. The retry
										// runs on the serial async publisher.
										if (party.UserData.ContainsKey("PotentialAgent"))
										{
											if (p.Context != null && !string.IsNullOrEmpty(p.Context.Location))
											{
												refreshAgentAssociationAsync = false;
												asyncDelegatePublisher.Handle(
													delegate()
													{
														try
														{
															// The party may have been resolved by an earlier
															// queued lookup, so the retry stops here.
															if (party.InteractionPartyType != InteractionPartyType.Unknown)
																return;

															if (party.UserData != null && party.UserData.ContainsKey("PotentialAgent"))
															{
																if (log.IsDebugEnabled)
																{
																	log.DebugFormat("[Party][Refresh] Try to refresh {0} {1}", party.Name, this);
																}
																var party3 = container.Resolve<IEvaluateVoiceParty2>().EvaluteParty(p, InteractionId, EntrepriseInteractionCurrent.Id, mediaVoice);
																if (party3.CfgPerson != null)
																{
																	var formattedCfgAgent = container.Resolve<IFormattedCfgAgent>();
																	formattedCfgAgent.RelatedInteraction = this;

																	formattedCfgAgent.LastName = party3.CfgPerson.LastName;
																	formattedCfgAgent.FirstName = party3.CfgPerson.FirstName;
																	formattedCfgAgent.EmployeeId = party3.CfgPerson.EmployeeID;
																	formattedCfgAgent.UserName = party3.CfgPerson.UserName;

																	party.AssociatedAgent = party3.CfgPerson;

																	var fObject = (IFormattedObject)null;
																	if (party.FormattedObject != null)
																	{
																		fObject = party.FormattedObject;
																	}

																	// The agent formatter replaces the old one. The old
																	// one is removed from the view and released.
																	party.FormattedObject = formattedCfgAgent;
																	party.InteractionPartyType = InteractionPartyType.Agent;

																	FormattedInteractionVoice.AddParty(party.FormattedObject);
																	if (fObject != null)
																	{
																		FormattedInteractionVoice.RemoveParty(fObject);
																		fObject.Release();
																	}

																	if (log.IsDebugEnabled)
																	{
																		log.DebugFormat("[Party][Refresh] {0}/{1} is party Agent {2} {3}", p.Name, party.AssociatedAgent.DBID, msg, this);
																	}

																	if (party.UserData != null && party.UserData.ContainsKey("PotentialAgent"))
																	{
																		party.UserData.Remove("PotentialAgent");
																	}
																}

																// After the retry the mark is removed whether or not
																// an agent was found, so each party is retried only
																// once.
																if (party.UserData != null && party.UserData.ContainsKey("PotentialAgent"))
																{
																	party.UserData.Remove("PotentialAgent");
																	if (log.IsDebugEnabled)
																	{
																		log.DebugFormat("[Party][Refresh] {0} is not definitly party Agent {1} {2}", p.Name, msg, this);
																	}
																}
															}
														}
														catch (Exception e)
														{
															log.Error("[Party][Refresh] Exception", e);
														}
													}
												);
											}

											if (refreshAgentAssociationAsync && party.UserData.ContainsKey("PotentialAgent"))
											{
												if (isUserEventLCTParties == true)
												{
													// When an LCT-parties user event carries no
													// location, the party cannot be resolved later, so
													// the potential-agent mark is dropped.
													if (useLocationOnUserEvent)
													{
														party.UserData.Remove("PotentialAgent");
														if (log.IsDebugEnabled)
														{
															log.DebugFormat("[Party][Refresh] {0} is not definitly party Agent {1} {2} [No Location Feature]", p.Name, msg, this);
														}
													}
												}
											}
										}
									}

									// An existing party's type, location and supervisor flags
									// follow each event.
									party.PartyInfoType = p.PartyType;
									if (p.Context != null && !string.IsNullOrEmpty(p.Context.Location))
									{
										party.Location = p.Context.Location;
									}

									if (p.PartyType == PartyInfoType.Supervisor ||
							  (p.Role != null && p.Role.RoleProfile == PartyType.Supervisor))
									{
										party.IsSupervisor = true;
										party.Visibility = p.Role != null ? p.Role.Visibility : Visibility.NotSet;
									}
									else
									{
										party.IsSupervisor = false;
										party.Visibility = Visibility.NotSet;
									}
								}

								// On non-SIP switches, listen-disconnect state changes only
								// through the listen events, and only for the party named in
								// OtherDN. On SIP it mirrors the party's IsSuspended flag on every
								// event.
								if (!isSIP)
								{
									if (party.Name == otherDN)
									{
										switch (psdkEventType)
										{
											case PSDKEventType.EventListenDisconnected:
												isPartySuspended = true;
												party.ListenDisconnected = true;
												break;
											case PSDKEventType.EventListenReconnected:
												party.ListenDisconnected = false;
												break;
											default:
												break;
										}
									}
								}
								else
								{
									// On SIP the flag is copied from the switch on every event, so
									// reconnecting clears it with no separate event.
									party.ListenDisconnected = p.IsSuspended;

									if (p.IsSuspended)
									{
										isPartySuspended = true;
									}
								}
							}
						}
					}
					try
					{
						// ANI or DNIS fills the phone number only when no party provided one.
						if (string.IsNullOrEmpty(PhoneNumber))
						{
							if (MediaDirectionType.Inbound.Equals(EntrepriseInteractionCurrent.IdType.Direction))
							{
								string ani = tsp.Body["ANI"] as string;
								if (!string.IsNullOrEmpty(ani))
								{
									PhoneNumber = ani;
									if (log.IsDebugEnabled)
									{
										log.DebugFormat("Use the ANI {0} to determine the PhoneNummber,{1}", ani, this);
									}
								}
							}
							else
							{
								string dnis = tsp.Body["DNIS"] as string;
								if (!string.IsNullOrEmpty(dnis))
								{
									PhoneNumber = dnis;
									if (log.IsDebugEnabled)
									{
										log.DebugFormat("Use the DNIS {0} to determine the PhoneNummber,{1}", dnis, this);
									}
								}
							}
						}
					}
					catch (Exception e)
					{
						log.Error("PhoneNumber determination, exception", e);
					}

					// The property change is raised explicitly after State is assigned.
					State = EntrepriseInteractionCurrent.State;
					OnPropertyChanged("State");

					// Coaching status needs more legs than the threshold, or a coaching call type.
					if (EntrepriseInteractionCurrent.Parties.Length > iAddedPartyRangeMin && base.MonitoringMode == SupervisorMode.Coaching || GetIWCallType() == "Coaching")
					{
						FormattedInteractionVoice.SetInteractionStatusCoaching();
					}
					else if (base.MonitoringMode == SupervisorMode.SilentMonitoring)
					{
						FormattedInteractionVoice.SetInteractionStatusSilentMonitoring();
					}
					else
					{
						FormattedInteractionVoice.SetInteractionStatus(EntrepriseInteractionCurrent.IdType, EntrepriseInteractionCurrent.State, EntrepriseInteractionCurrent.Profile, IsMarkedConsultation);
					}

					// Any existing party that is missing from this event's parties is a candidate
					// for removal below.
					List<Party> partyRemovedUltimate = new List<Party>();

					foreach (var party in Parties)
					{
						IParty p3;
						if (!entrepriseParties.TryGetValue(party.Name, out p3))
						{
							partyRemovedUltimate.Add(party);
						}
					}
					// Context entries stored under the correlator are applied once and then
					// removed, so a repeated event with the same correlator does not apply them
					// again.
					if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
					{
						var contextManager = container.Resolve<IContextManager>();
						var routingBaseVoiceContext = contextManager.GetContext(tsp.Header.CorrelatorData, "RoutingBaseVoiceContext") as RoutingBaseVoiceContext;
						if (routingBaseVoiceContext != null)
						{
							EvaluateContextCommand(routingBaseVoiceContext, partiesNew);
							contextManager.RemoveContext(tsp.Header.CorrelatorData, "RoutingBaseVoiceContext");
						}

						var interactionVoiceContext = contextManager.GetContext(tsp.Header.CorrelatorData, "InteractionVoiceContext") as InteractionVoiceContext;
						if (interactionVoiceContext != null)
						{
							EvaluateContextCommand(interactionVoiceContext);
							contextManager.RemoveContext(tsp.Header.CorrelatorData, "InteractionVoiceContext");
						}
					}

					foreach (Party party2 in partiesNew)
					{
						try
						{
							Party party3 = null;
							foreach (Party party in partyRemovedUltimate)
							{
								// A newly added party that resolved to an agent and compares equal
								// to a vanished party replaces it. The old formatted object is
								// released.
								if (party2.InteractionPartyType == InteractionPartyType.Agent
									&& 0 == party.CompareTo(party2))
								{
									party3 = party;
								}
							}

							if (party3 != null)
							{
								log.DebugFormat("[Party] Remove Party: {0} {1}, {2}", party3.Name, msg, this);

								InteractionParties.Remove(party3);
								Parties.Remove(party3);

								partyRemovedUltimate.Remove(party3);
								FormattedInteractionVoice.RemoveParty(party3.FormattedObject);
								party3.FormattedObject.Release();
							}

							// Every new party reaches InteractionParties here, whether or not it
							// replaced a vanished party. An exception is logged and the loop moves
							// on to the next party.
							InteractionParties.Add(party2);
						}
						catch (Exception e)
						{
							log.Error("Can't add the party in the list of parties. Exception occurs", e);
						}
					}

					foreach (var pNone in partyRemovedUltimate)
					{
						var removeIt = true;
						if (InteractionParties.Contains(pNone))
						{
							var listTemp = InteractionParties.ToList();
							listTemp.Remove(pNone);
							// The last remaining party is kept so the view never goes empty,
							// unless it is a supervisor who is not coaching or barging in.
							if (listTemp.Count() == 0)
							{
								removeIt = false;
								if (pNone.IsSupervisor && pNone.Visibility != Visibility.MonitoringAndCoachingAllowed && pNone.Visibility != Visibility.CoachingOnly)
								{
									removeIt = true;
								}
							}
							else if (listTemp.Count() == 1)
							{
								var pOther = listTemp[0];
								if (pOther.IsSupervisor && pOther.Visibility != Visibility.MonitoringAndCoachingAllowed && pOther.Visibility != Visibility.CoachingOnly)
								{
									removeIt = false;
								}
							}
						}
						if (removeIt)
						{
							if (log.IsDebugEnabled)
							{
								log.DebugFormat("[Party] Remove Party: {0} {1} {2}", pNone.Name, msg, this);
							}
							InteractionParties.Remove(pNone);
							Parties.Remove(pNone);

							FormattedInteractionVoice.RemoveParty(pNone.FormattedObject);
							pNone.FormattedObject.Release();
						}
						else
						{
							if (log.IsDebugEnabled)
							{
								log.DebugFormat("[Party] Don't remove Party, it is ultimate: {0} {1} {2}", pNone.Name, msg, this);
							}
						}
					}

					if (log.IsDebugEnabled)
					{
						log.DebugFormat("[Party] Count:{0}{1} {2}", InteractionParties.Count, msg, this);
					}

					// Consultations never choose a customer party.
					if (EntrepriseInteractionCurrent.IsConsultCall() || isVirtualConsultCall)
					{
						isPossibleToEvaluateContactParty = false;
					}

					// Agent lookups for new parties and the contact-party evaluation run off the
					// UI thread, in order, through the publisher. lookupParties is cleared once
					// they finish.
					asyncDelegatePublisher.Handle(delegate()
					{
						try
						{
							if (log.IsDebugEnabled)
							{
								log.DebugFormat("[Party] Async ThreadLookupParties {0} {1}", msg, this);
							}

							foreach (var p3 in lookupParties.Keys)
							{
								ResultPerson person2 = null;
								log.DebugFormat("[Party] Async ThreadLookupParties {2} {0} {1}", msg, this, p3.Name);
								// EntrepriseInteractionCurrent is read when the queued lookup
								// runs, not when it was queued.
								person2 = container.Resolve<IEvaluateVoiceParty2>().EvaluteParty(p3, InteractionId,
																					   EntrepriseInteractionCurrent.Id, mediaVoice);
								var party = lookupParties[p3];
								if (person2.CfgPerson != null)
								{
									var formattedCfgAgent = container.Resolve<IFormattedCfgAgent>();
									formattedCfgAgent.RelatedInteraction = this;

									formattedCfgAgent.LastName = person2.CfgPerson.LastName;
									formattedCfgAgent.FirstName = person2.CfgPerson.FirstName;
									formattedCfgAgent.EmployeeId = person2.CfgPerson.EmployeeID;
									formattedCfgAgent.UserName = person2.CfgPerson.UserName;

									var fObject = party.FormattedObject;
									party.FormattedObject = formattedCfgAgent;
									party.AssociatedAgent = person2.CfgPerson;
									party.InteractionPartyType = InteractionPartyType.Agent;

									if (log.IsDebugEnabled)
									{
										log.DebugFormat("[Party] Party {0}/{1}[{2}] is agent party", p3.Name, party.AssociatedAgent.DBID, party.FormattedObject.FormattedString);
									}

									FormattedInteractionVoice.AddParty(party.FormattedObject);
									if (fObject != null)
									{
										fObject.Release();
									}
								}
								else if (person2.Type != ResultPersonType.Forbidden)
								{
									// A party that is not found as an agent, and not forbidden, is
									// marked "PotentialAgent" so a later event with a location can
									// retry the lookup. LCT-parties user events do not set this
									// mark.
									if (isUserEventLCTParties != true)
									{
										party.UserData["PotentialAgent"] = "true";
									}
								}
							}
							// Clearing the shared dictionary marks these parties as looked up.
							lookupParties.Clear();

							if (isPossibleToEvaluateContactParty)
							{
								var contactId = GetAttachedData("ContactId") as string;
								if (!string.IsNullOrEmpty(contactId))
								{
									if (isSIP)
									{
										// On SIP the evaluation is repeated on each event. It is
										// switched off only when a contact party was settled
										// during one of the listed message ids.
										if (EvaluateContactPartyForSIP(entrepriseParties) &&
											 (currentMsg != null) &&
											 (70 == currentMsg.Id || 69 == currentMsg.Id || 65 == currentMsg.Id ||
											  58 == currentMsg.Id || 59 == currentMsg.Id || 57 == currentMsg.Id))
										{
											log.DebugFormat("EvaluateContactPartyForSIP is finishing on {0},{1}",
																		currentMsg.Name, this);
											isPossibleToEvaluateContactParty = false;
										}
									}
									else
									{
										// On other switches the contact party is evaluated only
										// once.
										isPossibleToEvaluateContactParty = false;
										EvaluateContactParty(entrepriseParties);
									}
								}
							}
							// Run again after the lookups, so party type changes made by them are
							// taken into account.
							UpdateOutboundASMParties();
						}
						catch (Exception e)
						{
							log.Error("[Party] Async ThreadLookupParties Exception", e);
						}
					}
					);
					UpdateOutboundASMParties();
					// Consultations and supervisor sessions in silent monitoring or coaching are
					// shown as observer calls.
					if (IsMarkedConsultation || (base.MonitoringMode == SupervisorMode.SilentMonitoring) || (base.MonitoringMode == SupervisorMode.Coaching))
					{
						IsObserver = true;
					}
					else
					{
						IsObserver = false;
					}

					InteractionStateType interactionState = EntrepriseInteractionCurrent.State;
					bool isEndState;
					// The same end states as the disposition rule in UpdateActionPossibles decide
					// IsIdle.
					switch (interactionState)
					{
						case InteractionStateType.Idle:
						case InteractionStateType.Release:
						case InteractionStateType.Failure:
						case InteractionStateType.Completed:
							isEndState = true;
							break;
						default:
							isEndState = false;
							break;
					}
					bool isIdle = isEndState;
					// The disposition code's idle flag follows the end states, and a change is
					// signalled.
					if (DispositionCode != null && DispositionCode.IsIdle != isIdle)
					{
						DispositionCode.IsIdle = isIdle;
						OnPropertyChanged("DispositionCode");
					}
					IsIdle = isIdle;

					// Other voice interactions on the agent recompute their possible actions from
					// a fresh service query. Their Resume and similar rights depend on this call's
					// state.
					foreach (var itr in interactionManager.Interactions.ToArray())
					{
						var itrVoice = itr as IInteractionVoice;
						if (itrVoice != null)
						{
							if (itrVoice != this)
							{
								itrVoice.UpdateActionPossibles(true);
							}
						}
					}
				}

				if (EntrepriseInteractionCurrent != null)
				{
					if (State == InteractionStateType.OfferedOutbound || State == InteractionStateType.Ringing)
					{
						if (EntrepriseInteractionCurrent.PresentedInOriginator == null)
						{
							log.Debug("PresentedInOriginator is null");
						}
						else
						{
							DisplayParty("PresentedInOriginator", EntrepriseInteractionCurrent.PresentedInOriginator);
						}
					}

					if (EntrepriseInteractionCurrent.Customer == null)
					{
						log.Error("Customer is null");
					}
					else
					{
						DisplayParty("Customer", EntrepriseInteractionCurrent.Customer);
					}

					// The main party is the customer, replaced by PresentedInOriginator while the
					// call is offered outbound or ringing.
					IParty theMainPartyEsdk = EntrepriseInteractionCurrent.Customer;

					if (State == InteractionStateType.OfferedOutbound || State == InteractionStateType.Ringing)
					{
						if (EntrepriseInteractionCurrent.PresentedInOriginator != null)
						{
							theMainPartyEsdk = EntrepriseInteractionCurrent.PresentedInOriginator;
						}
					}

					if (theMainPartyEsdk == null)
					{
						// A placeholder main party is created only while no main party has been
						// set yet. A known main party stays on screen when the customer
						// disappears.
						if (string.IsNullOrEmpty(oldMainParty))
						{
							log.Warn("Customer is null");

							IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
							formattedParty.RelatedInteraction = this;

							if (FormattedInteractionVoice.MainPartyFormattedObject != null)
							{
								FormattedInteractionVoice.MainPartyFormattedObject.Release();
							}

							FormattedInteractionVoice.MainPartyFormattedObject = formattedParty;
							DisplayMainParty(FormattedInteractionVoice.MainPartyFormattedObject.FormattedString, "Customer is null");
						}
					}
					else
					{
						// The main party is looked up again only when its name, physical number or
						// location changes. This avoids a configuration lookup on every event.
						bool reAssociate = false;
						if (oldMainParty != theMainPartyEsdk.Name)
						{
							reAssociate = true;
						}
						else
						{
							string physical = theMainPartyEsdk.Translate(PartyTranslationType.Physical);
							if (physical != oldMainPartyPhysical)
							{
								reAssociate = true;
							}
							else
							{
								string location = "";
								if (theMainPartyEsdk.Context != null)
								{
									location = theMainPartyEsdk.Context.Location;
								}
								if (location != oldMainPartyLocation)
								{
									reAssociate = true;
								}
							}
						}

						if (reAssociate)
						{
							// A supervisor in the main party slot with silent visibility is not
							// looked up, and the old main party stays.
							bool isSupervisor = false;
							if (theMainPartyEsdk.Role != null)
							{
								if (theMainPartyEsdk.PartyType == PartyInfoType.Supervisor || theMainPartyEsdk.Role.RoleProfile == PartyType.Supervisor)
								{
									// A supervisor in silent monitoring is never shown as the main
									// party.
									if (theMainPartyEsdk.Role.Visibility == Visibility.SilentMonitoring)
									{
										isSupervisor = true;
									}
								}
							}
							if (!isSupervisor)
							{
								// The current enterprise interaction is captured so the async
								// lookup uses the id as it was when the lookup was queued.
								IEnterpriseInteraction theEntrepriseInteractionCurrent = EntrepriseInteractionCurrent;

								var tmp = theMainPartyEsdk.Name;
								// The "old" values are stored before the async lookup starts, so a
								// repeat event with the same party does not queue a second lookup.
								oldMainParty = tmp;
								if (theMainPartyEsdk.Context != null)
								{
									oldMainPartyLocation = theMainPartyEsdk.Context.Location;
								}
								else
								{
									oldMainPartyLocation = "";
								}
								oldMainPartyPhysical = theMainPartyEsdk.Translate(PartyTranslationType.Physical);

								// The lookup runs on the serial queue. Its result replaces and
								// releases the current main party formatter.
								asyncDelegatePublisher.Handle(delegate()
								{
									try
									{
										if (log.IsDebugEnabled)
										{
											log.DebugFormat("[Party] Async ThreadLookupMainParty {2} {0} {1}", msg, this, oldMainPartyPhysical);
										}

										bool complete = false;
										ResultPerson party2 = container.Resolve<IEvaluateVoiceParty2>().EvaluteParty(theMainPartyEsdk, InteractionId,
								theEntrepriseInteractionCurrent.Id, mediaVoice);
										if (party2.CfgPerson != null)
										{
											try
											{
												var formattedCfgAgent = container.Resolve<IFormattedCfgAgent>();
												formattedCfgAgent.RelatedInteraction = this;

												formattedCfgAgent.LastName = party2.CfgPerson.LastName;
												formattedCfgAgent.FirstName = party2.CfgPerson.FirstName;
												formattedCfgAgent.EmployeeId = party2.CfgPerson.EmployeeID;
												formattedCfgAgent.UserName = party2.CfgPerson.UserName;

												IFormattedObject fObject = null;
												if (FormattedInteractionVoice.MainPartyFormattedObject != null)
												{
													fObject = FormattedInteractionVoice.MainPartyFormattedObject;
												}

												FormattedInteractionVoice.MainPartyFormattedObject = formattedCfgAgent;
												if (fObject != null)
												{
													fObject.Release();
												}

												DisplayMainParty(FormattedInteractionVoice.MainPartyFormattedObject.FormattedString, "Agent");

												complete = true;
											}
											catch (Exception e2)
											{
												log.Warn("MainParty Add AgentInfo, Exception", e2);
											}
										}

										// Without an agent the plain formatter is used. It gets
										// the party name only when the party is identified.
										if (!complete)
										{
											var formattedParty2 = container.Resolve<IFormattedParty>();
											formattedParty2.RelatedInteraction = this;

											{
												IFormattedObject fObject = null;
												if (FormattedInteractionVoice.MainPartyFormattedObject != null)
												{
													fObject = FormattedInteractionVoice.MainPartyFormattedObject;
												}

												if (theMainPartyEsdk.IsIdentified)
												{
													formattedParty2.DisplayName = theMainPartyEsdk.Name;
												}

												FormattedInteractionVoice.MainPartyFormattedObject = formattedParty2;
												if (fObject != null)
												{
													fObject.Release();
												}

												DisplayMainParty(FormattedInteractionVoice.MainPartyFormattedObject.FormattedString, "Other");
											}
										}
									}
									catch (Exception e)
									{
										log.Error("[Party] Async ThreadLookupMainParty Exception", e);
									}
								}
								);
							}
						}
					}

					// Originator and Target are only logged or displayed. They do not change the
					// party lists.
					if (EntrepriseInteractionCurrent.Originator == null)
					{
						log.Debug("Originator is null");
					}
					else
					{
						DisplayParty("Originator", EntrepriseInteractionCurrent.Originator);
					}

					if (EntrepriseInteractionCurrent.Target == null)
					{
						log.Debug("Target is null");
					}
					else
					{
						DisplayParty("Target", EntrepriseInteractionCurrent.Target);
					}
				}

				// The formatted object follows the case id and interaction id on each event.
				FormattedInteractionVoice.CaseId = CaseId;
				FormattedInteractionVoice.Id = InteractionId;

				// Possibles are computed after the party lists and the idle flag are updated,
				// since several rules read them.
				UpdateActionPossibles(false);
				// Idle comes before Held, Held before Suspended, and then Conference or empty. A
				// suspended party on a completed call gives Conference or empty instead of
				// Suspended.
				if (this.IsIdle)
				{
					VisualState = "Idle";
				}

				else if (this.State == InteractionStateType.Held)
				{
					VisualState = "Held";
				}
				else if (isPartySuspended == true)
				{
					VisualState = "Suspended";
					if (this.State == InteractionStateType.Completed)
					{
						if (IsInConference())
						{
							VisualState = "Conference";
						}
						else
						{
							VisualState = "";
						}
					}

					IsPartySuspended = true;
				}
				else
				{
					IsPartySuspended = false;
					if (IsInConference())
					{
						VisualState = "Conference";
					}
					else
					{
						VisualState = "";
					}
				}

				if (log.IsDebugEnabled)
				{
					log.DebugFormat("VisualState {0} {1} {2}", VisualState, msg, this);
				}

				// A merged context creates a disposition code, subject to the disposition task.
				if (tsp.Header.CurrentContext.ContextState.Equals(ContextStateType.Merged))
				{
					CreateDispositionCode();
				}

				if (this.EntrepriseInteractionCurrent.State == InteractionStateType.Ringing)
				{
					// Auto-answer is considered only when bit 1 of the context Reason is set or
					// the context was just created. Other Ringing events do not reconsider it.
					if (((int)tsp.Header.CurrentContext.Reason & 1) == 1 || tsp.Header.CurrentContext.ContextState == ContextStateType.Created)
					{
						if (voiceOptions.VoiceAutoAnswer)
						{
							bool possibleAutoAnswer = true;
							if (Media.IsSIPMedia)
							{
							    var commandManager = container.Resolve<ICommandManager>();
							    var sipChainOfCommand = commandManager.GetChainOfCommandByName("SIPEndpointHasRemainingCalls");
							    if (sipChainOfCommand != null)
							    {
							        var sipParameters = new Dictionary<string, object>
							        {
							            {"CommandParameter", this}
							        };

							        // The "SIPEndpointHasRemainingCalls" chain writes a bool into
							        // "Result". When it is true, auto-answer is suppressed.
							        sipChainOfCommand.Execute(sipParameters);

							        if (sipParameters.TryGetValue("Result") is bool
							            && (bool) sipParameters.TryGetValue("Result"))
							        {
							            possibleAutoAnswer = false;
							        }
							    }
							}

							if (possibleAutoAnswer)
							{
								// Each other live voice call on the same media blocks auto-answer,
								// except a merged transfer whose first related id is that call.
								foreach (var item in container.Resolve<IInteractionManager>().Interactions.ToArray())
								{
									var itrVoice = item as IInteractionVoice;
									if (itrVoice != null)
									{
										if (itrVoice.Media == Media && itrVoice.InteractionId != InteractionId)
										{
											if (itrVoice.EntrepriseInteractionCurrent != null)
											{
												if (itrVoice.EntrepriseInteractionCurrent.IsNonIdle())
												{
													// Another active call on the same media blocks
													// auto-answer. The exception is a merged transfer
													// whose related id points at that call.
													if (tsp.Header.CurrentContext.ContextState.Equals(ContextStateType.Merged) &&
															EntrepriseInteractionCurrent.Profile == ProfileType.Transfer &&
															EntrepriseInteractionCurrent.RelatedId != null && EntrepriseInteractionCurrent.RelatedId.Length > 0 && EntrepriseInteractionCurrent.RelatedId[0] == itrVoice.EntrepriseInteractionCurrent.Id)
													{
														if (log.IsDebugEnabled)
														{
															log.Debug("[.AutoAnswer.] Update... voiceOptions.VoiceAutoAnswer = true... other voice found... BUT ContextState = Merged, Profile = Transfered, RelatedId = idInteractionFound");
														}
													}
													else
													{
														if (log.IsDebugEnabled)
														{
															log.Debug("[.AutoAnswer.] Update... voiceOptions.VoiceAutoAnswer = true... other voice found ==> isAutoAnswer = FALSE !");
														}
														possibleAutoAnswer = false;
														break;
													}
												}
											}
										}
									}
								}

								if (isAutoAnswer)
								{
									if (log.IsDebugEnabled)
									{
										log.Debug("[.AutoAnswer.] Update... voiceOptions.VoiceAutoAnswer = true... other voice NOT found ==> isAutoAnswer = TRUE");
									}
								}
							}

							// IsAutoAnswer always raises a change, even when the value stays the
							// same.
							IsAutoAnswer = possibleAutoAnswer;
						}
					}

					// The answer is sent here only when the auto-answer timer for the media type
					// is 0 or less.
					if (IsAutoAnswer && coreOptions.MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(this)) <= 0)
					{
						if (((int)tsp.Header.CurrentContext.Reason & 1) == 1 || tsp.Header.CurrentContext.ContextState == ContextStateType.Created)
						{
							// This is a one-shot guard. Later Ringing events never send a second
							// answer for the same interaction.
							if (autoAnswerAlreadyExecuted == false)
							{
								autoAnswerAlreadyExecuted = true;
								if (EntrepriseInteractionCurrent.IsConsultCall())
								{
									if (log.IsDebugEnabled)
									{
										log.Debug("Execute consultation-specific auto-answer");
									}

									// A consultation is answered on its own thread after a short
									// delay, see autoAnswerConsultCall.
									threadAutoAnswerConsultCall = new Thread(autoAnswerConsultCall);
									threadAutoAnswerConsultCall.Start(EntrepriseInteractionCurrent);
								}
								else
								{
									if (log.IsDebugEnabled)
									{
										log.Debug("Execute generic auto-answer");
									}

									var answerCallCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceAnswerCall");
									if (answerCallCommand != null)
									{
										answerCallCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } },
												ar =>
												{
													answerCallCommand.EndExecute(ar);
												},
										null);
									}
								}
							}
							else
							{
								if (log.IsDebugEnabled)
								{
									log.Debug("Auto-answer action already executed; no new auto answer attempt");
								}
							}
						}
					}
					else
					{
						if (log.IsDebugEnabled)
						{
							log.Debug("Do not Execute generic auto-answer... IsAutoAnswer = " + IsAutoAnswer + ", AutoAnswerTimer = " + coreOptions.MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(this)));
						}
					}

					// The ringing sound is created once per ringing phase. It is cleared when the
					// call leaves Ringing.
					if (songRinging == null)
					{
						IJukebox myJuke = container.Resolve<IJukebox>();
						if (myJuke.HasAudioRenderers)
						{
							songRinging = myJuke.CreateSong(coreOptions.VoiceRingingBell, true);
							if (songRinging != null)
							{
								// The ringing sound is skipped only for an immediate auto-answer
								// with a looping sound (Duration -1). Otherwise it plays.
								if (IsAutoAnswer == false || coreOptions.MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(this)) > 0 || songRinging.Duration != -1)
								{
									myJuke.PlaySong(songRinging);
								}
							}
						}
					}
				}
				else if (EntrepriseInteractionCurrent.State == InteractionStateType.PreviewOutbound)
				{
					if (songRinging == null)
					{
						IJukebox myJuke = container.Resolve<IJukebox>();
						if (myJuke.HasAudioRenderers)
						{
							songRinging = myJuke.CreateSong(coreOptions.VoiceSIPPreviewBell, true);
							if (songRinging != null)
							{
								myJuke.PlaySong(songRinging);
							}
						}
					}
				}
				else
				{
					if (songRinging != null)
					{
						// A looping ring (Duration -1) must be stopped explicitly. Other sounds
						// end by themselves.
						if (songRinging.Duration == -1)
						{
							songRinging.Stop();
						}
						songRinging = null;
					}
					// Any state other than Ringing or PreviewOutbound plays the accessibility
					// state-change sound.
					container.Resolve<IJukebox>().PlaySong(coreOptions.AccessibilityInteractionStateChangeBell, true);
				}
			}
			// The callback parent id taken from the context is applied after the event, and only
			// once.
			if (!string.IsNullOrEmpty(sIdParentCallbackParent))
			{
				log.Debug("[.Callback.] Created from Callback Interaction(id: " + sIdParentCallbackParent + ")");
				this.ParentIWCallbackId = sIdParentCallbackParent;
			}

			#region AutoClose Interaction
			// Auto-close is deferred. Each branch stores a "PostAction" delegate under this
			// interaction id in the context manager.
			if (!isAlreadyAutoClosed)
			{
				if (tsp.Header.CurrentContext != null)
				{
					if (tsp.Header.CurrentContext.ContextState == ContextStateType.Deleted)
					{
						// Consultation
						if (EntrepriseInteractionCurrent != null && (EntrepriseInteractionCurrent.IsConsultCall() || isVirtualConsultCall))
						{
							isAlreadyAutoClosed = true;
							log.DebugFormat("AutoClose the consultation '{0}'", this);

							var contextMgr = container.Resolve<IContextManager>();
							// Closing is deferred. The delegate is stored as a "PostAction"
							// context under this interaction id for later execution.
							Action delegateAutoClose = delegate
							{
								var command = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceAutoCloseConsult");
								if (command != null)
								{
									((System.Windows.Input.ICommand)command).Execute(this);
								}
							};
							contextMgr.AddContext(InteractionId, "PostAction", delegateAutoClose);
						}
						else
						{
							if (!string.IsNullOrEmpty(BundleId))
							{
								var IInteractionsBundle = interactionManager.GetBundleById(BundleId);
								if (IInteractionsBundle != null)
								{
									IList<IInteraction> interactions = IInteractionsBundle.Interactions.ToList();
									if (interactions != null)
									{
										foreach (var interaction in interactions)
										{
											if (interaction.Type == Type)
											{
												// The loop stops at the bundle's main interaction or
												// at this one. Only a voice interaction after
												// another voice interaction in the bundle gets
												// closed.
												if (((this == IInteractionsBundle.MainInteraction) || (interaction == this)))
												{
													break;
												}
												isAlreadyAutoClosed = true;

												log.DebugFormat("AutoClose the interaction '{0}', we have already interactionVoice in the bundle", this);
												var contextMgr = container.Resolve<IContextManager>();
												Action delegateAutoClose = delegate
												{
													var interactionVoiceCloseCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceClose");
													if (interactionVoiceCloseCommand != null)
													{
														interactionVoiceCloseCommand.BeginExecute(
														new Dictionary<string, object>
													{
														{ "CommandParameter", this }
													},
														ar =>
														{
															interactionVoiceCloseCommand.EndExecute(ar);
														},
														null);
													}
												};
												contextMgr.AddContext(InteractionId, "PostAction", delegateAutoClose);
											}
										}
									}
								}
							}

							// When nothing else closed the call, an EventPartyChanged deletion
							// closes the previous connection's interaction.
							if (isAlreadyAutoClosed == false)
							{
								if (tsp.Header.CurrentContext.msg != null)
								{
									if (tsp.Header.CurrentContext.msg.Name == "EventPartyChanged")
									{
										log.DebugFormat("AutoClose the interaction '{0}', Case '{1}', close the previous ConnectionId", this, "EventPartyChanged");
										var contextMgr = container.Resolve<IContextManager>();
										Action delegateAutoClose = delegate
										{
											var interactionVoiceCloseCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceClose");
											if (interactionVoiceCloseCommand != null)
											{
												interactionVoiceCloseCommand.BeginExecute(
												new Dictionary<string, object>
															{
																{ "CommandParameter", this }
															},
																ar =>
																{
																	interactionVoiceCloseCommand.EndExecute(ar);
																},
																null);
											}
										};

										contextMgr.AddContext(InteractionId, "PostAction", delegateAutoClose);
									}
								}
							}
						}
					}
				}
			}

			#endregion AutoClose Interaction

			#region AutoClose Interaction after call completion

			// A close after call completion is considered only when neither auto-close branch
			// above already ran.
			if (tsp.Header.CurrentContext != null)
			{
				if (tsp.Header.CurrentContext.ContextState == ContextStateType.Deleted)
				{
					if (isAlreadyAutoClosed == false)
					{
						String reason = "";

						bool close = false;
						// A "CloseThisInteraction" entry, set by a CloseInteraction context
						// command, forces the close and gives the reason.
						if (UserData.ContainsKey("CloseThisInteraction"))
						{
							close = true;
							reason = UserData["CloseThisInteraction"] as string;
						}

						if (close == false)
						{
							var msgTmp = tsp.Header.CurrentContext.msg;
							// A close is queued for message id 59, or for id 65 when the call was
							// never connected and had been presented. In both cases the logged
							// reason is the message name.
							if (msgTmp != null && msgTmp.Id == 59 || msgTmp != null && msgTmp.Id == 65 && wasConnected == false &&
									HasBeenPresentedIn)
							{
								if (msgTmp.Id == 65)
								{
									reason = string.Format("{0}, Call never is established", msgTmp.Name);
								}

								close = true;
								reason = msgTmp.Name;
							}
						}

						if (close)
						{
							// This close runs the command synchronously with Execute, while the
							// other close actions use BeginExecute.
							var contextMgr = container.Resolve<IContextManager>();
							Action delegateAutoClose = delegate
							{
								var interactionVoiceCloseCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceClose");
								var parameters = new Dictionary<string, object>();

								parameters["CommandParameter"] = this;

								if (interactionVoiceCloseCommand != null)
								{
									if (log.IsDebugEnabled)
									{
										log.DebugFormat("Close the interaction {0} for the reason '{1}'", this, reason);
									}

									interactionVoiceCloseCommand.Execute(parameters);
								}
							};

							contextMgr.AddContext(InteractionId, "PostAction", delegateAutoClose);
						}
					}
				}
			}

			#endregion AutoClose Interaction
		}

		/// <summary>
		/// The setter always raises PropertyChanged, even for the same value.
		/// </summary>
		public bool IsAutoAnswer
		{
			get { return isAutoAnswer; }
			set
			{
				isAutoAnswer = value;
				OnPropertyChanged("IsAutoAnswer");
			}
		}

		/// <summary>
		/// Runs on the thread started in Update. It sends the answer through the same command chain
		/// as the generic auto-answer.
		/// </summary>
		public void autoAnswerConsultCall(Object interaction)
		{
			// This delay lets the consult's own events arrive before the answer. A consult that
			// completed meanwhile is not answered.
			Thread.Sleep(500);
			if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.State != InteractionStateType.Completed)
			{
				var answerCallCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceAnswerCall");
				if (answerCallCommand != null)
				{
					answerCallCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } },
								ar =>
								{
									answerCallCommand.EndExecute(ar);
								},
					null);
				}
			}
		}

		/// <summary>
		/// A new value also picks the Media on first use. It scans the place's media for a voice
		/// channel whose Channel is the new value's ActiveChannel and whose device group holds this
		/// DN.
		/// </summary>
		public override IEnterpriseInteraction EntrepriseInteractionCurrent
		{
			get { return entrepriseInteraction; }
			set
			{
				if (entrepriseInteraction != value)
				{
					// The media channel is chosen only until the first successful association.
					// UpdateActionPossibles also sets firstInitialization, after which the channel
					// is no longer searched.
					if (!firstInitialization)
					{
						if (value != null)
						{
							foreach (IMedia channel in Agent.Place.ListOfMedia)
							{
								if (channel.Channel == value.ActiveChannel)
								{
									var vMedia = channel as IMediaVoice;
									if (vMedia != null)
									{
										if (vMedia.MediaCapacities.Contains("voice"))
										{
											if (value != null && value.Owner != null && value.Owner.Device != null)
											{
												// Only the first device of the owner is used as this
												// DN.
												foreach (IDevice dn in value.Owner.Device)
												{
													thisDN = dn.Name;
													break;
												}
											}

											// Bug fix for SIP endpoint that has many DNS
											bool bIsDnFound = false;
											if (string.IsNullOrEmpty(thisDN))
											{
												// An empty DN counts as found, so the first voice
												// channel whose Channel matches is taken.
												bIsDnFound = true; // Attention, here it's very tricky ... we consider that the DN is found already !                                    
											}
											else
											{
												// With a DN, the channel is taken only if its device
												// group holds that DN. This matters for endpoints
												// with several DNs.
												if (channel.Device != null && channel.Device.Group != null && channel.Device.Group.Values != null)
												{
													foreach (IDevice tempDn in channel.Device.Group.Values)
													{
														if (thisDN == tempDn.Name)
														{
															bIsDnFound = true;
														}
													}
												}
											}

											if (bIsDnFound)
											{
												Media = channel;
											}

											// The loop stops as soon as Media is not null. That
											// includes a Media set before this call, even when the
											// DN was not found in this channel.
											if (Media != null)
											{
												firstInitialization = true;

												if (log.IsDebugEnabled)
												{
													log.DebugFormat("The Interaction {0} is associated to the Channel {1}", this, Media.LogSet);
												}

												break;
											}
										}
									}
								}
							}
						}
					}
					// The field is set even when no channel matched.
					entrepriseInteraction = value;
					OnPropertyChanged("EntrepriseInteraction");
				}
			}
		}

		public override IFormattedObject FormattedObject { get; protected set; }
		/// <summary>
		/// Null when the formatted object does not implement the voice formatter interface.
		/// </summary>
		private IFormattedInteractionVoice FormattedInteractionVoice { get { return FormattedObject as IFormattedInteractionVoice; } }

		/// <summary>
		/// Without the disposition task no code is created and false is returned. Otherwise the
		/// base class decides.
		/// </summary>
		public override bool CreateDispositionCode()
		{
			if (((ConfigOptions)coreOptions).Task["InteractionWorkspace.Voice.canSetInteractionDisposition"])
			{
				if (base.CreateDispositionCode())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Consumes a routing context stored under the event's correlator. It runs before the new
		/// parties reach InteractionParties.
		/// </summary>
		private void EvaluateContextCommand(RoutingBaseVoiceContext context, List<Party> newParty)
		{
			if (context == null)
				return;

			// A contact party is set only when the context state matches and exactly one new party
			// came with this event.
			switch (context.Command)
			{
				case RoutingBaseVoiceContextCommand.EvaluteContactParty:
					if (context.State == State)
					{
						var contactId = GetAttachedData("ContactId") as string;
						if (context.ContactId == contactId && newParty.Count == 1)
						{
							var p = newParty[0];
							p.UserData["ContactId"] = contactId;
							p.InteractionPartyType = InteractionPartyType.Other;
							SetCustomerInformation(p);
							p.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
							p.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// CleanUpInteraction queues a close-if-possible for each listed interaction.
		/// CloseInteraction marks this interaction so that the close-after-completion block closes
		/// it when the context is deleted.
		/// </summary>
		private void EvaluateContextCommand(InteractionVoiceContext context)
		{
            if (context == null) return;

			switch (context.Command)
			{
				case InteractionVoiceContextCommand.CleanUpInteraction:
					{
						var commandManager = container.Resolve<ICommandManager>();

					    if (context.UserData.ContainsKey("CleanUpInteractionVoice"))
					    {
					        var listInteractionVoice = context.UserData["CleanUpInteractionVoice"] as IList<IInteractionVoice>;
					        if (listInteractionVoice != null)
					        {
					            foreach (var interactionVoice in listInteractionVoice)
					            {
					                log.DebugFormat("CleanUp InteractionVoice {0}", interactionVoice);

					                var parameters = new Dictionary<string, object>();
					                // InteractionCleanUp tells the close chain that this is a
					                // cleanup request.
					                parameters["InteractionCleanUp"] = true;
					                parameters["CommandParameter"] = interactionVoice;

					                var command =
					                    commandManager.GetChainOfCommandByName("InteractionVoiceIfPossibleCloseInteraction");
					                command.BeginExecute(parameters,
					                                     ar => { command.EndExecute(ar); }, null
					                    );
					            }
					        }
					    }
					}
					break;

				case InteractionVoiceContextCommand.CloseInteraction:
					{
						var commandManager = container.Resolve<ICommandManager>();

					    if (context.UserData.ContainsKey("CloseInteraction"))
					    {
					        var interactionVoice = context.UserData["CloseInteraction"] as IInteractionVoice;
					        // A close request counts only when the target's state still matches
					        // the one recorded in the context.
					        if (interactionVoice != null && interactionVoice.State == context.State)
					        {
					            UserData["CloseThisInteraction"] = "Unknown";

					            if (context.UserData.ContainsKey("CloseThisInteractionReason"))
					            {
					                UserData["CloseThisInteraction"] = context.UserData["CloseThisInteractionReason"];
					            }
					        }
					    }
					}
					break;
			}
		}

		/// <summary>
		/// Gives other types in the assembly access to the base notification.
		/// </summary>
		internal void OnPropertyChanged(string info)
		{
			base.OnPropertyChanged(info);
		}

		/// <summary>
		/// Read and written both on the UI thread and on the lookup queue, hence volatile. It
		/// starts true. It turns false for consultations, after one evaluation on non-SIP switches,
		/// or when a SIP evaluation settles during a listed message.
		/// </summary>
		private volatile bool isPossibleToEvaluateContactParty = true;

		/// <summary>
		/// Exactly one Unknown party, without a GIH translation, becomes the customer party. Any
		/// Other party means the customer is already set.
		/// </summary>
		private void EvaluateContactParty(Dictionary<string, IParty> entreprisesParties)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("EvaluateContactParty Begin {0}", this);
			}

			isPossibleToEvaluateContactParty = false;

			bool hasAgent = false;
			IList<IInteractionParty> interactionPartyCopy = null;
			// The list is copied under its SyncRoot because this runs on the lookup queue while
			// the UI thread adds and removes parties.
			lock (((System.Collections.ICollection)InteractionParties).SyncRoot)
			{
				interactionPartyCopy = InteractionParties.ToList();
			}

			var partiesToCheck = new List<IInteractionParty>();

			foreach (var party in interactionPartyCopy)
			{
				switch (party.InteractionPartyType)
				{
					case InteractionPartyType.Other:
						hasAgent = true;
						break;
					case InteractionPartyType.Unknown:
						if (entreprisesParties != null)
						{
							IParty p;

							if (entreprisesParties.TryGetValue(party.Name, out p))
							{
								if (!string.IsNullOrEmpty(p.Translate(PartyTranslationType.GIH)))
								{
									// The break leaves the switch only. A party with a GIH
									// translation is skipped, and the loop goes on.
									break;
								}
							}
						}
						partiesToCheck.Add(party);
						break;
				}

				// Any party already of type Other means the customer is set, so nothing is chosen.
				if (hasAgent)
				{
					partiesToCheck.Clear();
					break;
				}
			}

			// A customer is chosen only when exactly one candidate remains. For example, two
			// Unknown parties give no customer.
			if (partiesToCheck.Count == 1)
			{
				var oneParty = partiesToCheck.First();
				log.DebugFormat("EvaluateContactParty find one undefined party '{0}' , {1}", oneParty.Name, this);

				var contactId = GetAttachedData("ContactId") as string;
				oneParty.InteractionPartyType = InteractionPartyType.Other;
				oneParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
				oneParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

				SetCustomerInformation(oneParty);
				oneParty.UserData["ContactId"] = contactId;
			}
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("EvaluateContactParty End {0}", this);
			}
		}

		/// <summary>
		/// Like EvaluateContactParty, but it also skips parties whose physical or alias translation
		/// is "?" and parties still marked "PotentialAgent". It returns true when the customer is
		/// set or already present.
		/// </summary>
		private bool EvaluateContactPartyForSIP(Dictionary<string, IParty> entreprisesParties)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("EvaluateContactPartyForSIP Begin {0}", this);
			}

			bool hasAgent = false;
			IList<IInteractionParty> interactionPartyCopy = null;
			lock (((System.Collections.ICollection)InteractionParties).SyncRoot)
			{
				interactionPartyCopy = InteractionParties.ToList();
			}

			var partiesToCheck = new List<IInteractionParty>();

			foreach (var party in interactionPartyCopy)
			{
				switch (party.InteractionPartyType)
				{
					case InteractionPartyType.Other:
						hasAgent = true;
						break;
					case InteractionPartyType.Unknown:
						if (entreprisesParties != null)
						{
							IParty p;

							if (entreprisesParties.TryGetValue(party.Name, out p))
							{
								if (!string.IsNullOrEmpty(p.Translate(PartyTranslationType.GIH)))
								{
									break;
								}
								var physic = p.Translate(PartyTranslationType.Physical);

								if ("?" == physic)
								{
									break;
								}

								var alias = p.Translate(PartyTranslationType.Alias);
								if ("?" == alias)
								{
									break;
								}
							}
						}

						// Parties still marked PotentialAgent may yet turn out to be agents, so
						// they are not chosen.
						if (!party.UserData.ContainsKey("PotentialAgent"))
						{
							partiesToCheck.Add(party);
						}
						break;
					default:
						break;
				}

				if (hasAgent)
				{
					partiesToCheck.Clear();

					if (log.IsDebugEnabled)
					{
						log.DebugFormat("EvaluateContactPartyForSIP End {0}", this);
					}

					return true;
				}
			}

			if (partiesToCheck.Count == 1)
			{
				var oneParty = partiesToCheck.First();
				log.DebugFormat("EvaluateContactPartyForSIP find one undefined party '{0}' , {1}", oneParty.Name, this);

				var contactId = GetAttachedData("ContactId") as string;
				oneParty.InteractionPartyType = InteractionPartyType.Other;
				oneParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
				oneParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

				SetCustomerInformation(oneParty);
				oneParty.UserData["ContactId"] = contactId;

				if (log.IsDebugEnabled)
				{
					log.DebugFormat("EvaluateContactPartyForSIP End {0}", this);
				}

				return true;
			}
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("EvaluateContactPartyForSIP End {0}", this);
			}
			return false;
		}


		#region Events

		/// <summary>
		/// Matches Update's signature, so Dispatcher.Invoke can call Update again on the UI thread.
		/// </summary>
		private delegate void OnEntrepriseInteractionEventDelegate(IEnvelope<IEnterpriseInteraction> tsp);

		#endregion Events

		#region SIP SPEC


		/// <summary>
		/// During disaster-recovery recovery, the call is shown as released and stacked so that
		/// later events leave it unchanged. The pair is locked against status restoration until
		/// Release.
		/// </summary>
		void mediaVoice_DisasterRecoverySwitchedActivePairChanged(object sender, EventArgs e)
		{
			IMediaVoice media = sender as MediaVoice;
			if (media != null)
			{
				if (media.MediaState.State == AgentStatus.DRRecovery)
				{
					// The call is stacked only when mark-done is enabled. Otherwise the recovery
					// state changes nothing here.
					if (voiceOptions.VoiceCanMarkDone)
					{
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId) { Id = "Warning.Channel.Changed", Target = "Text", Parameters = new object[0] });

						State = InteractionStateType.Release;
						IsItPossibleToConsult = false;
						IsIdle = true;
						IsItPossibleToMarkDone = true;
						// The voice status allows mark-done only when the old channel is closing.
						if (mediaVoice.Channel.State == ChannelState.Closing)
						{
							VoiceStatusPossibleToMarkDone = true;
						}
						IsInteractionStacked = true;
						var drPair = media.getDRPair() as MediaVoice;
						if (drPair != null)
						{
							log.Debug("[DisasterRecovery] InteractionVoice Set Lock for AgentStatus restoration due to stacked call");
							drPair.disasterRecovery.HasStackedCall = true;
						}
					}
				}
			}
		}

		#endregion SIP SPEC


		#region Enum

		/// <summary>
		/// Parsed from the VoiceOneStepTrsfMode option. Unrecognised text stays Default.
		/// </summary>
		private enum OneStepTransferMode
		{
			Default,
			SingleStepTransfer,
			MuteTransfer,
			None
		}

		/// <summary>
		/// Identifies the listen events by message name. Any other event is Unknown.
		/// </summary>
		private enum PSDKEventType
		{
			EventListenDisconnected,
			EventListenReconnected,
			Unknown
		}
		#endregion Enum

		#region AutoCloseEvents

		/// <summary>
		/// A closed channel stops any ringing.
		/// </summary>
		private void ActiveChannel_Closed(object sender, EventArgs e)
		{
			if (songRinging != null)
			{
				// The sound is stopped whatever its Duration, unlike the state change in Update.
				songRinging.Stop();
				songRinging = null;
			}
		}

		#endregion

		#region .Callback. Callback 8.1.3

		/// <summary>
		/// The parked callback parent is pulled asynchronously by command. Its id is then removed
		/// from the attached data.
		/// </summary>
		public void PullParkedParentCallbackId(string parentCallbackId)
		{
			log.Debug("[.Callback.] PullParkedParentCallbackId... ");
			// Any existing callback parent id is cleared before the parked parent is pulled.
			if (HasParentCallback)
			{
			    ParentIWCallbackId = null;
			}

			var cmdMgr = container.Resolve<ICommandManager>();
			var chainOfCommand = cmdMgr.GetChainOfCommandByName("InteractionCallbackPullParent");
			// The pull runs asynchronously, with this interaction and the parked parent id as
			// parameters.
			Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object>
		         		                                     {
		         		                                         {"CommandParameter", this},
		         		                                         {"IW_WebcallbackInteractionId", parentCallbackId}
		         		                                     }, null);
			
			log.Debug("[.Callback.] PullParkedParentCallbackId... ID= " + EntrepriseInteractionCurrent.Id + " remove AttachedData AD[IW_WebcallbackInteractionId] = " + parentCallbackId);
			// The attached id is removed right after the pull starts, so later events do not pull
			// it again.
			RemoveAttachedData("IW_WebcallbackInteractionId");
		}

		#endregion

		#region AsyncDelegatePublisher

		/// <summary>
		/// Runs queued delegates one at a time, in the order given, on thread-pool threads. The
		/// count is 0 when nothing is running. The first delegate starts at once and later ones
		/// wait in the queue. Each finishing delegate's Callback starts the next one, so work for
		/// one interaction never overlaps.
		/// </summary>
		private class AsyncDelegatePublisher
		{
			/// <summary>
			/// Zero when no delegate is running, and one while a chain of queued delegates is
			/// running.
			/// </summary>
			private volatile int count;
			private readonly Action handler;
			private Queue<Action> m_queue = new Queue<Action>();
			private object lockQueue = new object();

			public AsyncDelegatePublisher()
			{
			}

			public void Handle(Action item)
			{
				// The count is raised before BeginInvoke so that a Handle arriving while this
				// delegate runs goes to the queue instead of starting a second worker.
				if (count <= 0)
				{
					Interlocked.Increment(ref count);
					// Delegate.BeginInvoke is only supported on .NET Framework, which this code
					// targets.
					item.BeginInvoke(Callback, null);
					return;
				}

				// The delegate waits in the queue until the running delegate's Callback starts it.
				lock (lockQueue)
				{
					if (m_queue != null)
					{
						m_queue.Enqueue(item);
					}
				}
			}

			protected virtual void Callback(IAsyncResult result)
			{
				if (result != null && result.IsCompleted)
				{
					// The wait handle of each finished invocation is closed here because nothing
					// else waits on it.
					result.AsyncWaitHandle.Close();
					lock (lockQueue)
					{
						if (m_queue != null)
						{
							// The count drops back to 0 only when the queue is empty. A delegate
							// queued after this point starts a new chain.
							if (m_queue.Count > 0)
							{
								// The next delegate starts from this callback's thread, and the
								// count stays at one.
								Action next = m_queue.Dequeue();
								next.BeginInvoke(Callback, null);
							}
							else
							{
								Interlocked.Decrement(ref count);
							}
						}
					}
				}
			}

			/// <summary>
			/// Drops every pending delegate and marks the publisher idle. Work already started
			/// still runs to its end.
			/// </summary>
			public void Stop()
			{
				lock (lockQueue)
				{
					m_queue.Clear();
					// Resetting the count lets the next Handle start at once, even while a
					// delegate started earlier is still running.
					count = 0;
				}
			}

			public class Item
			{
			}
		}

		#endregion
	}
}
