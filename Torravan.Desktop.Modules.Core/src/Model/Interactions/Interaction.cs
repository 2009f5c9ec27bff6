/*
 * Wraps an enterprise interaction for the desktop and keeps its display state: ids, flags,
 * durations, attached data and a disposition code, and raises PropertyChanged from each setter
 * whose value changes. Update is called with each enterprise envelope. It may refresh attached
 * data, translate case and bundle ids, apply pending context commands, and switch the hold and
 * post-call timing that the duration tick later turns into Duration and SecondaryDuration.
 * Subclasses supply attached-data access and parties. OnRefreshAttachedData mirrors that data into
 * FormattedObject.UserData and into a per-interaction configuration layer. Disposition codes are
 * built from a configured business attribute and rebuilt when "interaction.disposition" keys
 * change. Release undoes the constructor's subscriptions and releases owned objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Interaction;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using IParty = Torravan.Enterprise.Model.Interaction.IParty;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	/// <summary>
	/// Interaction abstract class
	/// </summary>
	public abstract class Interaction : IInteraction, INotifyPropertyChanged
	{
		#region Privates / Properties

		protected IUnityContainer container;
		protected ILogger log;
		protected IInteractionManager interactionManager;
		protected IEnterpriseServiceProvider entrepriseService;
		/// <summary>
		/// Per-interaction clone of the injected manager, with the attached-data and volatile
		/// layers inserted in the constructor. The constructor subscribes to its change event;
		/// Release unsubscribes and releases the clone.
		/// </summary>
		private IConfigManager configManager;
		protected CoreOptions coreOptions;
		/// <summary>
		/// Named configuration layer resolved per interaction. When it is an IConfigAttachedData,
		/// the constructor gives it an empty collection and the override key, and
		/// OnRefreshAttachedData pushes override options into it.
		/// </summary>
		protected IConfigDictionary configAttachedData;
		protected IConfigAttachedDataManager configAttachedDataManager;

		/// <summary>
		/// Sort key for attached-data entries: lower Order sorts first, and equal Orders fall back
		/// to DisplayName. For example, {Order 1, "Zeta"} sorts before {Order 2, "Alpha"}, and
		/// {Order 1, "Alpha"} sorts before {Order 1, "Zeta"}.
		/// </summary>
		private class AttachedDataOrder : IComparable<AttachedDataOrder>
		{
			public string Name { get; set; }
			public string DisplayName { get; set; }
			public int Order { get; set; }

			public int CompareTo(AttachedDataOrder other)
			{
				if (Order != other.Order)
				{
					return Order.CompareTo(other.Order);
				}
				else
				{
					return DisplayName.CompareTo(other.DisplayName);
				}
			}
		}

		/// <summary>
		/// Returned to callers only as an array copy through AncestorIds, so callers cannot change
		/// this list.
		/// </summary>
		protected List<string> ancestorIds;

		string interactionId;
		string bundleId;
		string caseId;
		string externalBundleId;
		string externalCaseId;

		/// <summary>
		/// Gets the enterprise interaction.
		/// </summary>
		/// <value>The enterprise interaction.</value>
		protected Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction;
		private Torravan.Platform.Commons.Protocols.IMessage entrepriseLastInteractionEvent;
		private bool isChildInteraction = false;
		private string parentInteractionId;
		IAgent agent;
		private IDispositionCode dispositionCode;

		/// <summary>
		/// Gets the media.
		/// </summary>
		/// <value>The media.</value>
		IMedia media;

		/// <summary>
		/// Duration is the counter shown to the user. During hold and post-call display,
		/// SecondaryDuration holds the running total while Duration counts the hold or wrap-up time
		/// from zero.
		/// </summary>
		TimeSpan duration;
		/// <summary>
		/// Shared one-second tick source. StartDurationTimer registers dispatcherTimer_Tick with it
		/// and StopDurationTimer unregisters it.
		/// </summary>
		ISecondTimer durationTimer;
		protected bool showHoldDuration;
        protected bool showHoldIndicatorTimer;
		protected bool showPostCallDuration;
		/// <summary>
		/// Last state seen by Update, written at the end of each Update that has an enterprise
		/// interaction.
		/// </summary>
		InteractionStateType previousState;
		protected bool displayHoldDuration;
		/// <summary>
		/// Set when the first Held update arrives. The tick measures the hold counter from here.
		/// </summary>
		DateTime startHoldTime;
		bool displayPostCallDuration;
		DateTime startPostCallTime;
		TimeSpan secondaryDuration;
		/// <summary>
		/// Lazy cache flags for IsMarkedConsultation and GetIWCallType. Each is guarded by its own
		/// lock object, declared further down.
		/// </summary>
		bool isInitializedMarkedConsultation = false;
		protected bool isMarkedConsultation = false;
		bool isInitializedGetIWCallType = false;
		protected string iWCallType;
		/// <summary>
		/// Guards StartDurationTimer so the tick handler is registered at most once, and the first
		/// start time is kept.
		/// </summary>
		bool isAlreadyStarted;

		//SOLDANIA-10160 Def #140
		private readonly Stopwatch inFocusDuration;

		/// <summary>
		/// Indicates that the EntrepriseInteraction attached data corresponding to an external Id is initialized
		/// </summary>
		bool isInitializedexternalId = false;

		/// <summary>
		/// Indicates that there is a change on an external id
		/// </summary>
		bool isNeedFixTranslation = false;

		/// <summary>
		/// Indicates that the translation has been completed
		/// </summary>
		bool isInitializedTranslateId = false;

		protected string categoryId;
		protected bool isCategoryApproved;
		protected bool isItPossibleToMarkDoNotCall = false;
		protected bool isItPossibleToSetCallResult = false;
		protected bool isItPossibleToSubmitNewCallback = false;
		protected bool isItPossibleToReschedule = false;
		protected bool isItPossibleToRescheduleOnNewNumber = false;
		protected bool isItPossibleToGetNextRecord = false;
		protected bool isRestoring = false;
		private bool isEmailActionInProgress;

		//CORE-1046
		bool hasBeenPresentedIn;

		//CORE-28
		bool isIdle = true;

		InteractionStateType stateValue;

		/// <summary>
		/// Indicates whether the main party is being silently monitored by the agent or not
		/// </summary>
		bool isSilentMonitoring;

		/// <summary>
		/// Indicates whether the main party's call is being recorded
		/// </summary>
		bool isCallRecording;

		/// <summary>
		/// Indicates whether the main party's screen is being recorded
		/// </summary>
		bool isScreenRecording;

		/// <summary>
		/// Indicates whether the main party is being monitored by the agent or not
		/// </summary>
		bool isMonitoredByMe;

		/// <summary>
		/// Whether the main party is monitored by the agent is pending
		/// </summary>
		protected bool isPending = true;

		/// <summary>
		/// Events
		/// </summary>
		EventHandler<InteractionEventArgs> interactionEvent;

		/// <summary>
		/// Backing field for <see cref="IsObserver"/>
		/// </summary>
		bool isObserver;

		/// <summary>
		/// Backing field for <see cref="MonitoringMode"/>
		/// </summary>
		private SupervisorMode monitoringMode = SupervisorMode.NotMonitored;

		/// <summary>
		/// Events for properties
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Separate locks let the two lazy readers run independently, while concurrent reads of the
		/// same value are serialized.
		/// </summary>
		private readonly object isInitializedMarkedConsultationLock = new object();
		private readonly object isInitializedGetIWCallTypeLock = new object();

		private Torravan.Enterprise.Model.Interaction.IChainRecord outboundChainRecord;
		private bool isOutboundASM;
		private bool isCallbackSet;
		private bool isHidden;
		private string parentIWCallbackId;
		private string gMECallbackSessionId;
		private bool gMECallbackDispositionAvailable;
		private bool isRescheduled;

		#endregion

		public abstract IList<IInteractionParty> InteractionParties { get; protected set; }

		public abstract string Type { get; }

		/// <summary>
		/// Subclasses own attached-data storage. OnRefreshAttachedData, ExtractAttachedData and the
		/// disposition code logic read through GetAllAttachedData and GetAttachedData, and write
		/// through SetAttachedData.
		/// </summary>
		public abstract bool SetAttachedData(KeyValueCollection attacheddata);

		public abstract bool SetAttachedData(string key, object value);

		public abstract object GetAttachedData(string key);

		public abstract KeyValueCollection GetAllAttachedData();

		public abstract bool RemoveAttachedData(string key);

		public abstract IFormattedObject FormattedObject { get; protected set; }

		public abstract IFormattedObject EvaluateParty(IParty party);

		#region CORE-869

		/// <summary>
		/// Order matters here. The attached-data layer must be resolved and given its collection
		/// before the configuration manager is cloned, because the clone inserts it after
		/// "ConfigTasks". The volatile layer is then inserted after "ConfigAttachedData", which is
		/// only in the chain at that point. coreOptions is created from the clone, so options read
		/// for this interaction see both layers.
		/// </summary>
		public Interaction(IUnityContainer container, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager, IConfigAttachedDataManager configAttachedDataManager)
		{
			this.container = container;
			this.agent = agent;
			this.interactionManager = interactionManager;
			this.entrepriseService = entrepriseService;
			this.inFocusDuration = new Stopwatch();
			EntrepriseInteractions = new DispatchedObservableCollection<Torravan.Enterprise.Model.Interaction.IInteraction>();
			ChildInteractions = new DispatchedObservableCollection<IInteraction>();
			ancestorIds = new List<string>();

			UserData = new ObservableDictionary<string, object>();
			ViewData = new ObservableDictionary<string, object>();

			this.configAttachedDataManager = configAttachedDataManager;

			// Retrieve the singleton configuration manager
			configAttachedData = container.Resolve<IConfigDictionary>("ConfigAttachedData");
			// Each interaction gets its own empty collection, which OnRefreshAttachedData later
			// fills with overridden option values.
			KeyValueCollection attachedData = new KeyValueCollection();
			if (configAttachedData is IConfigAttachedData)
			{
				((IConfigAttachedData)configAttachedData).AttachedData = attachedData;
				((IConfigAttachedData) configAttachedData).OverrideKey = CoreOptions.Default.InteractionOverWriteOptions;
			}

			ConfigDictionary volatileData = (ConfigDictionary)container.Resolve<IConfigDictionary>("ConfigVolatile");
			volatileData.SetName("IWInxVolatile");

			// Clone returns a new manager named "Interaction", and InsertAfter returns it for
			// chaining. The shared manager passed in is not modified here.
			this.configManager = configManager.Clone("Interaction").InsertAfter(configAttachedData, "ConfigTasks");
			this.configManager.InsertAfter(volatileData, "ConfigAttachedData");
			// Configuration changes reach this interaction through this handler. It refreshes the
			// disposition code when relevant keys change.
			this.configManager.MultipleElementDictionaryChanged += configManager_KeysDictionaryChanged;
			coreOptions = CoreOptions.CreateNewInstance(this.configManager);

			//CORE-1028, CORE-1029, CORE-1030, CORE-1031
			((INotifyCollectionChanged)UserData).CollectionChanged += UserData_CollectionChanged;

			durationTimer = container.Resolve<ISecondTimer>();

			Alarm = new Alarm(log);

			Alarm.Threshold = 50;
			// MinValue differs from any real duration, so the first assignment of a real value
			// always raises PropertyChanged for Duration.
			Duration = TimeSpan.MinValue;
		}

		/// <summary>
		/// Scans the whole batch of changed elements, then refreshes at most once. For example, a
		/// batch with "interaction.disposition.is-mandatory" and "interaction.disposition.key-name"
		/// logs both keys but triggers one RefreshDispositionCode.
		/// </summary>
		void configManager_KeysDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
		{
			bool isFound = false;
			foreach (ConfigElement item in e.List)
			{
				if (item.Key.Contains("interaction.disposition"))
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat(".[DC].The key {0} has been changed, need to refresh disposition code", new object[] { item.Key });
					}
					isFound = true;
				}
			}

			if (isFound)
			{
				RefreshDispositionCode();
			}
		}
		
		/// <summary>
		/// Determine if this is a Marked Consultation
		/// </summary>
		public virtual bool IsMarkedConsultation
		{
			// Reads IW_CallType from the enterprise "UserData" data and caches only a positive
			// result. When the key is missing, differs or throws, the value is false and the cache
			// flag stays unset, so a later read tries again, for example once attached data has
			// arrived.
			get
			{
				lock (isInitializedMarkedConsultationLock)
				{
					if (isInitializedMarkedConsultation)
					{
						return isMarkedConsultation;
					}
					try
					{
						if (EntrepriseInteractionCurrent != null)
						{
							var enterpriseUserData = EntrepriseInteractionCurrent.Data["UserData"];
							if (enterpriseUserData != null && enterpriseUserData.ContainsKey("IW_CallType"))
							{
								var CallType = enterpriseUserData.GetElementAsString("IW_CallType");
								// The match is exact and case-sensitive: "Consult" marks a
								// consultation, but "consult" does not.
								if ("Consult" == CallType)
								{
									isMarkedConsultation = true;
									isInitializedMarkedConsultation = true;
									if (log.IsDebugEnabled)
									{
										log.DebugFormat("This interaction {0} is marked consultation", new object[] { ToString() });
									}
									return isMarkedConsultation;
								}
							}
						}
					}
					catch (Exception e)
					{
						log.Error("Error while getting the IWCallType attached data.", e);
					}
					isMarkedConsultation = false;
					isInitializedMarkedConsultation = false;
					return isMarkedConsultation;
				}
			}
		}

		/// <summary>
		/// Same lazy pattern as IsMarkedConsultation. The flag set inside the null check is reset
		/// at the end unless the key was found. As a result, only a found IW_CallType value is
		/// cached, and every other path returns an empty string and retries on the next call.
		/// </summary>
		public virtual string GetIWCallType()
		{
			lock (isInitializedGetIWCallTypeLock)
			{
				if (isInitializedGetIWCallType)
				{
					return iWCallType;
				}
				try
				{
					if (EntrepriseInteractionCurrent != null)
					{
						var enterpriseUserData = EntrepriseInteractionCurrent.Data["UserData"];
						if (enterpriseUserData != null)
						{
							isInitializedGetIWCallType = true;
							if (enterpriseUserData.ContainsKey("IW_CallType"))
							{
								iWCallType = enterpriseUserData.GetElementAsString("IW_CallType");
								if (log.IsDebugEnabled)
								{
									log.DebugFormat("GetIWCallType='{0}' {1}", new object[] { iWCallType, ToString() });
								}
								return iWCallType;
							}
						}
					}
				}
				catch (Exception e)
				{
					log.Error("Error while getting the IWCallType attached data.", e);
				}
				isInitializedGetIWCallType = false;
				iWCallType = "";
				return iWCallType;
			}
		}

		
		/// <summary>
		/// Gets the key value collection of attached data of the interaction.
		/// </summary>
		public virtual KeyValueCollection ExtractAttachedData()
		{
			// Drops the configured override-option key before parsing, so the override selector
			// does not appear in the extracted data. Returns null when the subclass has no
			// attached data.
			KeyValueCollection attachedData = GetAllAttachedData();

			if (attachedData != null)
			{
				string overWriteOptions = CoreOptions.Default.InteractionOverWriteOptions;

				if (!string.IsNullOrEmpty(overWriteOptions) && attachedData.ContainsKey(overWriteOptions))
				{
					attachedData.Remove(overWriteOptions);
				}
				return KeyValueCollectionParser.Parse(attachedData);
			}

			return null;
		}

		/// <summary>
		/// Entry point for each enterprise envelope. Header-driven work (attached-data refresh, id
		/// translation and context commands) runs first. State-driven timing runs only when an
		/// enterprise interaction is set.
		/// </summary>
		public virtual void Update(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
		{
			if (tsp != null && tsp.Header != null)
			{
				// All four bits must be set, not just any of them. For example, a reason of 270
				// (2+4+8+256) triggers a refresh, while 14 (2+4+8) does not.
				if ((((int)tsp.Header.CurrentContext.Reason) & (2 | 4 | 8 | 256)) == (2 | 4 | 8 | 256))
				{
					OnRefreshAttachedData();
				}

				// CT-25965
				UpdateTranslateId();

				// A correlator looks up a pending InteractionContext. The context is removed after
				// it is evaluated, so each context command is applied once.
				if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
				{
					IContextManager contextManager = container.Resolve<IContextManager>();
					InteractionContext interactionContext = contextManager.GetContext(tsp.Header.CorrelatorData, "InteractionContext") as InteractionContext;
					if (interactionContext != null)
					{
						EvaluateContextCommand(interactionContext);
						contextManager.RemoveContext(tsp.Header.CorrelatorData, "InteractionContext");
					}
				}
			}

			if (EntrepriseInteractionCurrent != null)
			{
				InteractionStateType newState = EntrepriseInteractionCurrent.State;

				//CORE-1046
				if (newState == InteractionStateType.Ringing)
				{
					// Ringing marks the interaction as presented and Dialing clears the mark.
					// Other states leave it unchanged.
					HasBeenPresentedIn = true;
				}
				else if (newState == InteractionStateType.Dialing)
				{
					HasBeenPresentedIn = false;
				}

				// On the first Held update, SecondaryDuration takes the running total and Duration
				// restarts at zero. Later Held updates change nothing while displayHoldDuration is
				// true. For example, a call held at 2:00 shows a hold counter from 0:00 with 2:00
				// as the total. When unheld at 2:30, Duration takes the 2:30 total back. Later
				// non-Held updates copy the zeroed SecondaryDuration into Duration, and the next
				// tick recomputes it from StartDateDuration.
				if (showHoldDuration)
				{
					if (InteractionStateType.Held.Equals(newState))
					{
						if (!displayHoldDuration)
						{
							displayHoldDuration = true;
							startHoldTime = DateTime.Now;
							SecondaryDuration = Duration;
							Duration = TimeSpan.Zero;
							if (showHoldIndicatorTimer)
								Alarm.Start();
						}
					}
					else
					{
						displayHoldDuration = false;
						Duration = SecondaryDuration;
						SecondaryDuration = TimeSpan.Zero;
						if (showHoldIndicatorTimer)
							Alarm.Stop();
					}
				}

				// Both kinds of disconnect store the total call length in SecondaryDuration. With
				// post-call display on, Duration restarts and the tick counts wrap-up time from
				// startPostCallTime. Otherwise the timer is stopped, unless in-focus time is
				// shown, which keeps it running.
				if (InteractionStateType.PartyDisconnected.Equals(newState) || InteractionStateType.Disconnected.Equals(newState))
				{
					if (showPostCallDuration)
					{
						displayPostCallDuration = true;
						startPostCallTime = DateTime.Now;
						// Assign the total call duration to SecondaryDuration.
						SecondaryDuration = DateTime.Now - StartDateDuration;
						Duration = TimeSpan.Zero;
					}
					else
					{
						// Assign the total call duration to SecondaryDuration.
						SecondaryDuration = DateTime.Now - StartDateDuration;
						StopDurationTimer(); // Stop the call timer.
					}
				}

				previousState = newState;
			}
		}

		/// <summary>
		/// Only GetParentBundleId is handled. It copies IW_ParentBundleUid from the context into
		/// UserData, which raises CollectionChanged; UserData_CollectionChanged only acts on
		/// "Contact.Attribute".
		/// </summary>
		private void EvaluateContextCommand(InteractionContext context)
		{
			if (context == null)
				return;
			var contextCommand = context.Command;

			switch (contextCommand)
			{
				case InteractionContextCommand.GetParentBundleId:
					if (context.UserData.ContainsKey("IW_ParentBundleUid"))
					{
						UserData["IW_ParentBundleUid"] = context.UserData["IW_ParentBundleUid"];
					}
					break;
			}
		}

		/// <summary>
		/// For the two preview types, the interaction counts as a toast until it is initialized.
		/// For other types, it counts as a toast while connecting, ringing or offered.
		/// </summary>
		private bool IsToast()
		{
			if (Type == "InteractionPullPreview" || Type == "InteractionGMECallbackPreview")
			{
				if (IsInitialized == false)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return State == InteractionStateType.Connecting || State == InteractionStateType.Ringing || State == InteractionStateType.Offered;
		}

		public virtual KeyValueCollection AttachedDataInformation
		{
			get
			{
				// A new collection is built on every read, and the contextual options are resolved
				// once per entry, so repeated reads reflect the current configuration.
				return new KeyValueCollection()
				       	{
				               {"ToastCaseDataBusinessAttribute", CoreOptions.GetContextualInstance(this).ToastCaseDataFormatBusinessAttribute},
				               {"CaseDataBusinessAttribute", CoreOptions.GetContextualInstance(this).InteractionCaseDataFormatBusinessAttribute},
				               {"Option." + CoreOptions.Default.InteractionCaseDataFrameColorOptionId, CoreOptions.GetContextualInstance(this).InteractionCaseDataFrameColor.ToString()},
				               {"Option." + CoreOptions.Default.InteractionCaseDataHeaderForegroundColorOptionId, CoreOptions.GetContextualInstance(this).InteractionCaseDataHeaderForegroundColor.ToString()},
				               {"Option." + CoreOptions.Default.ExpressionURLOptionId, CoreOptions.GetContextualInstance(this).ExpressionURL.ToString()},
				       	};
			}
		}

		#region Duration management

		/// <summary>
		/// StartDate and StartDateDuration start at the same instant. The tick may later move
		/// StartDateDuration, while StartDate keeps the original value. A second call leaves both
		/// unchanged.
		/// </summary>
		protected virtual void StartDurationTimer()
		{
			if (!isAlreadyStarted)
			{
				StartDate = DateTime.Now;
				StartDateDuration = StartDate;
				durationTimer.Register(dispatcherTimer_Tick);
				this.isAlreadyStarted = true;
			}
		}

		/// <summary>
		/// When in-focus time is shown, the tick feeds Duration from the stopwatch, so the timer is
		/// kept registered even after the call ends.
		/// </summary>
		protected virtual void StopDurationTimer()
		{
			if (isAlreadyStarted && !CoreOptions.Default.ShowInFocusInteractionTime)
			{
				durationTimer.Unregister(dispatcherTimer_Tick);
				isAlreadyStarted = false;
			}
		}

		/// <summary>
		/// The base implementation only logs at debug level when reporting is enabled. Subclasses
		/// are expected to report the in-focus time.
		/// </summary>
		public virtual void ReportInFocusTime()
		{
			if (CoreOptions.Default.ReportInFocusInteractionTime)
			{
				// Add in inherited class
				log.DebugFormat("Reporting is not implemented for {0}", new object[] { Media.Name });
			}
		}

		public TimeSpan InFocusDuration
		{
			get { return inFocusDuration.Elapsed; }
		}

		/// <summary>
		/// Start and Stop are guarded, so repeated calls neither restart nor double-stop the
		/// stopwatch. Elapsed time accumulates across focus periods.
		/// </summary>
		public virtual void StartInFocusDurationTimer()
		{
			if (inFocusDuration.IsRunning == false)
			{
				inFocusDuration.Start();
			}
		}

		public virtual void StopInFocusDurationTimer()
		{
			if (inFocusDuration.IsRunning)
			{
				inFocusDuration.Stop();
			}
		}

		/// <summary>
		/// Stopwatch.Reset stops the stopwatch and zeroes it, but only a running stopwatch is reset
		/// here. A stopped one keeps its elapsed time, and after a reset StartInFocusDurationTimer
		/// must be called again.
		/// </summary>
		public virtual void ResetInFocusDurationTimer()
		{
			if (inFocusDuration.IsRunning)
			{
				inFocusDuration.Reset();
			}
		}

		#endregion

		#region IInteraction implementation

		/// <summary>
		/// Runs in three phases on the subclass's current attached data. First it records or
		/// re-sends external case and bundle ids. Then it applies override options to the
		/// attached-data configuration layer. Finally it mirrors every attached-data key into
		/// FormattedObject.UserData under the "AttachedData." prefix.
		/// </summary>
		protected virtual void OnRefreshAttachedData()
		{
			var attachedData = GetAllAttachedData();
			
			ArrayList attachedDataOrdersLight = new ArrayList();
			string prepend = "AttachedData.";
			string fullkey = "";

			if (attachedData != null)
			{
				// External ids are read only until one of IW_CaseUid or IW_BundleUid is first
				// seen. After that, the recorded ExternalCaseId and ExternalBundleId stay fixed
				// and feed UpdateTranslateId.
				if (isInitializedexternalId == false)
				{
					IIdTranslator idTranslator = container.Resolve<IIdTranslator>();
					if (attachedData.ContainsKey("IW_CaseUid"))
					{
						isInitializedexternalId = true;
						ExternalCaseId = attachedData.GetAsString("IW_CaseUid");
					}

					if (attachedData.ContainsKey("IW_BundleUid"))
					{
						isInitializedexternalId = true;
						ExternalBundleId = attachedData.GetAsString("IW_BundleUid");
					}
				}
				else if (isNeedFixTranslation)
				{
					TimerCallback timerFix = null;
					KeyValueCollection externalIdToResend = null;

					if (attachedData.ContainsKey("IW_CaseUid"))
					{
						var caseId = attachedData.GetAsString("IW_CaseUid");
						if (!string.IsNullOrEmpty(ExternalCaseId) && !string.IsNullOrEmpty(caseId) && caseId != ExternalCaseId)
						{
							externalIdToResend = new KeyValueCollection();
							externalIdToResend["IW_CaseUid"] = ExternalCaseId;
						}
					}

					if (attachedData.ContainsKey("IW_BundleUid"))
					{
						var bundleId = attachedData.GetAsString("IW_BundleUid");
						if (!string.IsNullOrEmpty(bundleId) && !string.IsNullOrEmpty(ExternalBundleId) && bundleId != ExternalBundleId)
						{
							if (externalIdToResend == null)
							{
								externalIdToResend = new KeyValueCollection();
							}
							externalIdToResend["IW_BundleUid"] = ExternalBundleId;
						}
					}

					if (prepend != null)
					{
						// Clearing the flag here means one delayed re-send is scheduled per
						// translation. When neither id differed, the command still runs, with null
						// as its AttachedData.
						isNeedFixTranslation = false;
						if (timerFix == null)
						{
							// Prepare a timer to reset Intermediate ID to previous one after interactionAttachedDataDelay of time.
							timerFix = (object state) =>
							{
								// The single-argument Timer constructor passes the timer itself as
								// state, so the callback can dispose its own timer after it fires
								// once.
								Timer timer = state as Timer;
								IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionSetAttachedDataWithDelay");
								if (command != null)
								{
									if (log.IsInfoEnabled)
									{
										log.InfoFormat("Reset ExternalCaseID:'{0}' and ExternalBundleId:'{1}' for interaction {2}", new object[] { ExternalCaseId, ExternalBundleId, this });
									}
									command.Execute(new Dictionary<string, object>()
											                {
			                                                	{"CommandParameter", this},
			                                                	{"AttachedData", externalIdToResend}, // Set in InteractionSetAttachedDataWithDelay as CaseUid/BundleUid
											                });
								}
								if (timer != null)
								{
									timer.Dispose();
								}
							};
						}

						Timer timerSendDelay = new Timer(timerFix);
						// A period of -1 (Timeout.Infinite) makes the timer fire once, after
						// InteractionAttachedDataDelay.
						timerSendDelay.Change(CoreOptions.Default.InteractionAttachedDataDelay, -1);
					}
				}

				if (configAttachedData is IConfigAttachedData)
				{
					IConfigAttachedData userCfgDict = configAttachedData as IConfigAttachedData;

					// Work is done only when the override selector's value changed since it was
					// last applied. The stored OverrideValue is updated first, so the same value
					// is not processed twice.
					if (attachedData.ContainsKey(userCfgDict.OverrideKey) && attachedData.GetAsString(userCfgDict.OverrideKey) != userCfgDict.OverrideValue)
					{
						var overridenValue = attachedData.GetAsString(userCfgDict.OverrideKey);
						userCfgDict.OverrideValue = overridenValue;
						KeyValueCollection overRidenData = configAttachedDataManager.OverwriteOptions(overridenValue);
						// attachedDataOrdersLight starts as the new option keys. Each key already
						// in the layer is struck off, and what remains is added afterwards. For
						// example, a current layer {a:1, b:2} with new options {b:3, c:4} gives:
						// remove a, update b to 3, add c=4. All changes go in one
						// UpdateDictionaryElements call.
						attachedDataOrdersLight = new ArrayList(overRidenData.AllKeys);
						var currentAttachedDataKeys = userCfgDict.AttachedData.AllKeys;
						List<DictionaryElement> elementsChanged = new List<DictionaryElement>();

						foreach (var key in currentAttachedDataKeys)
						{
							var value = overRidenData.GetAsString(key);

							if (value == null)
							{
								elementsChanged.Add(new DictionaryElement(key, null, DictionaryElement.Kind.Remove));
							}
							else
							{
								if (value != userCfgDict.AttachedData.GetAsString(key))
								{
									elementsChanged.Add(new DictionaryElement(key, value, DictionaryElement.Kind.Update));
								}

								attachedDataOrdersLight.Remove(key);
							}
						}

						foreach (string key in attachedDataOrdersLight)
						{
							var value = overRidenData.GetAsString(key);
							if (value != null)
							{
								elementsChanged.Add(new DictionaryElement(key, value, DictionaryElement.Kind.Update));
							}
						}

						if (configAttachedData is IConfigAttachedData)
						{
							((IConfigAttachedData)configAttachedData).UpdateDictionaryElements(elementsChanged);
						}
					}
				}

				// Keys are copied under the collection's SyncRoot so the loop does not enumerate
				// the live collection while other threads may change it.
				if (FormattedObject != null)
				{
					attachedDataOrdersLight = new ArrayList(attachedData.AllKeys);
					Dictionary<string, string> business = new Dictionary<string, string>();

					var sortedKeys = new string[0];
					bool lockWasTaken = false;
					try
					{
						Monitor.Enter(((ICollection)FormattedObject.UserData).SyncRoot, ref lockWasTaken);
						sortedKeys = FormattedObject.UserData.Keys.ToArray();
					}
					finally
					{
						if (lockWasTaken)
						{
							Monitor.Exit(((ICollection)FormattedObject.UserData).SyncRoot);
						}
					}

					if (sortedKeys != null)
					{
						foreach (var key in sortedKeys)
						{
							// Only prefixed entries are synchronized; other UserData keys are left
							// alone. Each prefixed entry is removed when attached data no longer
							// has the key, or updated when the value changed. Its key is then
							// struck from the list of keys still to add.
							if (key.StartsWith(prepend))
							{
								var removeKey = key.Substring(prepend.Length);
								var value = attachedData.GetAsString(removeKey);

								if (value == null)
								{
									FormattedObject.UserData.Remove(key);
								}
								else
								{
									if (value != FormattedObject.UserData[key])
									{
										FormattedObject.UserData[key] = value;
									}
									attachedDataOrdersLight.Remove(removeKey);

								}
							}
						}
					}

					// Add the new attached data if they do not exists.
					foreach (string key in attachedDataOrdersLight)
					{
						var value = attachedData.GetAsString(key);

						if (value != null)
						{
							fullkey = prepend + key;
							FormattedObject.UserData[fullkey] = value;
						}
					}

				}
			}
		}

		/// <summary>
		/// Runs only once external ids are recorded and the internal CaseId and BundleId are both
		/// set. For each external id that differs from its internal one, it registers the mapping
		/// and flags the next attached-data refresh to re-send the external ids. If both ids
		/// already match, nothing is registered and the check runs again on later calls.
		/// </summary>
		private void UpdateTranslateId()
		{
			if (isInitializedexternalId && !string.IsNullOrEmpty(CaseId) && !string.IsNullOrEmpty(BundleId) && isInitializedTranslateId == false)
			{
				IIdTranslator idTranslator = container.Resolve<IIdTranslator>();
				if (!string.IsNullOrEmpty(ExternalCaseId) && ExternalCaseId != CaseId)
				{
					idTranslator.AddReferenceCaseId(CaseId, ExternalCaseId);
					isInitializedTranslateId = true;
					isNeedFixTranslation = true;
				}
				if (!string.IsNullOrEmpty(ExternalBundleId) && ExternalBundleId != BundleId)
				{
					idTranslator.AddReferenceBundleId(BundleId, ExternalBundleId);
					isInitializedTranslateId = true;
					isNeedFixTranslation = true;
				}
			}
		}

		/// <summary>
		/// Without a WPF Application, nothing is raised. From a background thread, the event is
		/// raised synchronously on the UI dispatcher at Send priority, so handlers always run on
		/// the UI thread.
		/// </summary>
		public virtual void OnInteractionEvent(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
		{
			if (interactionEvent != null)
			{
				if (Application.Current == null)
				{
					return;
				}

				if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, interactionEvent, this, new InteractionEventArgs(tsp));
				}
				else
				{
					interactionEvent(this, new InteractionEventArgs(tsp));
				}
			}
		}

		#endregion

		#region IInteraction Members

		#region Business Log Extension

		/// <summary>
		/// Setters in this class raise PropertyChanged only when the value actually changes, so
		/// assigning an equal value causes no binding update.
		/// </summary>
		public virtual string CategoryId
		{
			get { return categoryId; }
			set
			{
				if (value != categoryId)
				{
					categoryId = value;
					OnPropertyChanged("CategoryId");
				}
			}
		}

		public virtual bool IsCategoryApproved
		{
			get { return isCategoryApproved; }
			set
			{
				if (value != isCategoryApproved)
				{
					isCategoryApproved = value;
					OnPropertyChanged("IsCategoryApproved");
				}
			}
		}

		/// <summary>
		/// Return the state of IsPossibleToMarkDone
		/// </summary>
		public virtual bool IsItPossibleToMarkDone { get { return false; } set { } }

		/// <summary>
		/// Return the state of IsPossibleToConsult
		/// </summary>
		public virtual bool IsItPossibleToConsult { get { return false; } set { } }

		/// <summary>
		/// Return the state of IsPossibleToInsertStandardResponse
		/// </summary>
		public virtual bool IsItPossibleToInsertStandardResponse { get { return false; } set { } }

		/// <summary>
		/// Return the state of "Do not call" option availability
		/// </summary>
		public virtual bool IsItPossibleToMarkDoNotCall
		{
			get { return isItPossibleToMarkDoNotCall; }
			set
			{
				if (value != isItPossibleToMarkDoNotCall)
				{
					isItPossibleToMarkDoNotCall = value;
					OnPropertyChanged("IsItPossibleToMarkDoNotCall");
				}
			}
		}

		/// <summary>
		/// Return the state of "Call result" option availability
		/// </summary>
		public virtual bool IsItPossibleToSetCallResult
		{
			get { return isItPossibleToSetCallResult; }
			set
			{
				if (value != isItPossibleToSetCallResult)
				{
					isItPossibleToSetCallResult = value;
					OnPropertyChanged("IsItPossibleToSetCallResult");
				}
			}
		}

		/// <summary>
		/// Return the state of New Callback form availability
		/// </summary>
		public virtual bool IsItPossibleToSubmitNewCallback
		{
			get { return isItPossibleToSubmitNewCallback; }
			set
			{
				if (value != isItPossibleToSubmitNewCallback)
				{
					isItPossibleToSubmitNewCallback = value;
					OnPropertyChanged("IsItPossibleToSubmitNewCallback");
				}
			}
		}

		/// <summary>
		/// Return the state of Reschedule form availability
		/// </summary>
		public virtual bool IsItPossibleToReschedule
		{
			get { return isItPossibleToReschedule; }
			set
			{
				if (value != isItPossibleToReschedule)
				{
					isItPossibleToReschedule = value;
					OnPropertyChanged("IsItPossibleToReschedule");
				}
			}
		}

		/// <summary>
		/// Return the state of ReschedulOnNewNumber form availability
		/// </summary>
		public virtual bool IsItPossibleToRescheduleOnNewNumber
		{
			get { return isItPossibleToRescheduleOnNewNumber; }
			set
			{
				if (value != isItPossibleToRescheduleOnNewNumber)
				{
					isItPossibleToRescheduleOnNewNumber = value;
					OnPropertyChanged("IsItPossibleToRescheduleOnNewNumber");
				}
			}
		}

		/// <summary>
		/// Returns if is Possible To GetNext Record
		/// </summary>
		public virtual bool IsItPossibleToGetNextRecord
		{
			get { return isItPossibleToGetNextRecord; }
			set
			{
				if (value != isItPossibleToGetNextRecord)
				{
					isItPossibleToGetNextRecord = value;
					OnPropertyChanged("IsItPossibleToGetNextRecord");
				}
			}
		}

		public virtual bool IsRestoring
		{
			get { return isRestoring; }
			set
			{
				if (isRestoring != value)
				{
					isRestoring = value;
					OnPropertyChanged("IsRestoring");
				}
			}
		}

		/// <summary>
		/// The setter is ignored for types other than the two email types, so for other
		/// interactions the flag stays false.
		/// </summary>
		public bool IsEmailActionInProgress
		{
			get { return isEmailActionInProgress; }
			set
			{
				if (Type != "InteractionInboundEmail" && Type != "InteractionOutboundEmail")
					return;

				if (isEmailActionInProgress != value)
				{
					isEmailActionInProgress = value;
					OnPropertyChanged("IsEmailActionInProgress");
				}
			}
		}

		/// <summary>
		/// Gets or sets HasBeenPresentedIn
		/// </summary>
		public virtual bool HasBeenPresentedIn
		{
			get { return hasBeenPresentedIn; }
			set
			{
				if (hasBeenPresentedIn != value)
				{
					hasBeenPresentedIn = value;
					OnPropertyChanged("HasBeenPresentedIn");
				}
			}
		}

		/// <summary>
		/// Indicates whether the interaction is idle or not
		/// </summary>
		public bool IsIdle
		{
			get { return isIdle; }
			protected set
			{
				if (isIdle != value)
				{
					isIdle = value;
					OnPropertyChanged("IsIdle");
				}
			}
		} 
		#endregion

		/// <summary>
		/// Gets the State.
		/// </summary>
		/// <value>The State.</value>
		public virtual InteractionStateType State
		{
			get
			{
				return stateValue;
			}
			set
			{
				if (stateValue != value)
				{
					stateValue = value;
					OnPropertyChanged("State");
				}
			}
		}

		/// <summary>
		/// Indicates whether the main party is being silently monitored by the agent or not
		/// </summary>
		public virtual bool IsSilentMonitoring
		{
			get { return isSilentMonitoring; }
			set
			{
				if (isSilentMonitoring != value)
				{
					isSilentMonitoring = value;
					OnPropertyChanged("IsSilentMonitoring");
				}
			}
		}

		/// <summary>
		/// Indicates whether the main party's call is being recorded or not
		/// </summary>
		public virtual bool IsCallRecording
		{
			get { return isCallRecording; }
			set
			{
				if (isCallRecording != value)
				{
					isCallRecording = value;
					OnPropertyChanged("IsCallRecording");
				}
			}
		}

		/// <summary>
		/// Indicates whether the main party's screen is being recorded or not
		/// </summary>
		public virtual bool IsScreenRecording
		{
			get { return isScreenRecording; }
			set
			{
				if (isScreenRecording != value)
				{
					isScreenRecording = value;
					OnPropertyChanged("IsScreenRecording");
				}
			}
		}

		/// <summary>
		/// Indicates whether the main party is being monitored by the agent or not
		/// </summary>
		public virtual bool IsMonitoredByMe
		{
			get { return isMonitoredByMe; }
			set
			{
				if (isMonitoredByMe != value)
				{
					isMonitoredByMe = value;
					OnPropertyChanged("IsMonitoredByMe");
				}
			}
		}

		public SupervisorMode MonitoringMode
		{
			get { return monitoringMode; }
			set
			{
				if (monitoringMode != value)
				{
					monitoringMode = value;
					OnPropertyChanged("MonitoringMode");
				}
			}
		}

		/// <summary>
		/// Indicates whether the main party monitored by the agent is pending
		/// </summary>
		public virtual bool IsPending
		{
			// False is always accepted, but true is accepted only while HasParentCallback holds.
			// For example, a non-callback interaction starts pending. Setting false clears it, and
			// a later true is ignored.
			get { return isPending; }
			set
			{
				//SOLDANIA-11967: No pending for non-callback interaction
				if (value == false || HasParentCallback == true)
				{
					if (value != isPending)
					{
						isPending = value;
						OnPropertyChanged("IsPending");
					}
				}
			}
		}

		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>The duration.</value>
		public TimeSpan Duration
		{
			get { return duration; }
			protected set
			{
				if (duration != value)
				{
					duration = value;
					OnPropertyChanged("Duration");
				}
			}
		}

		/// <summary>
		/// Gets SecondaryDuration
		/// </summary>
		/// <value>The call wrapup duration.</value>
		public TimeSpan SecondaryDuration
		{
			get { return secondaryDuration; }
			// Tooltip bindings depend on SecondaryDuration through other property names, so those
			// names are notified too.
			protected set
			{
				if (secondaryDuration != value)
				{
					secondaryDuration = value;
					OnPropertyChanged("SecondaryDuration");
					OnPropertyChanged("PropertiesTooltipDuration");
					OnPropertyChanged("PropertiesTooltipSecondaryDuration");
				}
			}
		}

		/// <summary>
		/// Gets the InteractionId.
		/// </summary>
		/// <value>The InteractionId.</value>
		public virtual string InteractionId
		{
			get { return interactionId; }
			set
			{
				if (interactionId != value)
				{
					interactionId = value;
					OnPropertyChanged("InteractionId");
				}
			}
		}

		/// <summary>
		/// Gets the BundleId.
		/// </summary>
		public virtual string BundleId
		{
			get { return bundleId; }
			set
			{
				if (bundleId != value)
				{
					bundleId = value;
					OnPropertyChanged("BundleId");
				}
			}
		}

		/// <summary>
		/// Gets the Case Id
		/// </summary>
		public virtual string CaseId
		{
			get { return caseId; }
			set
			{
				if (caseId != value)
				{
					caseId = value;
					OnPropertyChanged("CaseId");
				}
			}
		}

		/// <summary>
		/// Gets the BundleId asigned by an external system
		/// </summary>
		public virtual string ExternalBundleId
		{
			get { return externalBundleId; }
			set
			{
				if (externalBundleId != value)
				{
					externalBundleId = value;
					OnPropertyChanged("ExternalBundleId");
				}
			}
		}

		/// <summary>
		/// Gets the Case Id assigned by an external system
		/// </summary>
		public virtual string ExternalCaseId
		{
			get { return externalCaseId; }
			set
			{
				if (externalCaseId != value)
				{
					externalCaseId = value;
					OnPropertyChanged("ExternalCaseId");
				}
			}
		}

		/// <summary>
		/// Gets the enterprise interaction.
		/// </summary>
		/// <value>The enterprise interaction.</value>
		public virtual Torravan.Enterprise.Model.Interaction.IInteraction EntrepriseInteractionCurrent
		{
			get { return entrepriseInteraction; }
			set
			{
				if (entrepriseInteraction != value)
				{
					entrepriseInteraction = value;
					OnPropertyChanged("EntrepriseInteraction");
				}
			}
		}

		public virtual Torravan.Platform.Commons.Protocols.IMessage EntrepriseLastInteractionEvent
		{
			get { return entrepriseLastInteractionEvent; }
			set
			{
				if (entrepriseLastInteractionEvent != value)
				{
					entrepriseLastInteractionEvent = value;
					OnPropertyChanged("EntrepriseLastInteractionEvent");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this interaction is a child interaction.
		/// </summary>
		public virtual bool IsChildInteraction
		{
			get { return isChildInteraction; }
			set
			{
				if (isChildInteraction != value)
				{
					isChildInteraction = value;
					OnPropertyChanged("IsChildInteraction");
				}
			}
		}

		public virtual IList<IInteraction> ChildInteractions { get; private set; }

		/// <summary>
		/// Each read allocates a new array copy of ancestorIds.
		/// </summary>
		public virtual string[] AncestorIds { get { return ancestorIds.ToArray(); } }

		/// <summary>
		/// Indicates whether the interaction has one ore more child interactions.
		/// </summary>
		public bool HasChildInteraction
		{
			// Computed on each read. No PropertyChanged is raised for it when ChildInteractions
			// changes.
			get { return ChildInteractions.Count > 0; }
		}

		/// <summary>
		/// Gets the parent interaction.
		/// </summary>
		/// <value>The parent interaction.</value>
		public virtual string ParentInteractionId
		{
			get { return parentInteractionId; }
			set
			{
				if (parentInteractionId != value)
				{
					parentInteractionId = value;
					OnPropertyChanged("ParentInteractionId");
					// ParentInteraction is looked up from this id, so listeners to
					// ParentInteraction are told as well.
					OnPropertyChanged("ParentInteraction");
				}
			}
		}

		/// <summary>
		/// Resolved through the interaction manager on every read. Returns null for a missing or
		/// empty id, or when the manager no longer knows it.
		/// </summary>
		public virtual IInteraction ParentInteraction
		{
			get
			{
				if (string.IsNullOrEmpty(ParentInteractionId))
				{
					return null;
				}
				return interactionManager.GetInteractionById(ParentInteractionId);
			}
		}

		public virtual IList<Torravan.Enterprise.Model.Interaction.IInteraction> EntrepriseInteractions { get; private set; }

		/// <summary>
		/// Gets the agent.
		/// </summary>
		/// <value>The agent.</value>
		public virtual IAgent Agent
		{
			get { return agent; }
		}

		/// <summary>
		/// Prefers the media's enterprise agent, updated with configuration by Agent.
		/// Agent.EnterpriseAgent is used only when there is no media. If media exists but has no
		/// agent, the result is null.
		/// </summary>
		public virtual Torravan.Enterprise.Agent.IAgent EnterpriseAgent
		{
			get
			{
				Torravan.Enterprise.Agent.IAgent enterpriseAgent = null;
				if (Media != null)
				{
					enterpriseAgent = Media.EntrepriseAgent;
					if (enterpriseAgent != null && Agent != null)
					{
						enterpriseAgent = Agent.UpdateEnterpriseAgentWithConfig(enterpriseAgent);
					}
				}
				else
				{
					enterpriseAgent = Agent.EnterpriseAgent;
				}
				return enterpriseAgent;
			}
		}

		/// <summary>
		/// Gets the disposition code.
		/// </summary>
		/// <value>The disposition code.</value>
		public virtual IDispositionCode DispositionCode
		{
			// The setter raises no notification. Code that changes the disposition code raises
			// "DispositionCode" explicitly after it finishes building.
			get { return dispositionCode; }
			set { dispositionCode = value; }
		}

		/// <summary>
		/// Gets the media.
		/// </summary>
		/// <value>The media.</value>
		public virtual IMedia Media
		{
			get { return media; }
			protected set
			{
				if (media != value)
				{
					media = value;
					OnPropertyChanged("Media");
				}
			}
		}

		public IConfigManager ContextualConfigManager
		{
			get { return configManager; }
		}

		public IDictionary<string, object> UserData { get; private set; }
		public IDictionary<string, object> ViewData { get; private set; }
		#endregion

		/// <summary>
		/// Lock-free subscription: the combined delegate is stored only if the field still holds
		/// the value it was built from, and otherwise the loop retries. Concurrent subscribers
		/// therefore never overwrite each other. The same pattern is used for PropertyChanged.
		/// </summary>
		public virtual event EventHandler<InteractionEventArgs> InteractionEvent
		{
			add
			{
				EventHandler<InteractionEventArgs> current = interactionEvent;
				EventHandler<InteractionEventArgs> prev;
				do
				{
					prev = current;
					EventHandler<InteractionEventArgs> combined = (EventHandler<InteractionEventArgs>)Delegate.Combine(prev, value);
					current = Interlocked.CompareExchange(ref interactionEvent, combined, prev);
				}
				while (current != prev);
			}
			remove
			{
				EventHandler<InteractionEventArgs> current = interactionEvent;
				EventHandler<InteractionEventArgs> prev;
				do
				{
					prev = current;
					EventHandler<InteractionEventArgs> removed = (EventHandler<InteractionEventArgs>)Delegate.Remove(prev, value);
					current = Interlocked.CompareExchange(ref interactionEvent, removed, prev);
				}
				while (current != prev);
			}
		}

		public override string ToString()
		{
			// For example, Type "T", InteractionId "42" and enterprise id "E7" give "[T: 42/E7]".
			// Without an enterprise interaction, the last part is empty: "[T: 42/]".
			return string.Format("[{0}: {1}/{2}]", Type, InteractionId, EntrepriseInteractionCurrent != null ? EntrepriseInteractionCurrent.Id : "");
		}

		#region IInteraction Members

		/// <summary>
		/// Gets a value indicating whether this instance is initialized.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is initialized; otherwise, <c>false</c>.
		/// </value>
		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Indicates whether the dispoistion code is created or not
		/// </summary>
		public bool IsDispositionCodeCreated { get; protected set; }

		/// <summary>
		/// Is it possible to create the disposition code
		/// </summary>
		protected bool IsItPossibleToCreateDispositionCode { get; set; }

		/// <summary>
		/// Initializes the interaction.
		/// </summary>
		public virtual void Initialize()
		{
			if (!IsInitialized)
			{
				IsInitialized = true;
			}
			// Initialize attached data
			OnRefreshAttachedData();
			// CT-25965
			UpdateTranslateId();
		}

		/// <summary>
		/// Returns false when a code already exists, there is no enterprise interaction, the
		/// interaction is not the main or next-main one in the main bundle, or the enablement
		/// helper says no. A null helper result leaves IsItPossibleToCreateDispositionCode
		/// unchanged. True is returned after building even if no code resulted;
		/// IsDispositionCodeCreated then stays false and a later call may try again.
		/// </summary>
		public virtual bool CreateDispositionCode()
		{
			if (IsDispositionCodeCreated == true)
				return false;

			if (EntrepriseInteractionCurrent == null)
				return false;

			// only on main interaction in bundle
			if (interactionManager.IsMainInteractionInMainBundle(this) || interactionManager.IsInteractionNextMainInteractionInMainBundle(this))
			{
				var dispositionCodeEnablementExtensions = new List<IDispositionCodeEnablementExtension>(container.ResolveAll<IDispositionCodeEnablementExtension>());

				bool? flag = DispositionCodeHelper.IsDispositionCodeEditable(this, dispositionCodeEnablementExtensions);

				if (flag.HasValue)
				{
					if (!flag.Value)
					{
						IsItPossibleToCreateDispositionCode = false;
						return false;
					}

					IsItPossibleToCreateDispositionCode = true;
					if (log.IsDebugEnabled == true)
					{
						log.DebugFormat("CreateDispositionCode {0}", new object[] { this });
					}
					UpdateDispositionCode();
					if (DispositionCode != null)
						IsDispositionCodeCreated = true;
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Writes the selected value's name under the code's key. For the None entry or no match,
		/// it writes an empty string, and UpdateDispositionCode reads that back as an explicit None
		/// selection.
		/// </summary>
		public void SelectDispositionCodeSetAttachedData(string dispositionCodeValueName)
		{
			if (DispositionCode == null)
				return;

			IDispositionCodeValue selectDispositionCode = DispositionCode.Select(dispositionCodeValueName);
			string attachedDataValueToSend = "";
			if (selectDispositionCode != null && !(selectDispositionCode is IDispositionCodeValueNone))
			{
				attachedDataValueToSend = selectDispositionCode.Name;
			}
			log.Debug("[.DC.] SelectDispositionCode... Set corresponding Attached Data : Key = " + DispositionCode.CodeKeyName + ", Value = " + attachedDataValueToSend);
			SetAttachedData(DispositionCode.CodeKeyName, attachedDataValueToSend);
		}

		/// <summary>
		/// Creates the dispostion code.
		/// </summary>
		protected virtual void UpdateDispositionCode()
		{
			UpdateDispositionCode(true);
		}

		/// <summary>
		/// Creates the dispostion code.
		/// </summary>
		protected virtual void UpdateDispositionCode(bool useDelegateAttachedData)
		{
			try
			{
				//SOLDANIA-12174: Read the business attribute name from configuration
				string businessAttributeName = coreOptions.InteractionDispositionValueBusinessAttribute;
				if (!string.IsNullOrEmpty(businessAttributeName))
				{
					IConfigurationService configurationService = container.Resolve<IConfigurationService>();

					CfgEnumeratorQuery enumeratorQuery = new CfgEnumeratorQuery();
					enumeratorQuery.TenantDbid = configurationService.WorkingTenant;
					enumeratorQuery.Name = coreOptions.InteractionDispositionValueBusinessAttribute;
					CfgEnumerator cfgEnumerator = configurationService.RetrieveObject<CfgEnumerator>(enumeratorQuery);

					if (cfgEnumerator != null)
					{
						CfgEnumeratorValueQuery businessAttributeValueQuery = new CfgEnumeratorValueQuery();
						businessAttributeValueQuery.EnumeratorDbid = cfgEnumerator.DBID;
						businessAttributeValueQuery.TenantDbid = configurationService.WorkingTenant;

						if (log.IsDebugEnabled)
						{
							log.Debug("[.Dispo.DC.] RetrieveMultipleObjects Begin CfgEnumeratorValue");
						}
						ICollection<CfgEnumeratorValue> cfgEnumeratorValues = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(businessAttributeValueQuery);
						if (log.IsDebugEnabled)
						{
							log.Debug("[.Dispo.DC.] RetrieveMultipleObjects End CfgEnumeratorValue");
						}
						if (cfgEnumeratorValues.Count > 0)
						{
							//SOLDANIA-12688
							IList<string> orderedCodes = new List<string>();
							if ((cfgEnumerator.UserProperties != null) && (cfgEnumerator.UserProperties.ContainsKey("interaction-workspace")))
							{
								var workspaceproperties = cfgEnumerator.UserProperties.GetAsKeyValueCollection("interaction-workspace");
								string keysString = null;

								if (workspaceproperties != null && workspaceproperties.ContainsKey("interaction.disposition.order"))
								{
									keysString = workspaceproperties.GetAsString("interaction.disposition.order");
								}

								if (string.IsNullOrEmpty(keysString))
									keysString = "";

								// Any of , ; | / \ separates names, and empty pieces are dropped.
								// For example, "Sale, NoSale|Later" gives Sale, NoSale and Later
								// after trimming. These later get orders 1, 2 and 3.
								string[] keys = keysString.Split(new[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
								for (int i = 0; i < keys.Length; i++)
								{
									orderedCodes.Add(keys[i].Trim());
								}
							}

							IFormattedCfgBusinessAttribute formattedValueBusiness = container.Resolve<IFormattedCfgBusinessAttribute>();
							formattedValueBusiness.Name = cfgEnumerator.Name;
							formattedValueBusiness.DisplayName = cfgEnumerator.DisplayName;
							formattedValueBusiness.Description = cfgEnumerator.Description;
							formattedValueBusiness.AnnexValue = formattedValueBusiness.GetAnnexValue(cfgEnumerator.UserProperties);
							string labelResult = formattedValueBusiness.FormattedString;
							// The label is read before the formatted helper is released.
							formattedValueBusiness.Release();

							DispositionCode = container.Resolve<IDispositionCode>();
							DispositionCode.BusinessAttributeSourceName = cfgEnumerator.Name;
							DispositionCode.Label = labelResult;
							DispositionCode.CodeKeyName = coreOptions.InteractionDispositionDispositionCodeKeyName;
							// A parent callback overrides the configured mandatory flag.
							if (HasParentCallback)
							{
								// No Disposition for a Callback Interaction
								log.Debug(String.Format("[.Callback.] UpdateDispositionCode... DC not mandatory for voice with ParentCallback!"));
								DispositionCode.IsMandatory = false;
							}
							else
							{
								// Set IsMandatory by Configuration
								DispositionCode.IsMandatory = coreOptions.InteractionDispositionCodeIsMandatory;
							}
							// Set IsMandatoryOnXXX
							DispositionCode.IsMandatoryOnTransferEmailAction = false;
							DispositionCode.IsMandatoryOnForwardEmailAction = false;
							
							// Both email flags are reset first, then set from the option list,
							// case-insensitively. For example, "Transfer" sets the transfer flag,
							// and entries other than transfer or forward are ignored.
							var emailmandatoryactions = coreOptions.InteractionDispositionEmailMandatoryActions;
							foreach(var emailmandatoryaction in emailmandatoryactions)
							{
								if (emailmandatoryaction.ToLowerInvariant() == "transfer" )
								{
									DispositionCode.IsMandatoryOnTransferEmailAction = true;
								}
								else if (emailmandatoryaction.ToLowerInvariant() == "forward" )
								{
									DispositionCode.IsMandatoryOnForwardEmailAction = true;
								}
							}

							DispositionCode.UseConnectionId = coreOptions.InteractionDispositionCodeUseConnectionId;
							DispositionCode.IsReadOnlyOnIdle = coreOptions.InteractionDispositionCodeIsReadOnlyOnIdle;
							DispositionCode.UseAttachedData = coreOptions.InteractionDispositionCodeUseAttachedData;

							//<!--SOLDANIA-12449 Add IDispositionCode to blank / default item -->
							IDispositionCodeValueNone dispositionCodeValueNone = container.Resolve<IDispositionCodeValueNone>();
							dispositionCodeValueNone.Initialize();
							dispositionCodeValueNone.DictionaryKey = "Windows.Common.Label.None";
							dispositionCodeValueNone.DictionaryTarget = "Text";
							// Order 0 places the None entry ahead of every configured value.
							dispositionCodeValueNone.Order = 0;
							var listOfDispositionCodeValues = new List<IDispositionCodeValue>();
							listOfDispositionCodeValues.Add(dispositionCodeValueNone);

							bool isChecked = false;

							// Null means the key is absent or not a string, and the default value
							// is then picked. An empty string means None was chosen explicitly.
							string currentDPCode = GetAttachedData(DispositionCode.CodeKeyName) as string;

							if (currentDPCode == "")
							{
								//SOLDANIA-12704
								isChecked = true;
								dispositionCodeValueNone.IsSelected = true;
							}

							foreach (CfgEnumeratorValue item in cfgEnumeratorValues)
							{
								// Disabled values are skipped entirely, so they can be neither
								// listed nor selected.
								if (item.State == CfgObjectState.CFGEnabled)
								{
									IDispositionCodeValue dispositionCodeValue = container.Resolve<IDispositionCodeValue>();
									dispositionCodeValue.Name = item.Name;
									dispositionCodeValue.Path = item.ObjectPath;
									dispositionCodeValue.DisplayName = item.DisplayName;
									dispositionCodeValue.Description = item.Description;
									//SOLDANIA-11183
									dispositionCodeValue.BusinessAttributeName = coreOptions.InteractionDispositionValueBusinessAttribute;
									dispositionCodeValue.IsDefault = (item.IsDefault == CfgFlag.CFGTrue);
									dispositionCodeValue.Initialize();
									dispositionCodeValue.GenerateDisplayNameAnnexValue(item.UserProperties, configurationService.WorkingTenantName);
									int order = Int32.MaxValue;

									//SOLDANIA-12095
									if (orderedCodes.Contains(item.Name))
									{
										// Listed codes get their 1-based position, so they sort
										// after None (0). Unlisted codes keep Int32.MaxValue and
										// sort last. For example, with order "X;Y", Y gets 2.
										order = orderedCodes.IndexOf(item.Name) + 1;
									}
									dispositionCodeValue.Order = order;

									listOfDispositionCodeValues.Add(dispositionCodeValue);
									// With no current value, the first enabled default in
									// configuration order is selected. Otherwise only an exact,
									// case-sensitive name match is selected. For example, current
									// value "B" with A (default) and B selects B only.
									if (string.IsNullOrEmpty(currentDPCode))
									{
										if (dispositionCodeValue.IsDefault && !isChecked)
										{
											dispositionCodeValue.IsSelected = true;
											isChecked = true;
										}
									}
									else if (String.Equals(currentDPCode, dispositionCodeValue.Name, StringComparison.Ordinal))
									{
										dispositionCodeValue.IsSelected = true;
										isChecked = true;
									}
								}
							}
							// Sort uses the values' own default comparison, presumably by Order.
							// The sorted list is then appended to the code's list.
							listOfDispositionCodeValues.Sort();
							DispositionCode.ListOfDispositionCodeValue.AddRange(listOfDispositionCodeValues);
							listOfDispositionCodeValues.Clear();
							// A real selection is written back under the code key. With no
							// selection, None is marked selected and nothing is written.
							if (isChecked)
							{
								if (dispositionCodeValueNone.IsSelected == false)
								{
									//SOLDANIA-11819 : Dispo is not set in IW if connection drops during chat phase
									if (useDelegateAttachedData)
									{
										if (UserData != null)
										{
											// The delegate collection is created on demand and
											// stored in UserData. Later writes into it change the
											// collection in place and raise no UserData change.
											KeyValueCollection lKVC = UserData.TryGetValue("IW_DelegateAttachedData") as KeyValueCollection;
											if (lKVC == null)
											{
												lKVC = new KeyValueCollection();
												UserData["IW_DelegateAttachedData"] = lKVC;
											}
											lKVC[DispositionCode.CodeKeyName] = DispositionCode.SelectedDispositionCodeValue.Name;
										}
									}
									else
									{
										SetAttachedDataWithDelay(new KeyValueCollection()
                                        	                          {
                                        	                          	{DispositionCode.CodeKeyName, DispositionCode.SelectedDispositionCodeValue.Name}
                                        	                          });
									}
								}
							}
							else
							{
								dispositionCodeValueNone.IsSelected = true;
							}
							OnPropertyChanged("DispositionCode");
						}
						else
						{
							log.Error("[.Dispo.DC.] The Business Attribute :'" + businessAttributeName + "' is Empty");
						}
					}
					else
					{
						log.Error("[.Dispo.DC.] Cannot find the Business Attribute :'" + businessAttributeName + "'");
					}
				}
			}
			catch (ProtocolException protocolException)
			{
				log.WarnFormat("[.Dispo.DC.] UpdateDispositionCode: Connection Config Server Exception: {0}", new object[] { protocolException.Message });
			}
			catch (Exception e)
			{
				log.Error("[.Dispo.DC.] UpdateDispositionCode: Exception ", e);
			}
		}

		/// <summary>
		/// Releases and clears every value, then drops the code. Callers must check that
		/// DispositionCode is not null first.
		/// </summary>
		private void CleanUpDispositionCode()
		{
			if (DispositionCode.ListOfDispositionCodeValue != null)
			{
				foreach (var item in DispositionCode.ListOfDispositionCodeValue)
				{
					item.Release();
				}
				DispositionCode.ListOfDispositionCodeValue.Clear();
			}
			DispositionCode = null;
		}

		/// <summary>
		/// Refresh the Disposition Code
		/// </summary>
		private void RefreshDispositionCode()
		{
			if ((IsDispositionCodeCreated == true) || (IsItPossibleToCreateDispositionCode == true))
			{
				if (DispositionCode != null)
				{
					string businessAttributeName = coreOptions.InteractionDispositionValueBusinessAttribute;
					if (string.IsNullOrEmpty(businessAttributeName))
					{
						log.DebugFormat("[.DC.] Clean Up {0}", new object[] { this });
						CleanUpDispositionCode();
						IsDispositionCodeCreated = false;
						OnPropertyChanged("DispositionCode");
					}
					else if (DispositionCode.BusinessAttributeSourceName != businessAttributeName)
					{
						log.DebugFormat("[.DC.] New Business Attribute for the Disposition Code {0} {1}", new object[] { businessAttributeName, this });
						CleanUpDispositionCode();
						UpdateDispositionCode(false);
						if (DispositionCode == null)
						{
							IsDispositionCodeCreated = false;
							OnPropertyChanged("DispositionCode");
						}
					}
					else
					{
						RefreshDispositionCodeOptions();
					}
				}
				else
				{
					UpdateDispositionCode(false);
					if (DispositionCode == null)
					{
						IsDispositionCodeCreated = false;
						OnPropertyChanged("DispositionCode");
					}
				}
			}
		}

		/// <summary>
		/// Refresh the DispositionCode Options
		/// </summary>
		private void RefreshDispositionCodeOptions()
		{
			if (DispositionCode != null)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("[.DC.] RefreshDispositionCodeOptions");
				}

				// Update Disposition Code Key Name
				if (DispositionCode.CodeKeyName != coreOptions.InteractionDispositionDispositionCodeKeyName)
				{
					DispositionCode.CodeKeyName = coreOptions.InteractionDispositionDispositionCodeKeyName;
					RefreshDispositionCodeValue();
				}

				// Update IsMandatory
				if (HasParentCallback)
				{
					// No Disposition for a Callback Interaction
					log.Debug(String.Format("[.Callback.] RefreshDispositionCodeOptions... DC not mandatory for voice with ParentCallback!"));
					DispositionCode.IsMandatory = false;
				}
				else
				{
					// Set IsMandatory by Configuration
					DispositionCode.IsMandatory = coreOptions.InteractionDispositionCodeIsMandatory;
				}

				// Update IsMandatoryOnXXX
				DispositionCode.IsMandatoryOnTransferEmailAction = false;
				DispositionCode.IsMandatoryOnForwardEmailAction = false;
				var emailmandatoryactions = coreOptions.InteractionDispositionEmailMandatoryActions;
				foreach(var emailmandatoryaction in emailmandatoryactions)
				{
					if (emailmandatoryaction.ToLowerInvariant() == "transfer" )
					{
						DispositionCode.IsMandatoryOnTransferEmailAction = true;
					}
					else if (emailmandatoryaction.ToLowerInvariant() == "forward" )
					{
						DispositionCode.IsMandatoryOnForwardEmailAction = true;
					}
				}
				
				DispositionCode.UseConnectionId = coreOptions.InteractionDispositionCodeUseConnectionId;

				// Update IsReadOnlyOnIdle
				if (DispositionCode.IsReadOnlyOnIdle != coreOptions.InteractionDispositionCodeIsReadOnlyOnIdle)
				{
					DispositionCode.IsReadOnlyOnIdle = coreOptions.InteractionDispositionCodeIsReadOnlyOnIdle;
					OnPropertyChanged("DispositionCode");
				}

				// Update UseAttachedData
				DispositionCode.UseAttachedData = coreOptions.InteractionDispositionCodeUseAttachedData;
			}
		}

		/// <summary>
		/// Refresh the DispositionCode Value (If the CodeKeyName has changed)
		/// </summary>
		private void RefreshDispositionCodeValue()
		{
			if (DispositionCode != null)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("[.DC.] RefreshDispositionCodeValue");
				}

				string currentDPCode = GetAttachedData(DispositionCode.CodeKeyName) as string;
				bool isSelected = false;

				if (currentDPCode == "")
				{
					DispositionCode.Select(null);
					isSelected = true;
				}

				foreach (IDispositionCodeValue code in DispositionCode.ListOfDispositionCodeValue)
				{
					if (string.IsNullOrEmpty(currentDPCode))
					{
						if (code.IsDefault == false || isSelected)
							continue;
						DispositionCode.Select(code.Name);
						isSelected = true;
						break;
					}
					else if (String.Equals(currentDPCode, code.Name, StringComparison.Ordinal))
					{
						DispositionCode.Select(code.Name);
						isSelected = true;
						break;
					}
				}

				if (isSelected)
				{
					// Update the Attached Data to the selected disposition code value
					IDispositionCodeValue codeValue = DispositionCode.SelectedDispositionCodeValue;
					if (codeValue.Name != null)
					{
						SetAttachedDataWithDelay(new KeyValueCollection()
													{
														{DispositionCode.CodeKeyName, DispositionCode.SelectedDispositionCodeValue.Name}
													});
					}
				}
				else
				{
					DispositionCode.Select(null);
				}
			}
		}

		/// <summary>
		/// Sends the data through the "InteractionSetAttachedDataWithDelay" command chain once,
		/// after InteractionAttachedDataDelay. The callback runs on a thread-pool thread and
		/// disposes its own timer.
		/// </summary>
		protected virtual void SetAttachedDataWithDelay(KeyValueCollection attachedData)
		{
			Timer dispoTimer = new Timer(state =>
			                             	{
			                             		Timer timer = state as Timer;
			                             		IChainOfCommand chainedComand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionSetAttachedDataWithDelay");

			                             		if (chainedComand != null)
			                             		{
			                             			chainedComand.Execute(
			                             				new Dictionary<string, object>()
			                             					{
			                             						{"CommandParameter", this},
			                             						{"AttachedData", attachedData},
			                             					});
			                             		}
			                             		if (timer != null)
			                             		{
			                             			timer.Dispose();
			                             		}
			                             	});

			dispoTimer.Change(CoreOptions.Default.InteractionAttachedDataDelay, -1);
		}

		/// <summary>
		/// Releases this instance.
		/// </summary>
		public virtual void Release()
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Release Interaction {0}", new object[] { this });
			}
			//CORE-705
			if (showPostCallDuration)
			{
				StopDurationTimer();
			}

			if (FormattedObject != null)
			{
				FormattedObject.Release();
			}

			if (DispositionCode != null)
			{
				if (DispositionCode.ListOfDispositionCodeValue != null)
				{
					foreach (var item in DispositionCode.ListOfDispositionCodeValue)
					{
						item.Release();
					}
					DispositionCode.ListOfDispositionCodeValue.Clear();
					DispositionCode = null;
				}
			}

			UserData.Clear();
			ViewData.Clear();
			if (InteractionParties != null)
			{
				foreach (IInteractionParty item in InteractionParties)
				{
					item.Release();
				}
				InteractionParties.Clear();
			}

			configManager.MultipleElementDictionaryChanged -= configManager_KeysDictionaryChanged;

			//CORE-1028, CORE-1029, CORE-1030, CORE-1031
			((INotifyCollectionChanged)UserData).CollectionChanged -= UserData_CollectionChanged;

			//SOLDANIA-9281
			configManager.Release();
			coreOptions = null;

			if (Alarm != null)
			{
				this.Alarm.Release();
				this.Alarm = null;
			}
		}

		#endregion

		///<summary>
		/// Gets a value indicating whether the interaction is observed using Silent Monitoring.
		///</summary>
		public virtual bool IsObserver
		{
			get { return isObserver; }
			protected set
			{
				if (value != isObserver)
				{
					isObserver = value;
					OnPropertyChanged("IsObserver");
				}
			}
		}

		/// <summary>
		/// Kept apart from StartDate because the tick may move it forward when the computed
		/// duration is negative.
		/// </summary>
		private DateTime StartDateDuration { get; set; }

		public virtual DateTime StartDate { get; private set; }

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler prev;
				do
				{
					prev = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(prev, value);
					current = Interlocked.CompareExchange(ref this.propertyChanged, combined, prev);
				}
				while (current != prev);
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler prev;
				do
				{
					prev = current;
					PropertyChangedEventHandler removed = (PropertyChangedEventHandler)Delegate.Remove(prev, value);
					current = Interlocked.CompareExchange(ref this.propertyChanged, removed, prev);
				}
				while (current != prev);
			}
		}

		/// <summary>
		/// Raised on the calling thread; unlike OnInteractionEvent, there is no dispatcher
		/// marshalling here.
		/// </summary>
		protected virtual void OnPropertyChanged(string info)
		{
			if (propertyChanged != null)
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		/// <summary>
		/// Only one source feeds Duration, chosen in this order: in-focus stopwatch, then hold
		/// counter with running total, then post-call counter, then elapsed time since
		/// StartDateDuration.
		/// </summary>
		public void dispatcherTimer_Tick(object stateObject)
		{
			//SOLDANIA-10160 Def #140
			if (CoreOptions.Default.ShowInFocusInteractionTime)
			{
				Duration = inFocusDuration.Elapsed;
			}
			else if (displayHoldDuration)
			{
				Duration = DateTime.Now - startHoldTime;
				SecondaryDuration = DateTime.Now - StartDateDuration;
			}
			else if (displayPostCallDuration)
			{
				Duration = DateTime.Now - startPostCallTime;
			}
			else
			{
				//CORE-1884, update duration if event stop arrives before start. StartDateDuration maybe reset to avoid huge call duration
				TimeSpan theDuration = DateTime.Now - StartDateDuration;
				// For example, if StartDateDuration is 5 seconds ahead of now, the result would be
				// -5 seconds. The start is moved to now and 0 is shown, and counting continues
				// from there.
				if (theDuration.TotalSeconds < 0)
				{
					StartDateDuration = DateTime.Now;
					theDuration = TimeSpan.Zero;
				}

				Duration = theDuration;
			}
		}

		/// <summary>
		/// Only customer parties are filled. Any stored "Contact.Attribute" dictionary is copied
		/// into the party's formatted data, and the party is linked back to this interaction when
		/// it supports that. Any exception, including a stored attribute that is not a
		/// Dictionary&lt;string,string&gt;, is logged as a warning.
		/// </summary>
		protected void SetCustomerInformation(IInteractionParty interactionParty)
		{
			try
			{
				if (interactionParty.InteractionPartyType != InteractionPartyType.Customer)
				{
					return;
				}

				{
					// SOLDANIA-12122 
					object attribute;
					UserData.TryGetValue("Contact.Attribute", out attribute);
					if (attribute != null)
					{
						Dictionary<string, string> attributeDictionary = attribute as Dictionary<string, string>;
						KeyValuePair<string, string>[] allAttributes = attributeDictionary.ToArray<KeyValuePair<string, string>>();
						foreach (KeyValuePair<string, string> pair in allAttributes)
						{
							interactionParty.FormattedObject.UserData[pair.Key] = pair.Value;
						}
					}

					if (interactionParty.FormattedObject is IFormattedPartyInformation)
					{
						(interactionParty.FormattedObject as IFormattedPartyInformation).RelatedInteraction = this;
					}

					if (log.IsDebugEnabled)
					{
						log.DebugFormat("[CustomerParty] {0} {1,40}  {2}", new object[] { interactionParty.FormattedObject.FormattedString, "Set", this });
					}
				}
			}
			catch (Exception e)
			{
				log.Warn("SetCustomerInformation, It is not possible to set Customer Party, Exception", e);
			}
		}

		/// <summary>
		/// Applies to Customer and NoAction parties. A "Contact.Id" update also stores ContactId on
		/// the party and promotes a NoAction party to Customer. For example, updating
		/// {Contact.Id:"7"} on a NoAction party makes it a Customer with ContactId "7".
		/// </summary>
		protected void UpdateCustomerParty(Dictionary<string, string> Update, IList<string> Remove)
		{
			foreach (IInteractionParty interactionParty in InteractionParties)
			{
				// Only Main Party (communicating with agent)
				if (interactionParty.InteractionPartyType == InteractionPartyType.Customer || interactionParty.InteractionPartyType == InteractionPartyType.NoAction)
				{
					if (Update != null && interactionParty.FormattedObject != null && interactionParty.FormattedObject.UserData != null)
					{
						foreach (string item in Update.Keys)
						{
							if (item == "Contact.Id" )
							{
								//SOLDANIA-13232 Fix the contact Id in TP-MC-Consult
								interactionParty.UserData["ContactId"] = Update[item];
								interactionParty.InteractionPartyType = InteractionPartyType.Customer;
							}
							interactionParty.FormattedObject.UserData[item] = Update[item];
						}
					}

					if (Remove != null && interactionParty.FormattedObject != null && interactionParty.FormattedObject.UserData != null)
					{
						foreach (string item in Remove)
						{
							interactionParty.FormattedObject.UserData.Remove(item);
						}
					}

					if ((log.IsDebugEnabled) && interactionParty.FormattedObject != null)
					{
						log.DebugFormat("[CustomerParty] {0} {1,40}  {2}", new object[] { interactionParty.FormattedObject.FormattedString, "Update", this });
					}
				}
			}
		}

		//CORE-1028, CORE-1029, CORE-1030, CORE-1031
		private void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
			{
				foreach (object item in e.NewItems)
				{
					Dictionary<string, string> delta = new Dictionary<string, string>();
					KeyValuePair<string, object> keyValuePair = (KeyValuePair<string, object>)item;
					//SOLDANIA-13220
					if ("Contact.Attribute".Equals(keyValuePair.Key))
					{
						IDictionary<string, string> attributes = keyValuePair.Value as IDictionary<string, string>;
						List<string> attributeToRemove = new List<string>();
						foreach (string key in FormattedObject.UserData.Keys)
						{
							if (key.StartsWith("Contact."))
							{
								attributeToRemove.Add(key);
							}
						}
						if (attributes != null)
						{
							foreach (string attributeKey in attributes.Keys)
							{
								if (attributeToRemove.Contains(attributeKey))
								{
									attributeToRemove.Remove(attributeKey);
								}
								if (!IsMarkedConsultation)
								{
									FormattedObject.UserData[attributeKey] = attributes[attributeKey];
								}
								delta[attributeKey] = attributes[attributeKey];
							}
							if (!IsMarkedConsultation)
							{
								foreach (string deltakey in attributeToRemove)
								{
									FormattedObject.UserData.Remove(deltakey);
								}
							}
							UpdateCustomerParty(delta, attributeToRemove);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a bool property by name through reflection and appends its name when true,
		/// separated by " | ". For example, two true flags give "IsItPossibleToReschedule |
		/// IsItPossibleToGetNextRecord". The name must be a bool property, otherwise this throws.
		/// </summary>
		protected void AddIsPossibleToString(string isPossible, StringBuilder possibleStringBuilder)
		{
			var flag = GetType().GetProperty(isPossible, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(this, null);
			var isPossibleBool = (bool)flag;
			if (isPossibleBool)
			{
				if (possibleStringBuilder.Length > 0)
				{
					possibleStringBuilder.Append(" | ");
				}
				possibleStringBuilder.Append(isPossible);
			}
		}

		/// <summary>
		/// Always appends, as Name:'value'. For example, IsIdle and then State give "IsIdle:'True'
		/// | State:'Ringing'".
		/// </summary>
		protected void AddStateToString(string property, StringBuilder stateStringBuilder)
		{
			var state = GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(this, null);
			if (stateStringBuilder.Length > 0)
			{
				stateStringBuilder.Append(" | ");
			}
			stateStringBuilder.AppendFormat("{0}:'{1}'", property, state);
		}

		protected void DisplayMainParty(string party, string reason)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("[MainParty]    {0} {1,40}  {2}", new object[] { party, reason, this });
			}
		}

		/// <summary>
		/// Runs only with debug logging on. It adds a tag for each non-empty translation of the
		/// party, plus role and location, and any exception is logged rather than rethrown.
		/// </summary>
		protected void DisplayParty(string source, IParty party)
		{
			if (log.IsDebugEnabled)
			{
				try
				{
					String payload = party.Translate(PartyTranslationType.AgentLogin);
					StringBuilder logNames = new StringBuilder();

					if (String.IsNullOrEmpty(payload) == false)
					{
						logNames.Append("[AgentLogin:" + payload + "]");
					}

					payload = party.Translate(PartyTranslationType.Physical);

					if (String.IsNullOrEmpty(payload) == false)
					{
						logNames.Append("[Physical:" + payload + "]");
					}

					payload = party.Translate(PartyTranslationType.Unknown);

					if (String.IsNullOrEmpty(payload) == false)
					{
						logNames.Append("[Unknown:" + payload + "]");
					}

					payload = party.Translate(PartyTranslationType.PersonId);

					if (String.IsNullOrEmpty(payload) == false)
					{
						logNames.Append("[personId:" + payload + "]");
					}

					payload = party.Translate(PartyTranslationType.UserId);

					if (String.IsNullOrEmpty(payload) == false)
					{
						logNames.Append("[UserId:" + payload + "]");
					}

					string partyRoleName = "";

					if (party.Role != null)
					{
						partyRoleName = "[RoleName:" + party.Role.Name + "-RoleProfile:" + party.Role.RoleProfile.ToString() + "- RoleVisibility:" + party.Role.Visibility.ToString() + "]";
					}

					string location = "Unknown";
					if (party.Context != null)
					{
						location = party.Context.Location;
					}

					log.DebugFormat("{6} Party Name:'{0}'  DisplayName:'{9}' Location:'{8}' IsOwner:{1} Type:{2} IsMonitored:{3} IsSupended:{10} IsIdentified:{4} {5} {7}", new object[] { party.Name, party.IsOwner, party.PartyType, party.IsMonitored, party.IsIdentified, logNames.ToString(), source, partyRoleName, location, party.DisplayName, party.IsSuspended });
				}
				catch (Exception e)
				{
					log.Error("DisplayParty Party:'" + party.Name + "', Exception", e);
				}
			}
		}
		#endregion
        /// <summary>
        /// Gets the alarm.
        /// </summary>
        /// <value>The alarm.</value>
        public Alarm Alarm { get; private set; }

		public Torravan.Enterprise.Model.Interaction.IChainRecord OutboundChainRecord
		{
			get { return outboundChainRecord; }
			// Unlike the other setters, this one notifies on every assignment, even of the same
			// record.
			set
			{
				outboundChainRecord = value;
				OnPropertyChanged("OutboundChainRecord");
			}
		}

		public bool HasOutboundChainRecord
		{
			get { return OutboundChainRecord != null; }
		}

		//SOLDANIA-4252
		public bool IsCallFromOutboundPreviewInteraction()
		{
			if (HasOutboundChainRecord)
			{
				log.Debug("[.Outbound.] " + this + "... parentInteractionId = " + parentInteractionId);
				if (!string.IsNullOrEmpty(BundleId))
				{
					var lIWBundle = interactionManager.GetBundleById(BundleId);
					if (lIWBundle != null)
					{
						foreach (var lIW in lIWBundle.Interactions)
						{
							if ((lIW.Type == "InteractionPullPreview") || (lIW.Type == "InteractionPushPreview"))
							{
								if (lIW.HasOutboundChainRecord && OutboundChainRecord.ChainID == lIW.OutboundChainRecord.ChainID)
								{
									log.Debug("[.Outbound.] " + this + " IsCallFromOutboundPreviewInteraction... returns TRUE");
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is outbound ASM.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is outbound ASM; otherwise, <c>false</c>.
		/// </value>
		public bool IsOutboundASM
		{
			get { return isOutboundASM; }
			set
			{
				if (isOutboundASM != value)
				{
					isOutboundASM = value;
					OnPropertyChanged("IsOutboundASM");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [is callback set].
		/// </summary>
		/// <value><c>true</c> if [is callback set]; otherwise, <c>false</c>.</value>
		public bool IsCallbackSet
		{
			get { return isCallbackSet; }
			set
			{
				if (isCallbackSet != value)
				{
					isCallbackSet = value;
					OnPropertyChanged("IsCallbackSet");
				}
			}
		}

		public bool IsHidden
		{
			get { return isHidden; }
			set
			{
				if (isHidden != value)
				{
					isHidden = value;
					OnPropertyChanged("IsHidden");
				}
			}
		}

		private string visualState = "";
		public string VisualState
		{
			get { return visualState; }
			set
			{
				if (visualState != value)
				{
					visualState = value;
					OnPropertyChanged("VisualState");
				}
			}
		}

		/// <summary>
		/// Setting a non-empty id drops the mandatory flag at once. Clearing it does not restore
		/// the flag here; RefreshDispositionCodeOptions applies the configured value again.
		/// </summary>
		public string ParentIWCallbackId
		{
			get { return parentIWCallbackId; }
			set
			{
				if (parentIWCallbackId != value)
				{
					parentIWCallbackId = value;
					// Refresh IsMandatory with potential new ParentIWCallbackId
					if (HasParentCallback && (DispositionCode != null) && DispositionCode.IsMandatory)
					{
						DispositionCode.IsMandatory = false;
						log.Debug(String.Format("[.Callback.] SetParentIWCallbackId... DispositionCode.IsMandatory = false for interaction with ParentCallback"));
					}
					OnPropertyChanged("ParentIWCallbackId");
				}
			}
		}

		public bool HasParentCallback
		{
			get { return !string.IsNullOrEmpty(ParentIWCallbackId); }
		}

		//SOLDANIA-12225
		public bool IsCallFromGMECallback()
		{
			log.Debug("[.GMECallback.] " + this + " IsCallFromGMECallback... GMECallbackSessionId = " + GMECallbackSessionId);
			return !string.IsNullOrEmpty(GMECallbackSessionId);
		}

		public string GMECallbackSessionId
		{
			get { return gMECallbackSessionId; }
			set
			{
				if (gMECallbackSessionId != value)
				{
					gMECallbackSessionId = value;
					OnPropertyChanged("GMECallbackSessionId");
				}
			}
		}

		public bool GMECallbackDispositionAvailable
		{
			get { return gMECallbackDispositionAvailable; }
			set
			{
				if (gMECallbackDispositionAvailable != value)
				{
					gMECallbackDispositionAvailable = value;
					OnPropertyChanged("GMECallbackDispositionAvailable");
				}
			}
		}

		// SOLDANIA-13320
		public virtual bool IsDispositionTypeDisplayed(string dispositionType)
		{
			switch (dispositionType)
			{
				case "DispositionCode":
					return (DispositionCode != null);
				case "OutboundDisposition":
					return HasOutboundChainRecord && (IsItPossibleToSetCallResult || IsItPossibleToMarkDoNotCall);
				case "GMECallbackDisposition":
					return false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is rescheduled.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is rescheduled; otherwise, <c>false</c>.
		/// </value>
		public bool IsRescheduled
		{
			get { return isRescheduled; }
			set
			{
				if (value != isRescheduled)
				{
					isRescheduled = value;
					OnPropertyChanged("IsRescheduled");
				}
			}
		}

		public LastCalledAgentInformation LastCalledAgentInfo { get; set; }
		/// <summary>
		/// Indexes the current enterprise interaction, so EntrepriseInteractionCurrent must be set
		/// first.
		/// </summary>
		public virtual Object GetAttributeInteraction(string key)
		{
			return EntrepriseInteractionCurrent[key];
		}
	}
}
