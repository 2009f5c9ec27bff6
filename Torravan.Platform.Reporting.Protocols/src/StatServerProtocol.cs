/*
 * Client channel for the statistics server protocol. Opening the channel installs a registration
 * handler that sends RequestRegisterClient with the protocol strings, client name, client id and
 * capabilities. When EventRegistered arrives, the handler stores its integer as the message
 * factory's protocol data and records the server version in a StatServerContext, which OnClosed
 * clears. DoSend checks extended statistic requests before they go out. For RequestGetStatistic
 * and RequestOpenStatistic it sends a copy whose Extensions carry the metric strings and the
 * periodical notification settings. It then writes the copy's reference, endpoint and protocol id
 * back onto the caller's message.
 */
using System;
using System.Text;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using ReportingProtocolContantValue = Torravan.Platform.Reporting.Protocols.StatServer.StatServerProtocolFactory;
using Requests = Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Events = Torravan.Platform.Reporting.Protocols.StatServer.Events;
namespace Torravan.Platform.Reporting.Protocols
{
	/// <summary>
	/// StatServer StatServerProtocol
	/// </summary>
	[ProtocolDescription("Reporting", "StatServer")]
	public sealed class StatServerProtocol : ClientChannel, IStatServerProtocolHandshakeOptions
	{
		/// <summary>
		/// Protocol version
		/// </summary>
		private const string ProtocolVersion = "StatExchangeProtocol 2.0.4";
		/// <summary>
		/// Sent as the second argument of RequestRegisterClient.Create during registration.
		/// </summary>
		private static int TStatlibInternalVersion = 7;
		/// <summary>
		/// Client application name
		/// </summary>
		private string clientName;
		/// <summary>
		/// Client application identifier
		/// </summary>
		private int clientID;

		/// <summary>
		/// StatServer ClientCapabilities
		/// </summary>
		public ClientCapabilities ClientCapabilities
		{
			// Capabilities are kept in _clientCapabilities. They are read when the registration
			// message is built at open, so they must be set before the channel opens.
			get { return _clientCapabilities.CCapabilities; }
			set { _clientCapabilities.CCapabilities = value; }
		}
		private readonly StatServerCapabilities _clientCapabilities = new StatServerCapabilities();
		
		/// <summary>
		/// A single static factory is shared by every channel instance.
		/// </summary>
		private static readonly StatServerInternalProtocolFactory StatLibFactory =
							new StatServerInternalProtocolFactory();

		/// <summary>
		/// Protocol description contains protocol meta-information:
		///  protocol type,
		///  protocol description
		///  transport protocol,
		///  messages factory,
		///  reference builder,
		///  registration handler
		///  etc...
		/// </summary>
		public static readonly ProtocolDescription Description = ReportingProtocolContantValue.protocolDescription;
		/// <summary>
		/// The IntReferenceBuilder passed here is what lets CreateReference cast its result to int.
		/// </summary>
		public StatServerProtocol(Endpoint endpoint)
			: base(StatLibFactory, endpoint, new IntReferenceBuilder())
		{
		}

		/// <summary>
		/// The name of client application.
		/// </summary>
		public string ClientName { get { return clientName; } set { clientName = value; } }

		/// <summary>
		/// The ID of client application.
		/// </summary>
		public int ClientId { get { return clientID; } set { clientID = value; } }

		/// <summary>
		/// Each call asks the shared reference builder for its next reference. The builder is an
		/// IntReferenceBuilder, so the result is cast to int.
		/// </summary>
		public int CreateReference()
		{
			return (int)base.ReferenceBuilder.CreateReference();
		}

		/// <summary>
		/// Returns null until a registration has set a context, and again after OnClosed clears it.
		/// </summary>
		public StatServerContext GetServerContext()
		{
			return base.GetServerContext<StatServerContext>();
		}

