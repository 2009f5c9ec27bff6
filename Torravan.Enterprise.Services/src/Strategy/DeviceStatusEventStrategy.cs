/*
 * Keeps a device's media profile in step with voice events. Evaluate takes an envelope whose
 * header context carries the message, plus a device. It tells the device's controller which
 * registration event to apply and writes forwarding, do-not-disturb, hook, mute, media type and
 * work mode values into the device's "MediaProfile" attribute. It also collects ReasonTypes flags
 * describing what changed. After each evaluation with a device, AddActionPossibleTransitions asks
 * a resolved PST service which actions are possible and stores the answer on DN devices. The flags
 * live in an instance field that is reset at the start of every Evaluate, so Reasons reflects only
 * the latest call and is shared by every caller of the same instance.
 */
using System;
using System.Globalization;

using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.ServiceModel;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Attributes;
using Torravan.Enterprise.Services.Commons;

using Microsoft.Practices.Unity;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Framework.Attributes;

namespace Torravan.Enterprise.Services.Strategy
{
	[ SerializableAttribute() ]
	public class DeviceStatusEventStrategy
		: IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
	{
		private	string					m_name;
		private	string					m_description;
		private	bool m_ExitOnError;

		private StrategyType	m_type = StrategyType.Process;
		private bool m_Enabled = true;


		private bool m_EventAllowed = true;

		/// <summary>
		/// Bit flags OR-ed together by Evaluate and exposed through Reasons; cleared to zero at the
		/// start of each Evaluate call.
		/// </summary>
		private ReasonTypes m_Reasons = ReasonTypes.None;
		private StrategyStateType m_StrategyState;

		/// <summary>
		/// Only read by AddActionPossibleTransitions, which needs it to be an
		/// IEnterpriseServiceProvider; it stays null with the two-argument constructors, and then
		/// the transitions step does nothing.
		/// </summary>
		private	IChannelService	m_channelService;
		private	bool m_Spawn;

		/// <summary>
		/// Not serialized, so it can be null after deserialization; every use below is guarded by a
		/// null check for that reason.
		/// </summary>
		[ NonSerializedAttribute() ] private ILogger m_log =null;

		/// <summary>
		/// Chains to the two-argument constructor with an empty description, so no channel service
		/// is set.
		/// </summary>
		public DeviceStatusEventStrategy( string name )
			: this(	name, "")
		{}

		public DeviceStatusEventStrategy( string name, string description )
		{
			m_name			= name;
			m_description	= description;
			m_log =  ELogger.esdkLog;
		}

		public DeviceStatusEventStrategy( string name, string description, IChannelService channelService )
		{
			m_name			= name;
			m_description	= description;
			m_channelService = channelService;
			m_log =  ELogger.esdkLog;
		}

		/// <summary>
		/// Used only by DeepCopy to carry configuration across; Reasons starts again at None and
		/// the logger is fetched anew.
		/// </summary>
		private DeviceStatusEventStrategy( string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IChannelService channelService )
		{
			m_name			= name;
			m_description	= description;
			m_ExitOnError = exitOnError;
			m_EventAllowed = eventAllowed;
			m_type = type;
			m_Enabled = enabled;
			m_Spawn = spawn;
			m_channelService = channelService;
			m_log =  ELogger.esdkLog;
		}

		public string	Name
		{
			get { return m_name; }
		}

		public string	Description
		{
			get { return m_description;	}
			set { m_description = value; }
		}

		/// <summary>
		/// What strategy will do when my sub-strategies throw exception.
		/// </summary>
		public bool ExitOnError
		{
			get
			{
				return m_ExitOnError;
			}
		}


		/// <summary>
		/// Enabled or not.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				m_Enabled = value;
			}
		}


		/// <summary>
		/// My status is will be published or not.
		/// </summary>
		public bool EventAllowed
		{
			get
			{
				return m_EventAllowed;
			}
		}


		/// <summary>
		/// Represents the StrategyType of current STRATEGY, and is required by framework to instanciate right STRATEGY implementation AT RUNTIME.
		/// Value of this property CANNOT BE MODIFIED, and is read-only.
		/// </summary>
		public StrategyType TargetStrategy
		{
			get
			{
				return m_type;
			}
		}


		/// <summary>
		/// Get/Set the 'Spawn' status.
		/// </summary>
		public bool Spawn
		{
			get
			{
                return m_Spawn;
			}
			set
			{
                m_Spawn = value;
			}
		}

		/// <summary>
		/// Access method to the Strategy State
		/// </summary>
		public StrategyStateType State
		{
			get { return m_StrategyState; }
		}

		/// <summary>
		/// Access method to the Strategy Reasons
		/// </summary>
		public ReasonTypes Reasons
		{
			get { return m_Reasons; }
		}

		/// <summary>
		/// Returns an empty string for a null, empty or "OFF" value, matching the last
		/// case-insensitively through ToUpperInvariant; any other value comes back unchanged, e.g.
		/// "off" gives "" and "1234" gives "1234".
		/// </summary>
		String GetForward(String data)
		{
			if (!String.IsNullOrEmpty(data))
			{
				if (data.ToUpperInvariant().Equals("OFF"))
				{
					return string.Empty;
				}

				return data;
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns true only when the envelope, its header, the device and the message are all
		/// present, since every switch branch sets true. With a device but no message, the
		/// controller gets "EvtOutOfService" and the result is false.
		/// </summary>
		public bool Evaluate<D, T>(D data, T item )
		{
			bool	evaluationStatus = false;

			IEnvelope<IRequest> env = data as IEnvelope<IRequest>;

			m_Reasons = 0;

			if (env != null)
			{
				if (env.Header != null)
				{
					// A missing CurrentContext leaves msg null, which sends a present device down
					// the out-of-service branch below.
					IMessage msg = env.Header.CurrentContext != null ? env.Header.CurrentContext.msg : null;

					IDevice device = item as IDevice;

					if (device != null)
					{
						// The controller may be missing, so each HandleEvent call below is guarded
						// on its own.
						var controller = device.Controller as IController;

						if (msg != null)
						{
							if (m_log != null)
							{
								m_log.Debug(string.Format(CultureInfo.InvariantCulture, "Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));
							}

							// Runs for every message before the switch; the "" concatenation
							// stores the media type as its string form.
							int iMediaType = Helper.GetPropertyAsIntValue("MediaType", msg);
							device.Attributes["MediaProfile"].SetElement("MediaType", "" + StrategyHelper.GetMediaType(iMediaType));

							switch (msg.Id)
							{
								// Both events count as a registration for the controller, followed
								// by the usual extension merge.
								case EventPrimaryChanged.MessageId:
								case EventDNBackInService.MessageId:
									if (controller != null) controller.HandleEvent("EvtRegister");
									// A true result from ProcessData is treated as an extensions
									// change and raises the Device and NodeInfo flags.
									if (StrategyHelper.ProcessData(msg, device, "Extensions"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Extensions have changed");
										}
									}
									evaluationStatus = true;
									break;

								case EventUnregistered.MessageId:
									if (controller != null) controller.HandleEvent("EvtUnregister");
									if (StrategyHelper.ProcessData(msg, device, "Extensions"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Extensions have changed");
										}
									}
									evaluationStatus = true;
									break;

								// Only the controller is told; no data is merged and no reason
								// flags are raised.
								case EventLinkDisconnected.MessageId:
									if (controller != null) controller.HandleEvent("EvtUnregister");
									evaluationStatus = true;
									break;

								case EventRegistered.MessageId:
								case EventAddressInfo.MessageId:

									// Forwarding and do-not-disturb are read from the message's
									// "Extensions" collection; without one, the step below is
									// skipped and only the registration handling runs.
									var eventAddress = msg["Extensions"] as KeyValueCollection;

									if (eventAddress != null)
									{
										// Mute and hook state are reset to Unknown here;
										// UpdateContext sets them again when hook or mute events
										// arrive.
										device.Attributes["MediaProfile"].SetElement("Mute", "Unknown");
										device.Attributes["MediaProfile"].SetElement("HookState", "Unknown");

										// The "fwd" value is cast to string, so any other type in
										// that slot would throw here.
										var forwardRaw = eventAddress["fwd"] != null ? (string)eventAddress["fwd"] : null;
										if (forwardRaw != null)
										{
											// Only the first two parts are used. "A:1234" gives
											// mode "A", number "1234" and state On. "A:off" gives
											// an empty number and state Off. "A:b:c" ignores "c".
											string[] forwards = forwardRaw.Split(new string[] {":"}, StringSplitOptions.None);
											if (forwards.GetLength(0) > 1)
											{
												device.Attributes["MediaProfile"].SetElement("ForwardMode", forwards[0]);
												string number = GetForward(forwards[1]);
												device.Attributes["MediaProfile"].SetElement("ForwardNumber", number);
												if (String.IsNullOrEmpty(number))
												{
													device.Attributes["MediaProfile"].SetElement("ForwardState", "Off");
												}
												else
												{
													device.Attributes["MediaProfile"].SetElement("ForwardState", "On");
												}
												m_Reasons |= ReasonTypes.RouteInfo;
											}
											else
											{
												// With no colon, the whole value is taken as the
												// number and the mode becomes Unknown.
												device.Attributes["MediaProfile"].SetElement("ForwardMode", "" + ForwardModeType.Unknown);
												string number = GetForward(forwardRaw);
												device.Attributes["MediaProfile"].SetElement("ForwardNumber", number);
												if (String.IsNullOrEmpty(number))
												{
													device.Attributes["MediaProfile"].SetElement("ForwardState", "Off");
												}
												else
												{
													device.Attributes["MediaProfile"].SetElement("ForwardState", "On");
												}
												m_Reasons |= ReasonTypes.RouteInfo;
											}
										}
										else
										{
											// No "fwd" key means forwarding is treated as off;
											// unlike the branches above, no RouteInfo flag is
											// raised.
											device.Attributes["MediaProfile"].SetElement("ForwardState", "Off");
											device.Attributes["MediaProfile"].SetElement("ForwardMode", "" + ForwardModeType.None);
											device.Attributes["MediaProfile"].SetElement("ForwardNumber", string.Empty);
										}

										// A missing "dnd" becomes -1. Only exactly 1 turns the
										// state On and raises CallState; 0, -1 or any other value
										// gives Off with no flag.
										var iDnd = eventAddress["dnd"] != null ? (int) eventAddress["dnd"] : -1;
										if (iDnd == 1)
										{
											device.Attributes["MediaProfile"].SetElement("DndState", "On");
											m_Reasons |= ReasonTypes.CallState;
										}
										else
										{
											device.Attributes["MediaProfile"].SetElement("DndState", "Off");
										}
									}

									// The controller hears about the registration only after the
									// media profile has been updated.
									if (controller != null) controller.HandleEvent("EvtRegister");
									if (StrategyHelper.ProcessData(msg, device, "Extensions"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Extensions have changed");
										}
									}
									evaluationStatus = true;
									break;

								case EventDNOutOfService.MessageId:
									if (controller != null) controller.HandleEvent("EvtOutOfService");
									if (StrategyHelper.ProcessData(msg, device, "Extensions"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Extensions have changed");
										}
									}
									evaluationStatus = true;
									break;

								// Any other message merges Extensions, Reasons and UserData, then
								// applies per-event profile changes through UpdateContext.
								default:
									if (StrategyHelper.ProcessData(msg, device, "Extensions"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Extensions have changed");
										}
									}

									//Даем устройству обнулиться
									StrategyHelper.ClearData(device, "Reasons");

									// Merged after the clear above, so the device keeps only the
									// reasons present in this message.
									if (StrategyHelper.ProcessData(msg, device, "Reasons"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device Reasons have changed");
										}
									}

									if (StrategyHelper.ProcessData(msg, device, "UserData"))
									{
										m_Reasons |= ReasonTypes.Device | ReasonTypes.NodeInfo;
										if (m_log != null)
										{
											m_log.Debug("Device UserData have changed");
										}
									}

									// Changes made in UpdateContext write attributes but add no
									// reason flags.
									UpdateContext(msg, device);

									evaluationStatus = true;
									break;
							}
						}
						else
						{
							if (controller != null) controller.HandleEvent("EvtOutOfService");
						}

						// Runs for any device, whether or not a message was present or handled.
						AddActionPossibleTransitions(device);
					}
				}
			}

			return	evaluationStatus;
		}

		/// <summary>
		/// Maps single events onto media profile elements; events not listed here leave the profile
		/// untouched.
		/// </summary>
		private void UpdateContext(IMessage msg, IDevice d)
		{
			if (msg != null)
			{
				switch (msg.Id)
				{
					case EventAgentNotReady.MessageId:
						if (d != null)
						{
							// A missing work mode becomes Unknown; the value is mapped through
							// EnterpriseEnumHelper.PsdkToEsdk and stored as the WorkMode enum's
							// string form.
							var tServerWorkMode = msg["AgentWorkMode"] != null ? (AgentWorkMode) msg["AgentWorkMode"] : AgentWorkMode.Unknown;
							var workMode = (WorkMode) EnterpriseEnumHelper.PsdkToEsdk(tServerWorkMode);
							d.Attributes["MediaProfile"].SetElement("WorkMode", ""+workMode);
						}

						break;

					case EventForwardCancel.MessageId:
						if (d != null)
						{
							// Same reset as a missing "fwd" in the address info branch of
							// Evaluate.
							d.Attributes["MediaProfile"].SetElement("ForwardState", "Off");
							d.Attributes["MediaProfile"].SetElement("ForwardMode", "" + ForwardModeType.None);
							d.Attributes["MediaProfile"].SetElement("ForwardNumber", string.Empty);
							if (m_log != null)
							{
								m_log.Debug("ForwardState is Off");
							}
						}

						break;

					case EventForwardSet.MessageId:
						if (d != null)
						{
							// AS OF TServer Version 7.1 Reactive Routing and
							// newly implemented Parallel Ringing will return
							// different Call Forwarding - New AddressInfoStatus
							ForwardMode forwardMode = ForwardMode.None;
							if (msg["ForwardMode"] != null)
							{
								forwardMode = (ForwardMode)msg["ForwardMode"];
							}
							else if (msg["AddressInfoStatus"] != null)
							{
								forwardMode = (ForwardMode)msg["AddressInfoStatus"];
							}

							d.Attributes["MediaProfile"].SetElement("ForwardState", "On");
							d.Attributes["MediaProfile"].SetElement("ForwardMode", ""+forwardMode);
							// A missing OtherDN is stored as "?" rather than left empty.
							d.Attributes["MediaProfile"].SetElement("ForwardNumber", msg["OtherDN"] != null ? "" + msg["OtherDN"] : "?");
							if (m_log != null)
							{
								m_log.Debug("ForwardState is ON");
							}
						}

						break;

					// Hook, mute and do-not-disturb events each set one element to a fixed text
					// and log it.
					case EventOnHook.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("HookState", "OnHook");
							if (m_log != null)
							{
								m_log.Debug("HookState is On");
							}
						}

						break;

					case EventOffHook.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("HookState", "OffHook");
							if (m_log != null)
							{
								m_log.Debug("HookState is Off");
							}
						}

						break;

					case EventMuteOn.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("Mute", "MuteOn");
							if (m_log != null)
							{
								m_log.Debug("Mute is On");
							}
						}

						break;

					case EventMuteOff.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("Mute", "MuteOff");
							if (m_log != null)
							{
								m_log.Debug("Mute is Off");
							}
						}

						break;

					case EventDNDOff.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("DndState", "Off");
							if (m_log != null)
							{
								m_log.Debug("DndState is Off");
							}
						}

						break;

					case EventDNDOn.MessageId:
						if (d != null)
						{
							d.Attributes["MediaProfile"].SetElement("DndState", "On");
							if (m_log != null)
							{
								m_log.Debug("DndState is On");
							}
						}

						break;
				}
			}
		}


        /// <summary>
        /// Resolves the service by the name "PSTService" on every call; a ResolutionFailedException
        /// is swallowed, so a missing registration simply skips this step.
        /// </summary>
        void AddActionPossibleTransitions(Torravan.Enterprise.Model.Device.IDevice dev)
        {
            Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider serviceProvider =
                m_channelService as Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider;

            if (serviceProvider != null)
            {
                IPSTService pstService = null;
                try
                {
                    pstService = serviceProvider.Resolve<IPSTService>("PSTService");
                }
                catch (ResolutionFailedException)
                {
                }

                if (pstService != null)
                {
                    bool[] actionsTransitions = pstService.ArePossible(dev);

                    // The result of ArePossible is stored only on Core.DN devices; it is dropped
                    // for any other IDevice.
                    if (dev is Torravan.Enterprise.Core.DN)
                    {
                        ((Torravan.Enterprise.Core.DN)dev).SetActionsTransitions(actionsTransitions);
                    }
                }
            }
        }


        #region ICopyable Members
        /// <summary>
        /// MemberwiseClone copies every field, including the current Reasons flags and the same
        /// channel service and logger references.
        /// </summary>
        public IStrategy	ShallowCopy()
		{
			return	( MemberwiseClone() as IStrategy );
		}

		/// <summary>
		/// Rebuilds from the configuration properties and the same channel service reference;
		/// Reasons is not carried over.
		/// </summary>
		public IStrategy	DeepCopy()
		{
			return	(new DeviceStatusEventStrategy( Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn, m_channelService));
		}
		#endregion
	}
}
