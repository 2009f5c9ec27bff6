/*
 * Builds outbound record requests and sends them over a client channel, either as a multimedia
 * "Publish" on the "openmedia" protocol or as a voice "DistributeUserEvent" on the "device"
 * protocol; one kind reports call-completion stats and the other reschedules a record. The public
 * RescheduledRecord overloads pick the path from the channel's protocol name. Each Begin method
 * creates a RequestWaiterProxy, hooks it to the channel's envelopes and hands it a sender delegate
 * plus an object array that the private params senders read by position through GetIndex.
 * EndRescheduledRecord takes the proxy's result, then unhooks the handler and drops the entries in
 * proxyDictionary and channelDictionary.
 */
using System;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Exceptions.Protocol;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
	public partial class OutboundService :
		CustomSubscriber<IEnvelope<IChainRecord>>,
		IOutboundService
	{
		/// <summary>
		/// Proxy-invoked sender for call-completion stats over the multimedia channel. Slots in
		/// list: 0 channel, 1 device, 2 record, 3 caller extension, 4 correlator string, 5 chain
		/// record, the same order as the array built in BeginUpdateRecordVoice. It throws
		/// ProtocolException when the "openmedia" protocol or its Publish request is missing.
		/// Otherwise it returns request.Get() cast to IMessage, which is null when the result is
		/// not an IMessage.
		/// </summary>
		private IMessage UpdateRecordMultimedia(params object[] list)
		{
			var myOutboundID = -1;
			var clientChannel = GetIndex(list, 0) as IClientChannel;
			var enterpriseProtocol = clientChannel.EnterpriseProtocols["openmedia"];
			IMessage myOutboundResult = null;

			if (enterpriseProtocol != null)
			{
				var request = enterpriseProtocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					// The cast with as gives null when slot 1 holds any IDevice other than
					// Core.Device.Device.
					var device = GetIndex(list, 1) as Core.Device.Device;
					var record = GetIndex(list, 2) as IRecord;
					var chainRecord = GetIndex(list, 5) as IChainRecord;

					// The target joins tenant and device name, so TenantID 101 and Name "7001"
					// give "101@7001".
					var target = device.TenantID + "@" + device.Name;

					var extention = new KeyValueCollection();

					extention.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					extention.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					extention.Add("GSW_CALLING_LIST", record.CallingListName);
					extention.Add("GSW_RECORD_HANDLE", record.RecordHandle);
					// GSW_CALL_RESULT is sent only when a call result is set, and then as its
					// integer value.
					if (record.CallResult != null)
					{
						extention.Add("GSW_CALL_RESULT", (int) record.CallResult);
					}
					extention.Add("GSW_PHONE", record.PhoneNumber);
					extention.Add("GSW_TZ_NAME", record.TimeZone);
					extention.Add("GSW_TZ_OFFSET", record.TimeZoneOffset);
					extention.Add("GSW_PHONE_TYPE", (int) record.PhoneNumberType);

					// A negative DailyFrom or DailyUntil leaves its key out, while 0 is still
					// sent.
					if (record.DailyFrom >= 0)
						extention.Add("GSW_FROM", record.DailyFrom);

					if (record.DailyUntil >= 0)
						extention.Add("GSW_UNTIL", record.DailyUntil);

					extention.Add("GSW_CHAIN_ID", record.ChainID);

					// The custom fields defined for the record's calling list are filtered into
					// the collection first, and the record's user data is added after them.
					var customOutboundFields = GetCustomFields(record.CallingListName);
					OutboundServiceHelper.FilterOutCustomFieldsTypes(record, customOutboundFields, extention, m_Log);
					OutboundServiceHelper.FillUpUserData(record, extention);

					extention.Add("GSW_AGENT_REQ_TYPE", "UpdateCallCompletionStats");
					// The collection is parsed into the form that With accepts for this request.
					var intExtension = KeyValueCollectionParser.Parse(extention);

					// ClientId falls back to -1 when there is no device. The caller's own
					// extension from slot 3 rides as a separate argument, and To sends on the
					// channel with the correlator from slot 4.
					myOutboundID = request
						.With(device != null ? device.ClientId : -1, target, intExtension, false, GetIndex(list, 3))
						.To(clientChannel, (string) GetIndex(list, 4));
					myOutboundResult = request.Get() as IMessage;
				}
				else
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
			}
			else
				throw new ProtocolException("No OpenMedia protocol found");

			return myOutboundResult;
		}
		
		/// <summary>
		/// Starts an asynchronous call-completion stats update on the voice path. The proxy is
		/// created with the timeout and registered on the channel's envelopes before BeginInvoke.
		/// It is given the acknowledgement name to wait for, the request name, the device, the
		/// chain ID and the record handle. It later runs UpdateRecordVoice with the argument array.
		/// </summary>
		public IAsyncResult BeginUpdateRecordVoice(IClientChannel channel, IDevice device, IRecord record,
			KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new RequestWaiterProxy<IChainRecord>(timeOut);
			RegisterEvents(channel, proxy.OnNewEnvelope);
			var TargetDevice = device;
			var ChainID = record.ChainID;
			var RecordHandle = record.RecordHandle;
			var Notification = "UpdateCallCompletionStatsAcknowledge";
			var Request = "UpdateCallCompletionStats";
			// A direct cast, so a non-null chain record of another type throws
			// InvalidCastException here, before anything is sent.
			var myChainRecord = (ChainRecord) GetChainRecordByChainID(record.ChainID);
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM eMethod = UpdateRecordVoice;
			// The order of the array fixes the slots that UpdateRecordVoice reads, so it must
			// change together with the GetIndex calls there.
			var aRes = proxy.BeginInvoke(Notification, Request, TargetDevice, ChainID, RecordHandle, proxyDictionary,
				eMethod, callBack, context, correlatorData,
				new object[] {channel, device, record, extension, correlatorData, myChainRecord});
			// The channel is stored under the async result so that EndRescheduledRecord can later
			// find the channel and unregister the proxy's handler.
			channelDictionary.Add(aRes, channel);
			return aRes;
		}

		/// <summary>
		/// Voice counterpart of UpdateRecordMultimedia, reading the same slots. It builds the same
		/// keys but sends only the device and the parsed collection through DistributeUserEvent.
		/// The caller extension in slot 3 is not forwarded.
		/// </summary>
		private IMessage UpdateRecordVoice(params object[] list)
		{
			var myOutboundID = -1;
			IMessage myOutboundResult = null;

			var clientChannel = GetIndex(list, 0) as IClientChannel;
			// Reading the "device" protocol twice keeps request null both when the protocol is
			// absent and when it has no DistributeUserEvent request.
			var request = (clientChannel.EnterpriseProtocols["device"] != null)
				? clientChannel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent")
				: null;
			if (request != null)
			{
				var device = GetIndex(list, 1) as IDevice;
				// A missing device in slot 1 ends in a ProtocolException instead of a send.
				if (device != null)
				{

					var record = GetIndex(list, 2) as IRecord;
					var chainRecord = GetIndex(list, 5) as IChainRecord;

					var extention = new KeyValueCollection();

					extention.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					extention.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					extention.Add("GSW_CALLING_LIST", record.CallingListName);
					extention.Add("GSW_RECORD_HANDLE", record.RecordHandle);
					if (record.CallResult != null)
					{
						extention.Add("GSW_CALL_RESULT", (int) record.CallResult);
					}
					extention.Add("GSW_PHONE", record.PhoneNumber);
					extention.Add("GSW_TZ_NAME", record.TimeZone);
					extention.Add("GSW_TZ_OFFSET", record.TimeZoneOffset);
					extention.Add("GSW_PHONE_TYPE", (int) record.PhoneNumberType);
					if (record.DailyFrom >= 0)
						extention.Add("GSW_FROM", record.DailyFrom);
					if (record.DailyUntil >= 0)
						extention.Add("GSW_UNTIL", record.DailyUntil);
					extention.Add("GSW_CHAIN_ID", record.ChainID);

					var customOutboundFields = GetCustomFields(record.CallingListName);
					OutboundServiceHelper.FilterOutCustomFieldsTypes(record, customOutboundFields, extention, m_Log);
					OutboundServiceHelper.FillUpUserData(record, extention);

					extention.Add("GSW_AGENT_REQ_TYPE", "UpdateCallCompletionStats");
					var intExtension = KeyValueCollectionParser.Parse(extention);
					// With takes the device object itself here, rather than a client ID and target
					// string.
					myOutboundID = request.With(device, intExtension)
						.To(clientChannel, (string) GetIndex(list, 4));
					myOutboundResult = request.Get() as IMessage;
				}
				else
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
			}
			else
				throw new ProtocolException("No OpenMedia protocol found");

			return myOutboundResult;
		}

		/// <summary>
		/// Sends a reschedule over the multimedia channel without waiting for any acknowledgement.
		/// The device may be null or another IDevice type; then target is null and ClientId becomes
		/// -1. The caller's extension is passed unparsed as the extra argument.
		/// </summary>
		public void RescheduledRecordMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord,
			DateTime scheduledDate, CallBackType callback, KeyValueCollection extension, string correlatorData)
		{
			var enterpriseProtocol = channel.EnterpriseProtocols["openmedia"];
			if (enterpriseProtocol != null)
			{
				var request = enterpriseProtocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					var concreteDevice = device as Core.Device.Device;
					var target = concreteDevice != null ? concreteDevice.TenantID + "@" + concreteDevice.Name : null;
					var extention = new KeyValueCollection();
					// The quoted separators keep "/" and ":" literal whatever the current culture.
					// The result is the UTC month/day/four-digit year with a 24-hour hour:minute, no
					// seconds and a Z, as the outbound protocol reads it, for example "03/05/yyyy 14:07Z".
					var stringDateScheduled = scheduledDate.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm'Z'");

					extention.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
					extention.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
					extention.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
					// The callback type goes out as its enum member name.
					extention.Add("GSW_CALLBACK_TYPE", callback.ToString());
					extention.Add("GSW_DATE_TIME", stringDateScheduled);

					// Already scheduled records ask for ScheduledRecordReschedule, and all others
					// ask for RecordReschedule.
					if (dataRecord.IsScheduled)
						extention.Add("GSW_AGENT_REQ_TYPE", "ScheduledRecordReschedule");
					else
						extention.Add("GSW_AGENT_REQ_TYPE", "RecordReschedule");

					request.With(concreteDevice != null ? concreteDevice.ClientId : -1, target, extention, false,
							extension)
						.To(channel, correlatorData);
				}
				else
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
			}
			else
				throw new ProtocolException("No OpenMedia protocol found");
		}

		/// <summary>
		/// Voice counterpart of the fire-and-forget reschedule. It needs a non-null device and
		/// throws ProtocolException otherwise, and the caller's extension is not included in what
		/// is sent.
		/// </summary>
		public void RescheduledRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord,
			DateTime scheduledDate, CallBackType callback, KeyValueCollection extension, string correlatorData)
		{
			var request = (channel.EnterpriseProtocols["device"] != null)
				? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent")
				: null;
			if (request != null)
			{
				var myTargetDevice = device;
				if (myTargetDevice != null)
				{
					var myExtention = new KeyValueCollection();
					var stringDateScheduled = scheduledDate.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm'Z'");

					myExtention.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
					myExtention.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
					myExtention.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
					myExtention.Add("GSW_CALLBACK_TYPE", callback.ToString());
					myExtention.Add("GSW_DATE_TIME", stringDateScheduled);

					if (dataRecord.IsScheduled)
						myExtention.Add("GSW_AGENT_REQ_TYPE", "ScheduledRecordReschedule");
					else
						myExtention.Add("GSW_AGENT_REQ_TYPE", "RecordReschedule");

					request.With(myTargetDevice, myExtention).To(channel, correlatorData);
				}
				else
					throw new ProtocolException("No Device found. Check Voice protocol");
			}
			else
				throw new ProtocolException("No Voice protocol found");
		}

		/// <summary>
		/// Finds the channel that carries the interaction and dispatches by protocol name, compared
		/// upper-cased so "InteractionServer" and "INTERACTIONSERVER" match alike. Any other
		/// protocol name does nothing and throws nothing.
		/// </summary>
		public void RescheduledRecord(IInteraction interaction, IRecord dataRecord, DateTime scheduledDate,
			CallBackType callback, KeyValueCollection extension, string correlatorData)
		{
			var chanel = SearchChannel(interaction);

			if (chanel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

			// The first device of the interaction's owner is used; an empty device array gives
			// null, which the voice path rejects.
			var device = (interaction.Owner.Device.GetLength(0) > 0) ? interaction.Owner.Device[0] : null;

			if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				RescheduledRecordMultimedia(chanel, device, dataRecord, scheduledDate, callback, extension,
					correlatorData);
			}
			else if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				RescheduledRecordVoice(chanel, device, dataRecord, scheduledDate, callback, extension, correlatorData);
			}
		}

		/// <summary>
		/// Same dispatch as the interaction overload, but the channel comes from the channel
		/// service for the given device.
		/// </summary>
		public void RescheduledRecord(IDevice device, IRecord dataRecord, DateTime scheduledDate, CallBackType callback,
			KeyValueCollection extension, string correlatorData)
		{
			var chanel = m_ChannelService.GetChannel(device);

			if (chanel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

			if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				RescheduledRecordMultimedia(chanel, device, dataRecord, scheduledDate, callback, extension,
					correlatorData);
			}
			else if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				RescheduledRecordVoice(chanel, device, dataRecord, scheduledDate, callback, extension, correlatorData);
			}
		}

		/// <summary>
		/// Blocking form that runs Begin and then End at once and returns the acknowledgement
		/// envelope. It returns null when the protocol name matches neither branch.
		/// </summary>
		public IEnvelope<IChainRecord> RescheduledRecord(IDevice device, IRecord dataRecord, DateTime scheduledDate,
			CallBackType callback, KeyValueCollection extension, string correlatorData, int timeOut)
		{
			var chanel = m_ChannelService.GetChannel(device);

			if (chanel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

			if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				return
					EndRescheduledRecord(BeginRescheduledRecordMultimedia(chanel, device, dataRecord,
						scheduledDate, callback,
						extension, timeOut, null, null, correlatorData));
			}
			else if (chanel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				return
					EndRescheduledRecord(BeginRescheduledRecordVoice(chanel, device, dataRecord, scheduledDate,
						callback,
						extension, timeOut, null, null, correlatorData));
			}
			return null;
		}

		/// <summary>
		/// The notification and request names follow IsScheduled, so an unscheduled record waits
		/// for RecordRescheduleAcknowledge. A scheduled one waits for
		/// ScheduledRecordRescheduleAcknowledge. The eight-element array defines the slots read by
		/// the private RescheduledRecordMultimedia.
		/// </summary>
		public IAsyncResult BeginRescheduledRecordMultimedia(IClientChannel channel, IDevice device, IRecord record,
			DateTime scheduledDate, CallBackType callback, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new RequestWaiterProxy<IChainRecord>(timeOut);
			RegisterEvents(channel, proxy.OnNewEnvelope);
			var TargetDevice = device;
			var ChainID = record.ChainID;
			var RecordHandle = record.RecordHandle;
			var Notification = "RecordRescheduleAcknowledge";
			var Request = "RecordReschedule";
			if (record.IsScheduled)
			{
				Notification = "ScheduledRecordRescheduleAcknowledge";
				Request = "ScheduledRecordReschedule";
			}
			var myChainRecord = (ChainRecord) GetChainRecordByChainID(record.ChainID);
			// This delegate binds to the private params overload, since only that one matches the
			// delegate's signature.
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM eMethod = RescheduledRecordMultimedia;
			var aRes = proxy.BeginInvoke(Notification, Request, TargetDevice, ChainID, RecordHandle, proxyDictionary, eMethod, callBack, context, correlatorData,
				new object[] { channel, device, record, scheduledDate, callback, extension, correlatorData, myChainRecord });
			channelDictionary.Add(aRes, channel);
			return aRes;
		}

		/// <summary>
		/// Slots in list: 0 channel, 1 device, 2 record, 3 scheduled date, 4 callback type, 5
		/// caller extension, 6 correlator string, 7 chain record. The callback type and date keys
		/// are added only when their slots hold values of the expected type.
		/// </summary>
		private IMessage RescheduledRecordMultimedia(params object[] list)
		{
			var myOutboundID = -1;
			var clientChannel = GetIndex(list, 0) as IClientChannel;
			var enterpriseProtocol = clientChannel.EnterpriseProtocols["openmedia"];
			IMessage myOutboundResult = null;

			if (enterpriseProtocol != null)
			{
				var request = enterpriseProtocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					var device = GetIndex(list, 1) as Core.Device.Device;
					var record = GetIndex(list, 2) as IRecord;
					// The boxed DateTime unboxes through as into a nullable. A value of any other
					// type yields null, and GSW_DATE_TIME is then left out.
					var scheduledDate = GetIndex(list, 3) as DateTime?;
					var callBackType = GetIndex(list, 4) as CallBackType?;
					var chainRecord = GetIndex(list, 7) as IChainRecord;

					var target = device.TenantID + "@" + device.Name;

					var extension = new KeyValueCollection();

					extension.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					extension.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					extension.Add("GSW_RECORD_HANDLE", record.RecordHandle);

					if (callBackType != null && callBackType != null)
					{
						extension.Add("GSW_CALLBACK_TYPE", callBackType.Value.ToString());
					}

					if (scheduledDate != null && scheduledDate != null)
					{
						var stringDateScheduled = scheduledDate.Value.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm'Z'");
						extension.Add("GSW_DATE_TIME", stringDateScheduled);
					}
					if (record.IsScheduled)
						extension.Add("GSW_AGENT_REQ_TYPE", "ScheduledRecordReschedule");
					else
						extension.Add("GSW_AGENT_REQ_TYPE", "RecordReschedule");

					// As in the public overload, the caller's extension from slot 5 goes unparsed
					// as the extra argument.
					myOutboundID = request.With(device != null ? device.ClientId : - 1, target, extension, false, GetIndex(list, 5))
						.To(clientChannel, (string) GetIndex(list, 6));
					myOutboundResult = request.Get() as IMessage;
				}
				else
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
			}
			else
				throw new ProtocolException("No OpenMedia protocol found");

			return myOutboundResult;
		}

		/// <summary>
		/// Voice form of BeginRescheduledRecordMultimedia, with the same names, slots and
		/// bookkeeping, and with RescheduledRecordVoice as the sender.
		/// </summary>
		public IAsyncResult BeginRescheduledRecordVoice(IClientChannel channel, IDevice device, IRecord record,
			DateTime scheduledDate, CallBackType callback, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new RequestWaiterProxy<IChainRecord>(timeOut);
			RegisterEvents(channel, proxy.OnNewEnvelope);
			var TargetDevice = device;
			var ChainID = record.ChainID;
			var RecordHandle = record.RecordHandle;
			var Notification = "RecordRescheduleAcknowledge";
			var Request = "RecordReschedule";
			if (record.IsScheduled)
			{
				Notification = "ScheduledRecordRescheduleAcknowledge";
				Request = "ScheduledRecordReschedule";
			}
			var myChainRecord = (ChainRecord) GetChainRecordByChainID(record.ChainID);
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM eMethod = RescheduledRecordVoice;
			var aRes = proxy.BeginInvoke(Notification, Request, TargetDevice, ChainID, RecordHandle, proxyDictionary, eMethod, callBack, context, correlatorData,
				new object[] { channel, device, record, scheduledDate, callback, extension, correlatorData, myChainRecord });
			channelDictionary.Add(aRes, channel);
			return aRes;
		}

		/// <summary>
		/// Reads the same eight slots as the multimedia sender, needs a non-null device, and sends
		/// only the built collection through DistributeUserEvent.
		/// </summary>
		private IMessage RescheduledRecordVoice(params object[] list)
		{
			var myOutboundID = -1;
			IMessage myOutboundResult = null;

			var clientChannel = GetIndex(list, 0) as IClientChannel;
			var request = (clientChannel.EnterpriseProtocols["device"] != null)
				? clientChannel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent")
				: null;
			if (request != null)
			{
				var device = GetIndex(list, 1) as IDevice;
				if (device != null)
				{
					var record = GetIndex(list, 2) as IRecord;
					var scheduledDate = GetIndex(list, 3) as DateTime?;
					var callBackType = GetIndex(list, 4) as CallBackType?;
					var chainRecord = GetIndex(list, 7) as IChainRecord;

					var extension = new KeyValueCollection();

					extension.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					extension.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					extension.Add("GSW_RECORD_HANDLE", record.RecordHandle);

					if (callBackType != null && callBackType != null)
					{
						extension.Add("GSW_CALLBACK_TYPE", callBackType.Value.ToString());
					}
					if (scheduledDate != null && scheduledDate != null)
					{
						var stringDateScheduled = scheduledDate.Value.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm'Z'");
						extension.Add("GSW_DATE_TIME", stringDateScheduled);
					}
					if (record.IsScheduled)
						extension.Add("GSW_AGENT_REQ_TYPE", "ScheduledRecordReschedule");
					else
						extension.Add("GSW_AGENT_REQ_TYPE", "RecordReschedule");

					myOutboundID = request.With(device, extension)
						.To(clientChannel, (string) GetIndex(list, 6));
					myOutboundResult = request.Get() as IMessage;
				}
				else
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
			}
			else
				throw new ProtocolException("No OpenMedia protocol found");

			return myOutboundResult;
		}

		/// <summary>
		/// Completes any Begin call made in this class, taking the proxy and channel stored under
		/// the result. The proxy's result is returned as IEnvelope&lt;IChainRecord&gt;, or null if
		/// it is of another type.
		/// </summary>
		public IEnvelope<IChainRecord> EndRescheduledRecord(IAsyncResult aResult)
		{
			var proxy = proxyDictionary[aResult];
			var result = proxy.EndInvoke(aResult);
			// The channel has to be read before its entry is removed, because it is needed to
			// unregister the handler.
			var channel = channelDictionary[aResult];
			UnRegisterEvents(channel, proxy.OnNewEnvelope);
			// Removing both entries here means each async result can be ended only once.
			proxyDictionary.Remove(aResult);
			channelDictionary.Remove(aResult);
			return result as IEnvelope<IChainRecord>;
		}
	}
}