		/// <summary>
		/// A new handler is built on every open, so the registration message uses the client name,
		/// id and capabilities in effect at that moment.
		/// </summary>
		protected override void OnOpened()
		{
			//Set registration handler
			base.RegistrationHandler = new ReportingRegistrationHandler(this);

			//Must be last in call stack
			base.OnOpened();
		}

		/// <summary>
		/// Clearing the context keeps a closed or reopened channel from reporting the version of
		/// the server it was connected to before.
		/// </summary>
		protected override void OnClosed()
		{
			//Must be first in call stack
			base.OnClosed();

			//Clear internal parameters.
			base.SetServerContext<StatServerContext>(null);
		}

		/// <summary>
		/// The caller's message is never changed before sending; whenever a field must be added, a
		/// copy is sent instead. The message must implement IDataSupport, because the cast at the
		/// start has no type check.
		/// </summary>
		protected override void DoSend(IMessage msg)
		{
			IDataSupport dataSupport = (IDataSupport) msg;
            StatisticMetricEx statisticMetricEx;
				// Extended requests must carry a StatisticMetricEx with both masks set; otherwise
				// ProtocolException is thrown before anything is sent.
				if ((msg is Requests.RequestGetStatisticEx) || (msg is Requests.RequestOpenStatisticEx))
				{
                    statisticMetricEx = (StatisticMetricEx) dataSupport.Properties["StatisticMetricEx"];
                    if (statisticMetricEx == null)
					{
						throw new ProtocolException("Request message '" + msg.Name + "' does not contain required property 'StatisticMetric'");
					}
                    if (statisticMetricEx.MainMask == null)
					{
						throw new ProtocolException("Request message '" + msg.Name + "' does not contain required property 'StatisticMetric.MainMask'");
					}
                    if (statisticMetricEx.RelativeMask == null)
					{
                        throw new ProtocolException("Request message '" + msg.Name + "' does not contain required property 'StatisticMetric.RelativeMask'");
					}
				}
			IMessage clone = null;
			KeyValueCollection ext = null;
            // A clone is made only when a StatisticMetric is present. Its non-null strings
            // overwrite the same keys in the clone's Extensions. For example, TimeProfile "P" with
            // everything else null adds just "TimeProfile" = "P".
            if ((msg is Requests.RequestGetStatistic) || (msg is Requests.RequestOpenStatistic))
			{
				StatisticMetric metric = (StatisticMetric)dataSupport.Properties["StatisticMetric"];

				if (metric != null)
				{
					clone = CloneMessage(msg);
					// CopyMessage always gives the clone a non-null Extensions collection, so the
					// writes below need no null check.
					ext = (KeyValueCollection)clone["Extensions"];

					if (metric.TimeProfile != null)
					{
                        ext["TimeProfile"] = metric.TimeProfile;
					}
				    
                    if (metric.Filter != null)
					{
                        ext["Filter"] = metric.Filter;
					}
                    
                    if (metric.TimeRange != null)
					{
						ext["TimeRange"] = metric.TimeRange;
					}

                    if (metric.TimeRange2 != null)
					{
						ext["TimeRange2"] = metric.TimeRange2;
					}
				}
			}

			if (msg is Requests.RequestOpenStatistic)
			{
				// A missing "Notification" property counts as null, so the request goes out
				// without notification changes.
				Notification notification = dataSupport.Properties.Contains("Notification") ? (Notification)dataSupport.Properties["Notification"] : null;

				if (notification != null && notification.Mode == NotificationMode.Periodical)
				{
					// A clone made by the metric step is reused, so the metric extensions and the
					// notification changes end up in one copy.
					if (clone == null)
					{
						clone = CloneMessage(msg);
						ext = (KeyValueCollection)clone["Extensions"];
					}

					// Update insensitivity
					if (notification.Contains("Insensitivity") && !ext.ContainsKey("Insens"))
					{
                        ext.Add("Insens", notification.Insensitivity);
					}

					if (clone is Requests.RequestOpenStatistic)
					{
						((Requests.RequestOpenStatistic)clone).Notification.Insensitivity = notification.Frequency;
					}
				}
			}

			// After the copy is sent, its reference, the endpoint and the protocol id are written
			// back onto the original, so code holding the original can match the reply to it.
			if (clone != null)
			{
				base.DoSend(clone);

				IReferenceable refMsg = msg as IReferenceable;
				if (refMsg != null)
				{
					refMsg.UpdateReference(((IReferenceable)clone).RetrieveReference());
				}
				if(msg is IEndpointSupport)
				{
					((IEndpointSupport)msg).Endpoint = Endpoint;
				}

				if (msg is IUpdatableProtocolId)
				{
					((IUpdatableProtocolId)msg).SetProtocolId(base.ProtocolId);
				}
			}
			else
			{
				base.DoSend(msg);
			}
		}

