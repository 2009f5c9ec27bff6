/*
 * Receives broadcast messages as T-Server user events on one DN of one switch and hands them to
 * registered handlers. Create finds a connected T-Server serving the switch, registers a channel
 * for it and hooks its Opened, Error and Closed events. Once the channel is open,
 * RegisterUserEvents attaches ManageUserEvent to the channel's Received event and registers the
 * DN. ManageUserEvent turns matching events into IBroadcastProtocolMessage objects, and Publish
 * passes them to the subscribers, marshalling onto the WPF dispatcher when needed. DN and Switch
 * must be set before Create, and Destroy undoes the registration; lockObject guards the subscriber
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using TServer = Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using System.Windows;
using System.Windows.Threading;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Enterprise.Model.Channel;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Broadcasting
{
	internal class BroadcastingProtocol : IBroadcastProtocol, IBroadcastingProtocolEndPoint
	{
		/// <summary>
		/// User-data keys read by ManageUserEvent; any other key in an event is ignored.
		/// </summary>
		private const string sKey_Message = "IWS_Message";

		private const string sKey_Sender = "IWS_Sender";

		private const string sKey_MesageType = "IWS_MessageType";

		private const string sKey_Subject = "IWS_Subject";

		private const string sKey_Priority = "IWS_Priority";

		private const string sKey_Date = "IWS_Date";

		private const string sKey_Topic = "IWS_Topic";

		private const string sKey_CustomData = "IWS_CustomData";



		private readonly IUnityContainer container;

		private readonly IConfigurationService configService;

		private IAgent agent;

		private ILogger log;


		/// <summary>
		/// Topic filter shared by all subscribers. It is null until the first Register call, and
		/// while it is null every message passes.
		/// </summary>
		private string[] arrayTopics;

		private List<Action<IBroadcastProtocolMessage>> subscribers;

		private Dictionary<String, List<Action<IBroadcastProtocolMessage>>> topicSubscribers;


		private TServerConfiguration tServerConnectionReceive;

		private IProtocol tServerProtocolReceive;

		/// <summary>
		/// Guards subscribers between Register, UnRegister and the snapshot taken in Publish.
		/// </summary>
		private object lockObject;

		/// <summary>
		/// True while the channel is known to be open. The Opened and Closed callbacks use it so
		/// that each reopen re-registers the DN exactly once.
		/// </summary>
		private bool bConnectionOK = false;

		/// <summary>
		/// Keeps ManageUserEvent from being attached to Received more than once across reconnects.
		/// </summary>
		private bool isAlreadyRegister = false;

		private bool isCreated = false;

		private IClientChannel channel;

		public BroadcastingProtocol(IUnityContainer container, IConfigurationService configService, IAgent agent, ILogger log)
		{
			this.log = log.CreateChildLogger("BroadcastingProtocol");
			this.container = container;
			this.configService = configService;
			this.agent = agent;

			this.topicSubscribers = new Dictionary<String, List<Action<IBroadcastProtocolMessage>>>();
			this.subscribers = new List<Action<IBroadcastProtocolMessage>>();
			this.lockObject = new object();

			IBroadcastManager broadcastManager = this.container.Resolve<IBroadcastManager>();
			// The instance registers itself with the broadcast manager as soon as it is built,
			// before DN and Switch are set.
			broadcastManager.Register(this);
		}

		/// <summary>
		/// Create Connection to tServer 
		/// </summary>
		public void Create()
		{
			try
			{
				this.bConnectionOK = false;
				// Both values are set through IBroadcastingProtocolEndPoint by the manager; if
				// either is missing, no connection is attempted.
				if ((!string.IsNullOrEmpty(DN))
					&& (!string.IsNullOrEmpty(Switch)))
				{
					CreateConnection();
					isCreated = true;
				}
				else
				{
					this.isCreated = false;
					log.ErrorFormat("Impossible to Create BroadcastingProtocol({2}' DN:'{0}', Switch:'{1}'", this.DN, this.Switch, Name);
				}
			}
			catch (Exception exc)
			{
				this.isCreated = false;
				log.Error("BroadcastingProtocol create Exception ", exc);
			}
		}

		/// <summary>
		/// Callback for tServer connection Closed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TServerConnection_Closed(object sender, EventArgs e)
		{
			// Clearing the flag lets the next Opened callback run RegisterUserEvents again.
			if (bConnectionOK)
			{
				bConnectionOK = false;
				log.InfoFormat("TServer connection closed " + sender + e);
			}
		}

		/// <summary>
		/// Callback for tServer connection Error
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TServerConnection_Error(object sender, EventArgs e)
		{
			// Errors are logged only while the connection is up, and the flag is left unchanged
			// here.
			if (bConnectionOK)
			{
				ErrorArgs errorArgs = e as ErrorArgs;
				if (errorArgs != null)
				{
					log.Error("TServer connection error ", errorArgs.Cause);
				}
				else
				{
					log.ErrorFormat("TServer connection error  {0}", e.ToString());
				}
			}
		}

		/// <summary>
		/// Callback for tServer connection Opened
		/// Register for TEvent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TServerConnection_Opened(object sender, EventArgs e)
		{
			if (!bConnectionOK)
			{
				log.Info("TServer connection opened " + sender + e);
				bConnectionOK = true;

				// The DN registration is redone on every transition to opened, including
				// reconnects after a Closed event.
				RegisterUserEvents();

			}
		}

		private void RegisterUserEvents()
		{
			try
			{
				Torravan.Platform.Voice.Protocols.TServer.Requests.Dn.RequestRegisterAddress registerRequest =
					Torravan.Platform.Voice.Protocols.TServer.Requests.Dn.RequestRegisterAddress.Create(DN,
						TServer.RegisterMode.ModeShare,
						TServer.ControlMode.RegisterDefault,
						TServer.AddressType.DN);
				// The handler is attached at most once, but the register-address request below is
				// sent on every call.
				if (!isAlreadyRegister)
				{
					channel.Protocol.Received += new EventHandler(this.ManageUserEvent);
					isAlreadyRegister = true;
				}
				tServerProtocolReceive.Request(registerRequest);
			}
			catch (Exception exc)
			{
				log.Error("BroadcastingProtocol RegisterUserEvents Exception ", exc);
			}
		}

		/// <summary>
		/// Unregister for Server Event
		/// </summary>
		private void UnregisterUserEvents()
		{
			try
			{
				// The handler is detached only if it was attached, so isAlreadyRegister stays in
				// step with the Received subscription.
				if ((isAlreadyRegister) && (channel != null))
				{
					channel.Protocol.Received -= new EventHandler(ManageUserEvent);
					isAlreadyRegister = false;
				}

				var unregisterRequest = TServer.Requests.Dn.RequestUnregisterAddress.Create(DN, TServer.ControlMode.RegisterDefault);
				if (tServerProtocolReceive != null)
				{
					tServerProtocolReceive.Request(unregisterRequest);

				}
			}
			catch (Exception exc)
			{
				log.Error("UnregisterUserEvents, Exception", exc);
			}
		}

		/// <summary>
		/// Method used to handle user events received on the DN
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ManageUserEvent(object sender, EventArgs e)
		{
			MessageEventArgs messageArgs = e as MessageEventArgs;
			if ((messageArgs != null) && (messageArgs.Message != null))
			{
				EventUserEvent eventUserEvent = messageArgs.Message as EventUserEvent;
				if (eventUserEvent != null)
				{
					// Several receivers can share one channel protocol, so events for other DNs
					// are ignored.
					if (eventUserEvent.ThisDN == this.DN)
					{
						IBroadcastProtocolMessage protocolMessage = this.container.Resolve<IBroadcastProtocolMessage>();
						KeyValueCollection userData = eventUserEvent.UserData;
						// Without user data, nothing is published.
						if (userData != null)
						{
							foreach (string key in userData.AllKeys)
							{
								switch (key)
								{
									case sKey_Message:
										protocolMessage.Body = userData.GetAsString(key);
										break;
									case sKey_Sender:
										protocolMessage.Sender = userData.GetAsString(key);
										break;
									case sKey_MesageType:
										protocolMessage.MessageType = userData.GetAsString(key);
										break;
									case sKey_Subject:
										protocolMessage.Subject = userData.GetAsString(key);
										break;
									case sKey_Priority:
										try
										{
											protocolMessage.Priority = userData.GetAsInt(key);
										}
										catch(Exception exc)
										{
											log.Error("Bad Format for Priority, Exception", exc);
											// A priority that cannot be read as an int falls back
											// to 0 instead of dropping the message.
											protocolMessage.Priority = 0;
										}
										break;
									case sKey_Date:
										DateTime date;
										// An unparsable date becomes the current time. ToLocalTime
										// then treats an unspecified-kind parsed value as UTC and
										// shifts it to local time.
										bool bDateParsed = DateTime.TryParse(userData.GetAsString(key), out date);
										if (!bDateParsed)
										{
											date = DateTime.Now;
										}
										protocolMessage.Date = date.ToLocalTime();
										break;
									case sKey_Topic:
										protocolMessage.Topic = userData.GetAsString(key);
										break;
									case sKey_CustomData:
										// Nested custom data is flattened into string values keyed
										// by the inner keys.
										KeyValueCollection kv = userData.GetAsKeyValueCollection(key);
										if (kv != null)
										{
											foreach (string customKey in kv.AllKeys)
											{
												var val = kv.GetAsString(customKey);
												protocolMessage.CustomData[customKey] = val;
											}
										}
										break;
									default:
										break;
								}
							}

							Publish(protocolMessage);
						}
					}

				}
			}
		}

		/// <summary>
		/// Register handler to receive protocol events
		/// </summary>
		/// <param name="handler">The handler to register</param>
		public void Register(Action<IBroadcastProtocolMessage> handler, string topics)
		{
			// Each call replaces the topic filter for all handlers. Example: "sales, ,support"
			// gives ["sales", "support"] after empty entries are removed and each entry is
			// trimmed.
			arrayTopics = topics.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arrayTopics.Length; i++)
			{
				arrayTopics[i] = arrayTopics[i].Trim();
			}

			lock (lockObject)
			{
				this.subscribers.Add(handler);
			}
		}

		/// <summary>
		/// Unregister handler to the protocol events
		/// </summary>
		/// <param name="handler">The handler to unregister</param>
		public void UnRegister(Action<IBroadcastProtocolMessage> handler)
		{
			lock (lockObject)
			{
				this.subscribers.Remove(handler);
			}
		}

		/// <summary>
		/// Destroy Connection to tServer 
		/// </summary>
		public void Destroy()
		{
			// Only runs after a successful Create, so calling Destroy twice does nothing the
			// second time.
			if (isCreated)
			{
				UnregisterUserEvents();
				if (this.tServerProtocolReceive != null)
				{
					this.channel.Opened -= new EventHandler(this.TServerConnection_Opened);
					this.channel.Error -= new EventHandler(this.TServerConnection_Error);
					this.channel.Closed -= new EventHandler(this.TServerConnection_Closed);
				}
				if (this.channel != null)
				{
					IChannelManager channelManager = this.container.Resolve<IChannelManager>();
					// The key must match the one used in CreateConnection for the channel manager
					// to find the registration.
					channelManager.Unregister(channel.Name, "IW@BroadcastReceiver@" + DN);
				}
				isCreated = false;
			}
		}

		/// <summary>
		/// Add topics to the current Broadcasting agent
		/// </summary>
		/// <param name="topics"></param>
		public void AddTopics(string topics)
		{
		}

		/// <summary>
		/// Remove topics to the current Broadcasting agent
		/// </summary>
		/// <param name="topics"></param>
		public void RemoveTopics(string topics)
		{
		}

		/// <summary>
		/// Get Name of the Broadcasting Protocol
		/// </summary>
		public string Name
		{
			get
			{
				// Example: DN "7001" and Switch "SW1" give "Broadcasting_7001@SW1".
				return string.Format("{0}_{1}@{2}", "Broadcasting", DN, Switch);
			}
		}

		/// <summary>
		/// Publish a message to all subscribers (action or service)
		/// </summary>
		/// <param name="protocolMessage"></param>
		private void Publish(IBroadcastProtocolMessage protocolMessage)
		{
			Action<IBroadcastProtocolMessage>[] subscribers = null;
			lock (this.lockObject)
			{
				// Handlers run on a snapshot taken under the lock, so they can call Register or
				// UnRegister without changing the collection being iterated.
				subscribers = this.subscribers.ToArray();
			}
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Publish message (Subject:{0}),{1}", protocolMessage.Subject,Name);
			}

			// The topic must match exactly and is case-sensitive; a message whose topic is "Sales"
			// does not pass the filter "sales". An empty topic string passed to Register leaves
			// the filter empty, so no message passes.
			if (arrayTopics == null || arrayTopics.Contains(protocolMessage.Topic))
			{
				foreach (var subscriber in subscribers)
				{
					// Without a WPF application object, dispatch stops for the remaining handlers.
					if (Application.Current == null)
					{
						break;
					}
					// From a background thread the handler is queued asynchronously on the UI
					// dispatcher; on the UI thread it is called directly.
					if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
					{
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, subscriber, protocolMessage);
					}
					else
					{
						subscriber(protocolMessage);
					}
				}
			}
		}


		/// <summary>
		/// Create connection to T-Server
		/// </summary>
		private void CreateConnection()
		{
			// Searches the T-Server applications this client is connected to for one whose
			// CONN_INFO lists the configured switch.
			foreach (CfgApplication t in configService.ReadableConnectedApplications)
			{
				if ((t != null) && (t.Type != null) && (t.Type == CfgAppType.CFGTServer))
				{
					KeyValueCollection flexConnInfo = (KeyValueCollection)t.FlexibleProperties["CONN_INFO"];
					if (flexConnInfo == null)
					{
						continue;
					}
					// The keys of CFGSwitch are switch DBIDs, which are looked up one by one.
					KeyValueCollection lstSwitchDbids = (KeyValueCollection)flexConnInfo["CFGSwitch"];
					if (lstSwitchDbids == null)
					{
						continue;
					}
					foreach (string sDbid in lstSwitchDbids.AllKeys)
					{

						CfgSwitchQuery cfgSwitchQuery = new CfgSwitchQuery();
						// A non-numeric key throws here, outside the inner try, so the exception
						// reaches the catch in Create and isCreated stays false.
						cfgSwitchQuery.Dbid = int.Parse(sDbid);
						CfgSwitch cfgSwitch = configService.RetrieveObject<CfgSwitch>(cfgSwitchQuery);
						if (cfgSwitch == null)
						{
							continue;
						}
						// Switch names are compared case-insensitively.
						if (string.Compare(cfgSwitch.Name, Switch, true) != 0)
						{
							continue;
						}
						if (log.IsDebugEnabled)
						{
							log.Debug(this.configService.MyApplication.Name + "is connected to TServer '" + Switch + "'");
						}
						try
						{
							IChannelManager channelManager = this.container.Resolve<IChannelManager>();
							this.channel = channelManager.Register(t, "IW@BroadcastReceiver@" + DN);
							this.tServerProtocolReceive = this.channel.Protocol;
							// The handlers are attached before the channel is opened so the Opened
							// callback cannot be missed.
							this.channel.Opened += new EventHandler(this.TServerConnection_Opened);
							this.channel.Error += new EventHandler(this.TServerConnection_Error);
							this.channel.Closed += new EventHandler(this.TServerConnection_Closed);
							if (!(this.channel.State == ChannelState.Opened))
							{
								this.channel.OpenStraightWay();
							}
							else
							{
								// If the channel is already open, no Opened event will come, so
								// registration is done directly.
								bConnectionOK = true;
								RegisterUserEvents();
							}
						}
						catch (Exception ex)
						{
							log.Error("ConnectToTServer Exception", ex);
						}
					}
				}
			}
		}


		public string DN { get; set; }

		public string Switch { get; set; }
	}
}
