/*
 * Sends outbound chain-record requests over a client channel: adding a record to a chain, and
 * asking for the records chained to one. Each public entry point finds the channel, from an
 * interaction through SearchChannel or from a device through m_ChannelService, then picks the
 * multimedia or voice path by the channel's protocol name. The overloads without a time-out build
 * and send the request directly and return nothing. The time-out overloads pair a Begin method
 * with an End method: Begin creates a RequestWaiterProxy, hooks its OnNewEnvelope handler onto the
 * channel and records the async result in proxyDictionary and channelDictionary. End blocks for
 * the acknowledgement, then unhooks the handler and drops both entries, so each Begin result must
 * be passed to End once.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Device;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Exceptions.Protocol;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Requests;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using CM = Torravan.Platform.Commons.Collections;
using OMR = Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Interaction = Torravan.Enterprise.Interaction;
using IR = Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Represents the outbound service registered as a component.
	/// </summary>
	public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService, IOutboundDomain, IStrategyManager<IChainRecord>, IEventManager<IOutboundService, IEnvelope<IChainRecord>>, IChannelMonitor<IOutboundService>, IBrokerSubscriber<IEnvelope<IChainRecord>>, IBrokerPublisher, ISubscribeable<IEnvelope<Torravan.Enterprise.Model.ComponentModel.IRequest>>, IPersistable<IChainRecord>
	{
		/// <summary>
		/// Adds a record to a chain through the channel of an interaction.
		/// </summary>
		/// <param name="interaction">The interaction whose channel and owner device are used</param>
		/// <param name="dataRecord">The record to add</param>
		/// <param name="extension">The extension</param>
		/// <param name="correlatorData">The correlator data</param>
		/// <exception cref="ArgumentNullException">No channel found</exception>
		/// <exception cref="ProtocolException"></exception>
		public void AddRecord(IInteraction interaction, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			// A null channel is reported as ArgumentNullException naming "channel", not the
			// interaction argument the caller passed.
			IClientChannel channel = SearchChannel(interaction);
			if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");

			// The name is upper-cased with the invariant culture, so "InteractionServer" and
			// "INTERACTIONSERVER" both match; a name matching neither branch sends nothing and
			// raises no error.
			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				// Only the first device of the interaction's owner is used; an owner with an empty
				// device array passes null.
				AddRecordMultimedia(channel, interaction.Owner.Device.Length>0? interaction.Owner.Device[0]:null, dataRecord, extension, correlatorData);
			}
			else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				AddRecordVoice(channel, interaction.Owner.Device.Length > 0 ? interaction.Owner.Device[0] : null, dataRecord, extension, correlatorData);
			}
		}

		/// <summary>
		/// Same dispatch as the interaction overload, but the channel comes from the channel
		/// service keyed by the device, and that device goes into the request.
		/// </summary>
		public void AddRecord(IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			IClientChannel channel = m_ChannelService.GetChannel(device);
			if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");

			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				AddRecordMultimedia(channel, device, dataRecord, extension, correlatorData);
			}
			else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				AddRecordVoice(channel, device, dataRecord, extension, correlatorData);
			}
		}

		/// <summary>
		/// Blocking form: calls the matching Begin method and at once EndAddRecord, which waits up
		/// to timeOut for the acknowledgement; returns null without sending anything when the
		/// protocol name matches neither branch.
		/// </summary>
		public IEnvelope<IChainRecord> AddRecord(IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData, int timeOut)
		{
			IClientChannel channel = m_ChannelService.GetChannel(device);
		    if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");
            // No callback or context is needed because the caller blocks in EndAddRecord rather
            // than being notified.
            AsyncCallback callBack = null;
            object context = null;

			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				return EndAddRecord(BeginAddRecordMultimedia(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
			}
			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				return EndAddRecord(BeginAddRecordVoice(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
			}
            return null;
        }

		#region new event based API

		/// <summary>
		/// Asynchronously adds a record to a chain over a multimedia channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="device">The device.</param>
		/// <param name="record">The record.</param>
		/// <param name="extension">The extension.</param>
		/// <param name="timeOut">The time out.</param>
		/// <param name="callBack">The call back.</param>
		/// <param name="context">The context.</param>
		/// <param name="correlatorData">The correlator data.</param>
		/// <returns>Iasyncresult.</returns>
		public IAsyncResult BeginAddRecordMultimedia(IClientChannel channel, IDevice device, IRecord record, CM.KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			// A fresh waiter per call, with its own time-out, so concurrent requests each wait for
			// their own acknowledgement.
			RequestWaiterProxy<IChainRecord> waiter = new RequestWaiterProxy<IChainRecord>(timeOut);

			// The handler is attached before BeginInvoke is handed the send method, and
			// EndAddRecord detaches it from the same channel.
			RegisterEvents(channel, waiter.OnNewEnvelope);

            // These values (device, chain ID, event code 0, event type "AddRecordAcknowledge",
            // request type "AddRecord") are what the waiter is given to match its acknowledgement.
            var informalDevice = device;
			var informalChainId = record.ChainID;
			var informalEventCode = 0;
			var ackEventType = "AddRecordAcknowledge";
			var requestType = "AddRecord";
			// The chain record is looked up now and travels in the argument array; the cast throws
			// InvalidCastException if the lookup returns another IChainRecord type.
			var chainRecord = (Interaction.ChainRecord)GetChainRecordByChainID(record.ChainID);
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = AddRecordMultimedia;
			// The array order is the contract with AddRecordMultimedia's GetIndex reads: 0
			// channel, 1 device, 2 record, 3 extension, 4 correlator data, 5 chain record;
			// reordering one side breaks the other.
			IAsyncResult result = waiter.BeginInvoke(ackEventType, requestType, informalDevice, informalChainId, informalEventCode, proxyDictionary, method, callBack, context, correlatorData, new object[] { channel, device, record, extension, correlatorData, chainRecord });

			// Keyed by the async result so EndAddRecord can find the channel to unregister the
			// handler from.
			channelDictionary.Add(result, channel);

			return result;
		}

		/// <summary>
		/// Publishes the record through the "openmedia" protocol's "Publish" request and returns
		/// the message the request holds afterwards; throws ProtocolException when that protocol or
		/// request is missing.
		/// </summary>
		private IMessage AddRecordMultimedia(params object[] list)
		{
			int reqId = -1;

			// Arguments are read by position, in the layout built by BeginAddRecordMultimedia and
			// the AddRecord overloads.
			IClientChannel channel = GetIndex(list, 0) as IClientChannel;
			IEnterpriseProtocol protocol = channel.EnterpriseProtocols["openmedia"];
			IMessage message = null;
			if (protocol != null)
			{
				IProtocolRequest request = protocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					// The as-cast takes only the concrete Device type, whose tenant, name and
					// client id are needed below.
					Core.Device.Device device = GetIndex(list, 1) as Core.Device.Device;
					IRecord record = GetIndex(list, 2) as IRecord;
					CM.KeyValueCollection clientExtension = GetIndex(list, 3) as CM.KeyValueCollection;
					IChainRecord chainRecord = GetIndex(list, 5) as IChainRecord;

					// The sender name joins tenant and device name with "@", e.g. tenant "T1" and
					// device "5001" give "T1@5001".
					string eventSenderInformalDeviceName = device.TenantID + "@" + device.Name;
                    CM.KeyValueCollection userData = new CM.KeyValueCollection();
					// The body carries campaign and record fields under fixed keys; the voice path
					// builds the same keys, so a change here should be mirrored there.
					userData.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					userData.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					userData.Add("GSW_CALLING_LIST", record.CallingListName);
					// A null call result is sent as the fixed value 28; otherwise the enum's
					// integer value is sent.
					if(record.CallResult != null) userData.Add("GSW_CALL_RESULT", (int)record.CallResult);
					else userData.Add("GSW_CALL_RESULT", 28);
					userData.Add("GSW_PHONE", record.PhoneNumber);
					userData.Add("GSW_TZ_NAME", record.TimeZone);
					userData.Add("GSW_TZ_OFFSET", record.TimeZoneOffset);
					userData.Add("GSW_PHONE_TYPE", (int)record.PhoneNumberType);
					// The daily window bounds are added only when non-negative, so -1 leaves the
					// key out entirely instead of sending it.
					if(record.DailyFrom >= 0) userData.Add("GSW_FROM", record.DailyFrom);
					if(record.DailyUntil >= 0) userData.Add("GSW_UNTIL", record.DailyUntil);
					userData.Add("GSW_CHAIN_ID", record.ChainID);

					// The chain record's custom fields are handed to the helper together with the
					// record and the body being built, before the request type key is appended
					// last.
					IDictionary<string, IOutboundField> customFields = ((Interaction.ChainRecord)chainRecord).CustomFields;
					OutboundServiceHelper.FilterOutCustomFieldsTypes(record, customFields, userData, m_Log);
					OutboundServiceHelper.FillUpUserData(record, userData);
					userData.Add("GSW_AGENT_REQ_TYPE", "AddRecord");
					// The parsed collection, not userData itself, is what gets sent.
					CM.KeyValueCollection userEvent = Torravan.Enterprise.Commons.Collections.KeyValueCollectionParser.Parse(userData);

					// With takes the client id (-1 for a null device), the sender name, the event,
					// false and the caller's extension; To sends on the channel with the
					// correlator string from index 4.
					reqId = request.With(
						device != null ? device.ClientId : -1,
						eventSenderInformalDeviceName,
						userEvent,
						false,
						clientExtension)
						.To(channel, (string)GetIndex(list, 4));

					// The sent message is read back from the request object; the as-cast yields
					// null if it is not an IMessage.
					message = request.Get(null) as IMessage;
				}
				else
				{
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
				}
			}
			else
			{
				throw new ProtocolException("No OpenMedia protocol found");
			}

			return message;
		}

		/// <summary>
		/// Asynchronously adds a record to a chain over a voice channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="device">The device.</param>
		/// <param name="record">The record.</param>
		/// <param name="extension">The extension.</param>
		/// <param name="timeOut">The time out.</param>
		/// <param name="callBack">The call back.</param>
		/// <param name="context">The context.</param>
		/// <param name="correlatorData">The correlator data.</param>
		/// <returns>Iasyncresult.</returns>
		public IAsyncResult BeginAddRecordVoice(IClientChannel channel, IDevice device, IRecord record, CM.KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			// Voice counterpart of BeginAddRecordMultimedia; it waits for the same
			// "AddRecordAcknowledge" event type, so EndAddRecord serves both.
			RequestWaiterProxy<IChainRecord> waiter = new RequestWaiterProxy<IChainRecord>(timeOut);

			RegisterEvents(channel, waiter.OnNewEnvelope);

            IDevice informalDevice = device;
			var intformalChainId = record.ChainID;
			var informalEventCode = 0x00000000;
			var ackEventType = "AddRecordAcknowledge";
			var requestType = "AddRecord";
			var chainRecord = (Interaction.ChainRecord)GetChainRecordByChainID(record.ChainID);
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = AddRecordVoice;
			// Same six-slot argument layout as the multimedia path, read by AddRecordVoice.
			IAsyncResult result = waiter.BeginInvoke(ackEventType, requestType, informalDevice, intformalChainId, informalEventCode, proxyDictionary, method, callBack, context, correlatorData, new object[] { channel, device, record, extension, correlatorData, chainRecord});

			channelDictionary.Add(result, channel);

			return result;
		}

		/// <summary>
		/// Sends the record as a "DistributeUserEvent" request of the "device" protocol; throws
		/// ProtocolException when that request is missing or the device at index 1 is null.
		/// </summary>
		private IMessage AddRecordVoice(params object[] list)
		{
			int reqId = -1;
			IMessage message = null;

			IClientChannel channel = GetIndex(list, 0) as IClientChannel;
			// The protocol indexer result is checked for null before GetProtocolRequest is called
			// on it.
			IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
			if (request != null)
			{
				// Any IDevice is accepted here, unlike the multimedia path, which needs the
				// concrete Device type.
				IDevice device = GetIndex(list, 1) as IDevice;
				if (device != null)
				{
					IRecord record = GetIndex(list, 2) as IRecord;
					IChainRecord chainRecord = GetIndex(list, 5) as IChainRecord;

					// The same body as the multimedia path, including the 28 default and the
					// non-negative checks on the daily window.
					CM.KeyValueCollection userData = new CM.KeyValueCollection();
					userData.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					userData.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					userData.Add("GSW_CALLING_LIST", record.CallingListName);
					if (record.CallResult != null) userData.Add("GSW_CALL_RESULT", (int)record.CallResult);
					else userData.Add("GSW_CALL_RESULT", 28);
					userData.Add("GSW_PHONE", record.PhoneNumber);
					userData.Add("GSW_TZ_NAME", record.TimeZone);
					userData.Add("GSW_TZ_OFFSET", record.TimeZoneOffset);
					userData.Add("GSW_PHONE_TYPE", (int)record.PhoneNumberType);
					if (record.DailyFrom >= 0) userData.Add("GSW_FROM", record.DailyFrom);
					if (record.DailyUntil >= 0) userData.Add("GSW_UNTIL", record.DailyUntil);
					userData.Add("GSW_CHAIN_ID", record.ChainID);

					IDictionary<string, IOutboundField> customFields = ((Interaction.ChainRecord)chainRecord).CustomFields;
					OutboundServiceHelper.FilterOutCustomFieldsTypes(record, customFields, userData, m_Log);
					OutboundServiceHelper.FillUpUserData(record, userData);
					userData.Add("GSW_AGENT_REQ_TYPE", "AddRecord");
					CM.KeyValueCollection userEvent = Torravan.Enterprise.Commons.Collections.KeyValueCollectionParser.Parse(userData);

					// The voice request carries only the device and the event; the extension at
					// index 3 is not read on this path.
					reqId = request.With(
						device,
						userEvent)
						.To(channel, (string)GetIndex(list, 4));

					// The message is read back the same way as on the multimedia path.
					message = request.Get(null) as IMessage;
				}
				else
				{
					throw new ProtocolException("No Device found. Check Voice protocol");
				}
			}
			else
			{
				throw new ProtocolException("No Voice protocol found");
			}

			return message;
		}

		#endregion

		#region Multimedia management

		/// <summary>
		/// Ends the asynchronous adding of a record.
		/// </summary>
		/// <param name="aResult">The aResult.</param>
		/// <returns>The acknowledgement envelope.</returns>
		/// <exception cref="TimeoutException"></exception>
		public IEnvelope<IChainRecord> EndAddRecord(IAsyncResult aResult)
		{
			// The result must come from a Begin call here and not yet have been ended, since both
			// of its entries are removed below.
			RequestWaiterProxy<IChainRecord> waiter = proxyDictionary[aResult];
			// Blocks until the acknowledgement event arrives or the waiter's time-out expires;
			// the event handler and both dictionary entries are released even when it throws.
			object envelope;
			try
			{
				envelope = waiter.EndInvoke(aResult);
			}
			finally
			{
				// The channel is looked up inside finally so the handler is detached even when
				// EndInvoke throws, for example on a time-out.
				IClientChannel channel = channelDictionary[aResult];
				UnRegisterEvents(channel, waiter.OnNewEnvelope);

				proxyDictionary.Remove(aResult);
				channelDictionary.Remove(aResult);
			}

			// The as-cast yields null if the waiter returns something other than an
			// IEnvelope<IChainRecord>.
			return envelope as IEnvelope<IChainRecord>;
		}
		#endregion

		/// <summary>
		/// Non-blocking chained-records request over "openmedia" Publish; nothing is waited for and
		/// nothing is returned.
		/// </summary>
		public void GetChainedRecordsMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			IEnterpriseProtocol protocol = channel.EnterpriseProtocols["openmedia"];
			if (protocol != null)
			{
				IProtocolRequest request = protocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					Core.Device.Device dev = device as Core.Device.Device;

					// The as-cast yields null for devices of another type; no sender name is then
					// built.
					string  eventSenderInformalDeviceName = dev != null ? dev.TenantID + "@" + dev.Name : null;
					CM.KeyValueCollection userData = new CM.KeyValueCollection();
					userData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
					userData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
					// The record is identified by its RecordHandle rather than its chain ID, and
					// only four keys are sent.
					userData.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
					userData.Add("GSW_AGENT_REQ_TYPE", "ChainedRecordRequest");

					// userData is sent as built, without the KeyValueCollectionParser step used
					// when adding a record.
					request.With(
					    dev != null ? dev.ClientId : -1,
						eventSenderInformalDeviceName,
						userData,
						false,
						extension)
						.To(channel, correlatorData);
				}
				else
				{
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
				}
			}
			else
			{
				throw new ProtocolException("No OpenMedia protocol found");
			}
		}

		/// <summary>
		/// Voice form of the chained-records request via "DistributeUserEvent"; throws
		/// ProtocolException when the request is missing or the device is null.
		/// </summary>
		public void GetChainedRecordsVoice(IClientChannel channel, IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
			if (request != null)
			{
                // Unlike the multimedia form, a null device is rejected rather than sent with
                // client id -1.
                IDevice informalDevice = device;
				if (informalDevice != null) 
				{
					CM.KeyValueCollection userData = new CM.KeyValueCollection();
					userData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
					userData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
					userData.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
					userData.Add("GSW_AGENT_REQ_TYPE", "ChainedRecordRequest");

					// The voice request again carries only the device and the body; the extension
					// argument is not used.
					request.With(
						informalDevice,
						userData)
						.To(channel, correlatorData);
				}
				else
				{
					throw new ProtocolException("No Device found. Check Voice protocol");
				}
			}
			else
			{
				throw new ProtocolException("No Voice protocol found");
			}
		}


		#region new event based API

		/// <summary>
		/// Same protocol-name dispatch as the interaction overload of AddRecord, using the owner's
		/// first device or null.
		/// </summary>
		public void GetChainedRecords(IInteraction interaction, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			IClientChannel channel = SearchChannel(interaction);
			if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");

			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				GetChainedRecordsMultimedia(channel, interaction.Owner.Device.Length > 0 ? interaction.Owner.Device[0] : null, dataRecord, extension, correlatorData);
			}
			else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				GetChainedRecordsVoice(channel, interaction.Owner.Device.Length > 0 ? interaction.Owner.Device[0] : null, dataRecord, extension, correlatorData);
			}
		}

		/// <summary>
		/// Device-keyed form of the same dispatch; unmatched protocol names send nothing.
		/// </summary>
		public void GetChainedRecords(IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData)
		{
			IClientChannel channel = m_ChannelService.GetChannel(device);
			if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");

			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				GetChainedRecordsMultimedia(channel, device, dataRecord, extension, correlatorData);
			}
			else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				GetChainedRecordsVoice(channel, device, dataRecord, extension, correlatorData);
			}
		}

		/// <summary>
		/// Blocking form: Begin then EndGetChainedRecords with no callback; returns null when the
		/// protocol name matches neither branch.
		/// </summary>
		public IEnvelope<IChainRecord> GetChainedRecords(IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, string correlatorData, int timeOut)
		{
			IClientChannel channel = m_ChannelService.GetChannel(device);
			if (null == channel) throw new ArgumentNullException("channel", "IClientChannel is null");
			AsyncCallback callBack = null;
			object context = null;

			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
			{
				return EndGetChainedRecords(BeginGetChainedRecordsMultimedia(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
			}
			if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
			{
				return EndGetChainedRecords(BeginGetChainedRecordsVoice(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
			}
			return null;
		}

		/// <summary>
		/// Asynchronously requests the chained records over a multimedia channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="device">The device.</param>
		/// <param name="dataRecord">The record.</param>
		/// <param name="extension">The extension.</param>
		/// <param name="timeOut">The time out.</param>
		/// <param name="callBack">The call back.</param>
		/// <param name="context">The context.</param>
		/// <param name="correlatorData">The correlator data.</param>
		/// <returns>Iasyncresult.</returns>
		public IAsyncResult BeginGetChainedRecordsMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, CM.KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			// A per-call waiter, set up the same way as for adding a record.
			RequestWaiterProxy<IChainRecord> waiter = new RequestWaiterProxy<IChainRecord>(timeOut);

			RegisterEvents(channel, waiter.OnNewEnvelope);

            IDevice informalDevice = device;
			var informalChainId = dataRecord.ChainID;
			var informalRecordHandle = dataRecord.RecordHandle;
			// Completion is signalled by a "ChainedRecordsDataEnd" event, and the record handle
			// takes the place of the event code the add path passes to BeginInvoke.
			var ackEventType = "ChainedRecordsDataEnd";
			var requestType = "ChainedRecord";
			RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = GetChainedRecordsMultimedia;
			// Only five arguments (channel, device, record, extension, correlator data) are
			// passed, since no chain record is needed here.
			IAsyncResult result = waiter.BeginInvoke(ackEventType, requestType, informalDevice, informalChainId, informalRecordHandle, proxyDictionary, method, callBack, context, correlatorData, new object[] { channel, device, dataRecord, extension, correlatorData });

			// Stored so the matching End call can detach the handler from this channel.
			channelDictionary.Add(result, channel);

			return result;
		}

		/// <summary>
		/// Positional form used through the waiter; it builds the same four keys as the public
		/// overload but takes only the concrete Device type.
		/// </summary>
		private IMessage GetChainedRecordsMultimedia(params object[] list)
		{
			int reqId = -1;

			IClientChannel channel = GetIndex(list, 0) as IClientChannel;
			IEnterpriseProtocol protocol = channel.EnterpriseProtocols["openmedia"];
			IMessage message = null;
			if (protocol != null)
			{
				IProtocolRequest request = protocol.GetProtocolRequest("Publish");
				if (request != null)
				{
					Core.Device.Device device = GetIndex(list, 1) as Core.Device.Device;
					IRecord record = GetIndex(list, 2) as IRecord;

					// Sender name in the "tenant@name" form, as on the add path.
					string eventSenderInformalDeviceName = device.TenantID + "@" + device.Name;
					CM.KeyValueCollection userData = new CM.KeyValueCollection();
					userData.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
					userData.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
					userData.Add("GSW_RECORD_HANDLE", record.RecordHandle);
					userData.Add("GSW_AGENT_REQ_TYPE", "ChainedRecordRequest");
					CM.KeyValueCollection clientExtension = GetIndex(list, 3) as CM.KeyValueCollection;

					// Sent with the client id, sender name, the unparsed body and the extension
					// from index 3, using the correlator string at index 4.
					reqId = request.With(
						device != null ? device.ClientId : -1,
						eventSenderInformalDeviceName,
						userData,
						false,
						clientExtension)
						.To(channel, (string)GetIndex(list, 4));

					// The sent message is returned to the waiter; the as-cast yields null for any
					// other type.
					message = request.Get(null) as IMessage;
				}
				else
				{
					throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
				}
			}
			else
			{
				throw new ProtocolException("No OpenMedia protocol found");
			}

			return message;
		}

		#endregion
    }
}