		/// <summary>
		/// Builds a new request with the source's reference and a new metric object and new
		/// object-description object. Extensions is a new collection built from the source's, or an
		/// empty one, so additions made to the clone do not touch the caller's collection object.
		/// </summary>
		private Requests.RequestGetStatistic CopyMessage(Requests.RequestGetStatistic source)
		{
			Requests.RequestGetStatistic clone = Requests.RequestGetStatistic.Create();
			((IReferenceable)clone).UpdateReference(((IReferenceable)source).RetrieveReference());

			if (source.StatisticMetric != null)
			{
				clone.StatisticMetric = new StatisticMetricData(source.StatisticMetric.StatisticType, source.StatisticMetric.TimeProfile, source.StatisticMetric.Filter,
					source.StatisticMetric.TimeRange, source.StatisticMetric.TimeRange2);
			}
			if (source.StatisticObject != null)
			{
				clone.StatisticObject = new StatisticObjectData(source.StatisticObject.ObjectId, source.StatisticObject.ObjectType,
					source.StatisticObject.TenantName, source.StatisticObject.TenantPassword);
			}
			clone.Tag = source.Tag;
			clone.Extensions = source.Extensions != null ? new KeyValueCollection(source.Extensions) : new KeyValueCollection();

			return clone;
		}

		/// <summary>
		/// Same as the overload above, and also rebuilds Notification from its three fields when
		/// one is present.
		/// </summary>
		private Requests.RequestOpenStatistic CopyMessage(Requests.RequestOpenStatistic source)
		{
			Requests.RequestOpenStatistic clone = Requests.RequestOpenStatistic.Create();
			((IReferenceable)clone).UpdateReference(((IReferenceable)source).RetrieveReference());
			if (source.StatisticMetric != null)
			{
				clone.StatisticMetric = new StatisticMetricData(source.StatisticMetric.StatisticType, source.StatisticMetric.TimeProfile, source.StatisticMetric.Filter,
					source.StatisticMetric.TimeRange, source.StatisticMetric.TimeRange2);
			}
			if (source.StatisticObject != null)
			{
				clone.StatisticObject = new StatisticObjectData(source.StatisticObject.ObjectId, source.StatisticObject.ObjectType,
					source.StatisticObject.TenantName, source.StatisticObject.TenantPassword);
			}
			clone.Tag = source.Tag;
			clone.Extensions = source.Extensions != null ? new KeyValueCollection(source.Extensions) : new KeyValueCollection();
			if (source.Notification != null)
			{
				clone.Notification = new NotificationData(source.Notification.Mode,
					source.Notification.Frequency, source.Notification.Insensitivity);
			}
			return clone;
		}
		
		/// <summary>
		/// Returns null for any other message type. DoSend calls it only after confirming one of
		/// the two handled types.
		/// </summary>
		private IMessage CloneMessage(object source)
		{
			if (source is Requests.RequestGetStatistic)
			{
				return CopyMessage((Requests.RequestGetStatistic)source);
			}
			else if (source is Requests.RequestOpenStatistic)
			{
				return CopyMessage((Requests.RequestOpenStatistic)source);
			}
			return null;
		}

