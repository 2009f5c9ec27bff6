using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Framework.Attributes;


namespace Torravan.Enterprise.Services
{
  /// <summary>
  /// Outbound data type
  /// </summary>
  public enum Treatment
  {
    /// <summary>
    /// PERSONAL belongs to one agent, CAMPAIGN to the campaign as a whole, the same split
    /// CallBackType uses.
    /// </summary>
    PERSONAL,
    CAMPAIGN
  }

  /// <summary>
  /// Call result type
  /// </summary>
  public enum CallResult
  {
    /// <summary>
    /// The numbers have gaps and are set one by one, so keep existing values when adding members;
    /// records store them as numbers.
    /// </summary>
    OK = 0,
    /// <summary>
	/// An Error of the system occurred.
    /// </summary>
    GENERAL_ERROR = 3,
    SYSTEM_ERROR = 4,
    /// <summary>
    /// SIT line busy
    /// </summary>
    BUSY = 6,
    /// <summary>
    /// call was not answered by a party
    /// </summary>
    NO_ANSWER = 7,
    /// <summary>
    /// SIT tone detected at origination
	/// </summary>
	SIT_DETECTED = 8,
	/// <summary>
	/// Everything from here on keeps its explicit number; do not renumber any member.
	/// </summary>
	ANSWERING_MACHINE = 9,
	ALL_TRUNKS_BUSY = 10,
	SIT_INVALID_NUM = 11,
	SIT_VACANT = 12,
	SIT_OPERINTERCEPT = 13,
	/// <summary>
	/// At the termination stage, phone not available.
	/// </summary>
	SIT_UNKNOWN = 14,
	SIT_NO_CIRCUIT = 15,
	SIT_REORDER = 16,
	FAXDETECTED = 17,
	ABANDONED = 21,
	/// <summary>
	/// the connection is terminated after the outbound party has answered.
	/// </summary>
	DROPPED = 26,
	/// <summary>
	/// the connection is terminated before the outbound party has answered.
	/// </summary>
	DROPPED_NO_ANSWER = 27,
	UNKNOWN = 28,
	/// <summary>
	/// When blind transfering a call placed by a predictive dialer, 
	/// it's likely that the agent is interupted by the silence if 
	/// a person answered the call (because of the time to reconnect 
	/// the call to the agent).
    /// </summary>
	SILENCE = 32,
	ANSWER = 33,
	NUTONE = 34,
	NO_DIAL_TONE = 35,
	NO_PROGRESS = 36,
	NO_RINGBACK = 37,
	NO_ESTABLISHED = 38,
	PAGER_DETECTED = 39,
	WRONG_PARTY = 40,
	DIAL_ERROR = 41,
	CALL_DROP_ERROR = 42,
	SWITCH_ERROR = 43,
	NO_FREE_PORT_ERROR = 44,
	TRANSFER_ERROR = 45,
	STALE = 46,
	AGENT_CALLBACK_ERROR = 47,
	GROUP_CALLBACK_ERROR = 48,
	/// <summary>
	/// Codes 51 to 53 line up with the do-not-call, cancel and wrong-number record actions on
	/// IOutboundService.
	/// </summary>
	DO_NOT_CALL = 51,
	CANCEL_RECORD = 52,
	WRONG_NUMBER = 53
  }

  /// <summary>
  /// Record type
  /// </summary>
  public enum RecordType
  {
    /// <summary>
    /// Zero means no type was set, so a default RecordType is NORECORDTYPE, not GENERAL.
    /// </summary>
    NORECORDTYPE = 0,
    UNKNOWN = 1,
    GENERAL = 2,
    CAMPAIGN_RESCHEDULED = 3,
    PERSONAL_RESCHEDULED = 4,
    PERSONAL_CALLBACK = 5,
    CAMPAIGN_CALLBACK = 6,
    /// <summary>
    /// NOCALL marks a record that is not to be dialled.
    /// </summary>
    NOCALL = 7
  }