		/// <summary>
		/// The capabilities collection is attached only when GetClientCapabilities returns one;
		/// otherwise the request goes without it.
		/// </summary>
		private IMessage createRegistrationMessage()
		{
			Requests.RequestRegisterClient request;

			request = Requests.RequestRegisterClient.Create(ProtocolVersion, TStatlibInternalVersion,
				                                                   clientName, clientID);
			KeyValueCollection keyVal = _clientCapabilities.GetClientCapabilities();
			if (keyVal != null)
			{
                request.ClientCapabilities = keyVal;
			}

			return request;
		}

		/// <summary>
		/// Base class SimpleRegistrationHandler is given the registration request and the channel
		/// when this handler is constructed in OnOpened.
		/// </summary>
		private class ReportingRegistrationHandler : SimpleRegistrationHandler
		{
			private StatServerProtocol StatProtocol;
			private ILogger log;

			public ReportingRegistrationHandler(StatServerProtocol channel
				)
				: base(channel.createRegistrationMessage(), channel)
			{

				StatProtocol = channel;
				log = StatProtocol.Logger;
			}

			/// <summary>
			/// An error event throws RegistrationException with the error code and text. Any other
			/// message, null included, is logged as a warning and returns false, so it does not
			/// complete registration.
			/// </summary>
			protected override bool IsResponseAccepted(IMessage response)
			{
				if ((response != null) && (response is Events.EventRegistered))
				{
					//Successful registration.
					//Prepare protocol data for encoding/decoding messages.
					StatProtocol.MessageFactory.ProtocolData = ((Events.EventRegistered)response).IntValue;

					SetupServerVersion((Events.EventRegistered)response);

					return true;
				}
				else if (response is Events.EventError)
				{
					//Registration failed, should be reported via exception.
					Events.EventError error = (Events.EventError)response;

					throw new RegistrationException("Error registering. Code: " + 
						error.IntValue + "; " + error.StringValue);
				}
				else
				{
					if (log.IsWarnEnabled)
					{
						log.Warn("Unexpected message registering client: " + response);
					}
				}

				return false;
			}

			/// <summary>
			/// Prefers the binary key-value version data. The string form is used when the binary
			/// data is null, fails to parse, or deserializes to null. A context is stored only when
			/// one of the two parses succeeds, so GetServerContext can stay null after a successful
			/// registration.
			/// </summary>
			private void SetupServerVersion(Events.EventRegistered eventRegistered)
			{
				StatServerContext serverContext = new StatServerContext();

				byte[] serverVersionBin = eventRegistered.ServerVersionInfo;
				if (serverVersionBin != null)
				{
					try
					{
						// Decodes with the platform's default text encoding before the
						// SERVER_VERSION_* keys are read.
						KeyValueCollection serverVersion = KeyValueCollectionSerializer.Deserialize(serverVersionBin, Encoding.Default);
						if (serverVersion != null)
						{
							serverContext.SetServerVersion(serverVersion.GetAsString("SERVER_VERSION_STRING"), serverVersion.GetAsInt("SERVER_VERSION_MAJOR"), serverVersion.GetAsInt("SERVER_VERSION_MINOR"),
								serverVersion.GetAsInt("SERVER_VERSION_BUILD_NUMBER"), serverVersion.GetAsInt("SERVER_VERSION_BUILD_INDEX"));

							StatProtocol.SetServerContext<StatServerContext>(serverContext);

							return;
						}
					}
					catch (Exception e)
					{
						log.Warn("Exception parsing ServerVersionInfo", e);
					}
				}
				// Also reached after a successful binary parse fails in SetServerVersion, because
				// the return is skipped in that case.
				string serverVersionString = eventRegistered.StringValue;
				if (serverVersionString != null)
				{
					try
					{
						serverContext.SetServerVersion(serverVersionString);

						StatProtocol.SetServerContext<StatServerContext>(serverContext);
					}
					catch (Exception e)
					{
						log.Warn("Exception parsing ServerVersionInfo", e);
					}
				}

			}
		}
	}
}