  /// <summary>
  /// Record status type
  /// </summary>
  public enum RecordStatus
  {
    /// <summary>
    /// Zero means no status was set, which is the value a default RecordStatus holds.
    /// </summary>
    NORECORD_STATUS = 0,
    READY  = 1,
    RETRIEVED = 2,
    UPDATED = 3,
    STALE = 4,
    /// <summary>
	/// Record is in Cancelled state<br/>
	/// 1) when the agent has cancelled the call.<br/>
	/// 2) when a record is not placed given that the call result cannot be null. The call result is nevertheless available through the record property SIT_UNKNOWN.
    /// </summary>
    CANCELLED = 5,
    /// <summary>
    /// Values after CANCELLED keep their explicit numbers, so append new statuses after
    /// MISSEDCALLBACK.
    /// </summary>
    AGENTERROR = 6,
    CHAINUPDATED = 7,
    MISSEDCALLBACK = 8
  }

  /// <summary>
  /// A type of attribut for the chained record
  /// </summary>
  public enum ChainAttribute
  {
    /// <summary>
    /// Retrieve all records processed for the chain.
    /// </summary>
    ALLCHAIN=0,
    /// <summary>
    /// Retrieve the record instance only.
    /// </summary>
    RECORDONLY=1
  }

  /// <summary>
  /// Phone Number type
  /// </summary>
  public enum PhoneType
  {
    /// <summary>
    /// NO_TYPE is zero and is therefore the default for PhoneNumberType.
    /// </summary>
    NO_TYPE= 0, 
    HOME_PHONE=1,
    DIRECT_BUSINESS_PHONE=2,
    BUSINESS_WITH_EXTENSION=3, 
    MOBILE=4, 
    VACATION_PHONE=5,
    PAGER=6, 
    MODEM=7, 
    VOICE_MAIL=8, 
    PIN_PAGER=9,
    /// <summary>
    /// Not every contact is a phone number: types 10 and 11 are for email and instant messaging
    /// contacts.
    /// </summary>
    EMAIL_ADDRESS=10, 
    INSTANT_MESSAGING=11
  }

  /// <summary>
  /// CallBack type
  /// </summary>
  public enum CallBackType
  {
    /// <summary>
    /// Unknown is first and so is the default, with value zero; it is not a real callback mode.
    /// </summary>
    Unknown,
    Personal,
    Campaign
  }

  /// <summary>
  /// IOutboundDomain operations
  /// </summary>
  public interface IOutboundDomain : IStrategyManager<IChainRecord>
  {
    /// <summary>
    /// Creates IRecord from the given chainRecord.
    /// </summary>
    /// <param name="chainRecord">The chain record.</param>
    /// <returns>IRecord instance.</returns>
    IRecord CreateRecord(IChainRecord chainRecord);
        
    /// <summary>
    /// Creates an IOutboundField.
    /// </summary>
    /// <returns>IOutboundField instance</returns>
    IOutboundField CreateOutboundField();

	/// <summary>
	/// Sets the ASM callprocessingport.
	/// </summary>
	/// <param name="asmCPPs">The cpps.</param>
    void SetASMCallProcessingPort(ICollection<string> asmCPPs);

	/// <summary>
	/// Gets the ASM call processing ports.
	/// </summary>
    ICollection<string> GetASMCallProcessingPort();

    /// <summary>
    /// Gets the outbound media list.
    /// </summary>
    ICollection<string> GetOutboundMediaList();

    /// <summary>
    /// Sets the outbound media list.
    /// </summary>
    void SetOutboundMediaList(ICollection<string> mediaList);

  }

  /// <summary>
  /// OutboundService OSA
  /// </summary>
  [EnterpriseService("outboundService")]
  public interface IOutboundService : IOutboundDomain,
    IEventManager<IOutboundService, IEnvelope<IChainRecord>>,
    IChannelMonitor<IOutboundService>,
    IBrokerSubscriber<IEnvelope<IChainRecord>>,
    IBrokerPublisher, Torravan.Enterprise.Model.ServiceModel.IService,
		ISubscribeable<IEnvelope<IRequest>>,
    IPersistable<IChainRecord>
  {
    /// <summary>
    /// Determines whether the specified interaction is outboundpreview campaign interaction.
    /// </summary>
    /// <param name="interaction">The interaction.</param>
    /// <returns>
    /// 	<c>true</c> if the specified interaction is outboundpreview campaign interaction; otherwise, <c>false</c>.
    /// </returns>
    bool IsASM(IInteraction interaction);

    /// <summary>
    /// Gets IChainRecord by campaign name.
    /// </summary>
    /// <param name="campaignName">Name of the campaign.</param>
    IChainRecord[] GetChainRecordsByCampaignName(String campaignName);

    /// <summary>
    /// Gets a chain of records based on a specific campaign instance.
    /// </summary>
    /// <param name="interaction">The interaction.</param>
    /// <returns>IChainRecord instance</returns>
    IChainRecord GetChainRecord(IInteraction interaction);

    /// <summary>
    /// Gets a chain of records based on a specific campaign instance.
    /// </summary>
    /// <param name="interaction">The interaction.</param>
    /// <param name="attachedData">The attached data.</param>
    /// <returns>IChainRecord instance</returns>
    IChainRecord GetChainRecord(IInteraction interaction, KeyValueCollection attachedData);

    /// <summary>
    /// Adds new fields to the result of a chained record.
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    /// <param name="customFields">The custom fields.</param>
    void AddCustomFields(
			string callingListName,
			IDictionary<string, IOutboundField> customFields);
    
    /// <summary>
    /// Removes all custome fields.
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    void RemoveCustomFields(string callingListName);

    /// <summary>
    /// Gets custom fields.
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    /// <returns>Custom field collection.</returns>
	IDictionary<string, IOutboundField> GetCustomFields(string callingListName);

    /// <summary>
    /// Gets all custom fields.
    /// </summary>
    /// <returns>Custom field collection.</returns>
    IDictionary<string, IDictionary<string, IOutboundField>> GetAllCustomFields();

    /// <summary>
    /// Adds system fields for a calling list in outbound service
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    /// <param name="customFields">The system fields.</param>
    void AddSystemFields(string callingListName, IDictionary<string, IOutboundField> customFields);
    
    /// <summary>
    /// Remomves all system fiedls.
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    void RemoveSystemFields(string callingListName);

    /// <summary>
    /// Gets system fields.
    /// </summary>
    /// <param name="callingListName">Name of the calling list.</param>
    /// <returns>System field collection.</returns>
    IDictionary<string, IOutboundField> GetSystemFields(string callingListName);

    /// <summary>
    /// Gets all system fields.
    /// </summary>
    /// <returns>System field collection.</returns>
    IDictionary<string, IDictionary<string, IOutboundField>> GetAllSystemFields();

    /// <summary>
    /// Acquires the channel to manage events for campaign, calling list and targets.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="place">The place.</param>
    /// <param name="extension">The extension.</param>
    /// <param name="correlatorData">The correlator data.</param>
		void SubscribeTopic(IClientChannel channel,
				IDevice place,
				KeyValueCollection extension,
				String correlatorData);

    /// <summary>
    /// Releases the channel used to manage events for campaign, calling list and targets..
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="place">The place.</param>
    /// <param name="extension">The extension.</param>
    /// <param name="correlatorData">The correlator data.</param>
		void UnsubscribeTopic(IClientChannel channel,
				IDevice place,
				KeyValueCollection extension,
				String correlatorData);

    /// <summary>
    /// Each record action comes in three forms: one keyed on an interaction, one on a device, and a
    /// device form with a timeout. The first two return nothing and report through events.
    /// </summary>
    void AddRecord(IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    void AddRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    /// <summary>
    /// This form takes timeOut and returns the reply envelope rather than waiting for an event.
    /// </summary>
    IEnvelope<IChainRecord> AddRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

	/// <summary>
	/// Asks for the other records in dataRecord's chain; the answer comes back as an IChainRecord
	/// envelope.
	/// </summary>
	void GetChainedRecords(IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    IEnvelope<IChainRecord> GetChainedRecords(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

    void GetChainedRecords(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

	/// <summary>
	/// With applyToChain true the cancel covers the whole chain, otherwise only dataRecord.
	/// </summary>
	void CancelRecord(IInteraction interaction,
			IRecord dataRecord,
			bool applyToChain,
			KeyValueCollection extension,
			String correlatorData);

    void CancelRecord(IDevice device,
			IRecord dataRecord,
			bool applyToChain,
			KeyValueCollection extension,
			String correlatorData);

	/// <summary>
	/// Same cancel as the void forms, but the caller receives the reply envelope within timeOut.
	/// </summary>
	IEnvelope<IChainRecord> CancelRecord(IDevice device,
			IRecord dataRecord,
			bool applyToChain,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

    /// <summary>
    /// Reject hands the record back without a call result being given.
    /// </summary>
    void RejectRecord(IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension, 
			String correlatorData);

    void RejectRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    IEnvelope<IChainRecord> RejectRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension, 
			String correlatorData,
			int timeOut);

    /// <summary>
    /// Sends changed values such as CallResult and CustomFields back for this record.
    /// </summary>
    void UpdateRecord(IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension, 
			String correlatorData);

    void UpdateRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension, 
			String correlatorData);

    IEnvelope<IChainRecord> UpdateRecord(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension, 
			String correlatorData,
			int timeOut);

    /// <summary>
    /// scheduledDate is when to call again; callback picks a personal or campaign callback.
    /// </summary>
    void RescheduledRecord(IInteraction interaction,
			IRecord dataRecord,
			DateTime scheduledDate,
			CallBackType callback,
			KeyValueCollection extension, 
			String correlatorData);

    void RescheduledRecord(IDevice device,
			IRecord dataRecord,
			DateTime scheduledDate,
			CallBackType callback, 
			KeyValueCollection extension, 
			String correlatorData);

    IEnvelope<IChainRecord> RescheduledRecord(IDevice device,
			IRecord dataRecord,
			DateTime scheduledDate,
			CallBackType callback, 
			KeyValueCollection extension, 
			String correlatorData,
			int timeOut);

    /// <summary>
    /// reason travels with the do-not-call request; applyToChain widens it from one record to the
    /// chain.
    /// </summary>
    void DoNotCallRecord(IInteraction interaction,
			IRecord dataRecord,
			String reason, 
			bool applyToChain,
			KeyValueCollection extension, 
			String correlatorData);

    void DoNotCallRecord(IDevice device,
			IRecord dataRecord,
			String reason, 
			bool applyToChain,
			KeyValueCollection extension, 
			String correlatorData);

    IEnvelope<IChainRecord> DoNotCallRecord(IDevice device,
			IRecord dataRecord,
			String reason, 
			bool applyToChain,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

    /// <summary>
    /// Marks the record as finished, which ends the agent's work on it.
    /// </summary>
    void RecordProcessed(IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    void RecordProcessed(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData);

    IEnvelope<IChainRecord> RecordProcessed(IDevice device,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

    /// <summary>
    /// As above, over the channel of the given interaction.
    /// </summary>
    IEnvelope<IChainRecord> RecordProcessed(IDevice device,
			IInteraction interaction,
			IRecord dataRecord,
			KeyValueCollection extension,
			String correlatorData,
			int timeOut);

    /// <summary>
    /// Gets dial numbers from a list of contact. 
    /// </summary>
    /// <param name="campaign">The campaign.</param>
    /// <param name="correlatorData">The correlator data.</param>
    void GetPreviewRecord(ICampaign campaign,
      String correlatorData);

    /// <summary>
	/// Registers a filter.
	/// </summary>
	/// <typeparam name="T">A class implementing IFilter</typeparam>
	/// <param name="chain">The chain.</param>
	/// <param name="filter">The filter.</param>
	/// <returns>IOutboundService</returns>
	IOutboundService RegisterFilter<T>(IChainRecord chain, T filter);

    /// <summary>
	/// Removes a filter.
	/// </summary>
	/// <typeparam name="T">a filter type</typeparam>
	/// <param name="chain">The chain.</param>
	/// <param name="filter">The filter.</param>
	/// <returns>IOutboundService</returns>
	IOutboundService UnRegisterFilter<T>(IChainRecord chain, T filter);

    /// <summary>
	/// Lists filters.
	/// </summary>
	/// <typeparam name="T">A class implementing IFilter</typeparam>
	/// <param name="chain">The chain.</param>
	IEnumerable<T> ListFilter<T>(IChainRecord chain);

	/// <summary>
	/// Resets some of IRecord's properties values such as CallResult, RecordStatus.
	/// </summary>
	/// <param name="dataRecord">IRecord</param>
	void CleanRecord(IRecord dataRecord);

	/// <summary>
	/// Removes the chain attribute from memory
	/// </summary>
	/// <param name="chain">The chain.</param>
	void RemoveChain(IChainRecord chain);

  }
}
