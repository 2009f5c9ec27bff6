/*
 * Sends agent-state requests (login, logout, ready, not ready) and device requests (do-not-disturb
 * on and off, call-forward set and cancel) over a client channel, and hands back the reply
 * envelope for the agent. Every operation has three layers. A blocking call rejects a null agent
 * and runs Begin then End. Begin builds a Proxy, hooks its envelope handler to the identity
 * service and starts a private worker. End finishes the proxy, unhooks the handler and drops it
 * from the static proxyDictionary. Each Begin must be ended with the same agent and async result.
 */
#pragma warning disable 1591
using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Extensions;

namespace Torravan.Enterprise.Services
{
	using Model.Protocol;
	using Model.Envelope;
	using Model.Channel;
	
	using Agent;
	
	using Model.Device;	
	
	using Model.Identity;	
	
	
	using Torravan.Platform.Commons.Collections;


	/// <summary>
	/// Each public operation comes as a blocking pair and a Begin/End pair. In each pair, the
	/// overload without timeOut forwards Timeout.Infinite; all other behaviour lives in the timed
	/// overloads.
	/// </summary>
	public class AgentService : IAgentService
	{
		/// <summary>
		/// Unity fills the identity service through the Dependency attribute. This class registers
		/// and unregisters proxy envelope handlers only on this service, so it is the source of the
		/// replies that complete every request.
		/// </summary>
		public AgentService([Dependency] IIdentityService service)
		{
			m_service = service;
		}
		
		#region "Methods"
		
		/// <summary>
		/// Blocks the caller by running BeginLogin and then EndLogin on the returned async result.
		/// The envelope comes back as IEnvelope&lt;IAgent&gt;, or null if the proxy result is some
		/// other type.
		/// </summary>
		public IEnvelope<IAgent> Login(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			// Rejecting a null agent here stops any proxy from being built or any handler from
			// being registered for it. The Begin methods do not repeat this check.
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			// EndLogin collects the result right away, so BeginLogin gets no callback or context.
			var asyncResult = BeginLogin(agent, channel, queue, workMode, password, reasons, extensions, timeOut, null, null, correlatorData);
			return EndLogin(agent, asyncResult);
		}
		
		/// <summary>
		/// Passes System.Threading.Timeout.Infinite, which is -1, as timeOut. The proxy therefore
		/// gets no time limit by the usual .NET convention.
		/// </summary>
		public IEnvelope<IAgent> Login(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return Login(agent, channel, queue, workMode, password, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a login without waiting. The caller must later pass the returned IAsyncResult,
		/// with the same agent, to EndLogin. That call releases the proxy entry and the event
		/// registration made here.
		/// </summary>
		public IAsyncResult BeginLogin(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			// A fresh proxy is made for each call, so concurrent requests for one agent each have
			// their own handler and timeout.
			var proxy = new Proxy<IAgent>(timeOut);
			// Registering before BeginInvoke means the proxy's OnNewEnvelope is already attached
			// to the agent when the request goes out. An envelope raised while the request is in
			// flight can therefore reach it.
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			// The delegate binds to the private params-array Login worker, not to the public
			// overloads. The proxy sees only an untyped argument list.
			var method = new Proxy<IAgent>.EMethodDelegate(Login);
			// Argument order after correlatorData fixes the worker's indexes: 0 agent, 1 channel,
			// 2 queue, 3 workMode, 4 password, 5 reasons, 6 extensions. Adding or reordering
			// values here breaks the count check and slot reads in the worker.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, queue, workMode, password, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginLogin(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginLogin(agent, channel, queue, workMode, password, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Works for any IAsyncResult produced by a Begin method of this class, because all of them
		/// store proxies in the one static proxyDictionary.
		/// </summary>
		public IEnvelope<IAgent> EndLogin(IAgent agent, IAsyncResult aResult)
		{
			// The async result is the key that ties this End call to the proxy from BeginLogin.
			// The static dictionary also lets another AgentService instance end it.
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			// Unregistering after EndInvoke keeps the handler attached for the whole wait. The
			// same agent must be passed here as in Begin, since the handler was registered under
			// that agent. Skipping this step would leave one handler behind per call.
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			// Removing the entry stops the static dictionary from growing with every completed
			// request. It also means a second End on the same result finds no proxy.
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}

		/// <summary>
		/// Turns the boxed argument list into an "agent" protocol Login request and sends it on the
		/// channel in slot 1. Any mismatch yields -1 and nothing is sent: a count other than 7, a
		/// non-channel in slot 1, or a null protocol entry.
		/// </summary>
		private int Login(params object[] list)
		{
			// Seven is the number of values BeginLogin passes after correlatorData.
			if (list.Count() == 7)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					// Login, Logout, Ready and NotReady use the channel's "agent" protocol. The
					// do-not-disturb and call-forward workers use "device".
					var protocol = client.EnterpriseProtocols["agent"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("Login");
						// Slot 1 is left out of With because the channel is the target given to
						// To. For example, agent, queue, workMode, password, reasons and
						// extensions go in, in that order.
						return request.With(list[0], list[2], list[3], list[4], list[5], list[6]).To(client);
					}
				}
			}			
			// The worker's -1 is its only signal of an unusable list; the proxy receives it as the
			// worker's result.
			return -1;
		}

		/// <summary>
		/// Same blocking pattern as Login, but with no work mode, so the request carries one value
		/// fewer.
		/// </summary>
		public IEnvelope<IAgent> Logout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginLogout(agent, channel, queue, password, reasons, extensions, timeOut, null, null, correlatorData);
			return EndLogout(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> Logout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return Logout(agent, channel, queue, password, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a logout; the pending proxy must be ended through EndLogout with the same agent.
		/// </summary>
		public IAsyncResult BeginLogout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(Logout);
			// Without workMode the indexes shift: 0 agent, 1 channel, 2 queue, 3 password, 4
			// reasons, 5 extensions.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, queue, password, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginLogout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginLogout(agent, channel, queue, password, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Same completion steps as EndLogin: finish the proxy, unregister its handler, drop the
		/// dictionary entry, then cast.
		/// </summary>
		public IEnvelope<IAgent> EndLogout(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Expects the six values from BeginLogout and sends the "agent" protocol Logout request
		/// with every value except the channel.
		/// </summary>
		private int Logout(params object[] list)
		{
			if (list.Count() == 6)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["agent"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("Logout");
						return request.With(list[0], list[2], list[3], list[4], list[5]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Blocking ready request. It carries a work mode but no password, so it has six worker
		/// arguments, like Logout but with workMode in slot 3.
		/// </summary>
		public IEnvelope<IAgent> Ready(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginReady(agent, channel, queue, workMode, reasons, extensions, timeOut, null, null, correlatorData);
			return EndReady(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> Ready(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return Ready(agent, channel, queue, workMode, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a ready request; end it with EndReady.
		/// </summary>
		public IAsyncResult BeginReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(Ready);
			// Indexes seen by the worker: 0 agent, 1 channel, 2 queue, 3 workMode, 4 reasons, 5
			// extensions.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, queue, workMode, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginReady(agent, channel, queue, workMode, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Finishes the proxy, unregisters its handler under the same agent, and removes it from
		/// the shared dictionary before casting the result.
		/// </summary>
		public IEnvelope<IAgent> EndReady(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Sends the "agent" protocol Ready request when exactly six arguments arrive and slot 1 is
		/// a channel; otherwise returns -1.
		/// </summary>
		private int Ready(params object[] list)
		{
			if (list.Count() == 6)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["agent"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("Ready");
						return request.With(list[0], list[2], list[3], list[4], list[5]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Takes the same arguments as Ready and differs only in the protocol request name sent by
		/// its worker.
		/// </summary>
		public IEnvelope<IAgent> NotReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginNotReady(agent, channel, queue, workMode, reasons, extensions, timeOut, null, null, correlatorData);
			return EndNotReady(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> NotReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return NotReady(agent, channel, queue, workMode, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a not-ready request; its proxy entry and handler are released by EndNotReady.
		/// </summary>
		public IAsyncResult BeginNotReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(NotReady);
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, queue, workMode, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginNotReady(IAgent agent, IClientChannel channel, string queue, Model.Identity.WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginNotReady(agent, channel, queue, workMode, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Completes a BeginNotReady call with the same finish, unregister and remove order as the
		/// other End methods.
		/// </summary>
		public IEnvelope<IAgent> EndNotReady(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Like the Ready worker with the same six slots, but asks the protocol for the NotReady
		/// request.
		/// </summary>
		private int NotReady(params object[] list)
		{
			if (list.Count() == 6)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["agent"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("NotReady");
						return request.With(list[0], list[2], list[3], list[4], list[5]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Blocking do-not-disturb request. It takes no queue, so only agent, channel, reasons and
		/// extensions reach the worker.
		/// </summary>
		public IEnvelope<IAgent> SetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginSetDNDOn(agent, channel, reasons, extensions, timeOut, null, null, correlatorData);
			return EndSetDNDOn(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> SetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return SetDNDOn(agent, channel, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a do-not-disturb request; end it with EndSetDNDOn and the same agent.
		/// </summary>
		public IAsyncResult BeginSetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(SetDNDOn);
			// Indexes seen by the worker: 0 agent, 1 channel, 2 reasons, 3 extensions.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginSetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginSetDNDOn(agent, channel, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Shared completion steps, keyed by the async result from BeginSetDNDOn.
		/// </summary>
		public IEnvelope<IAgent> EndSetDNDOn(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Uses the channel's "device" protocol instead of "agent". It accepts exactly four
		/// arguments and sends agent, reasons and extensions.
		/// </summary>
		private int SetDNDOn(params object[] list)
		{
			if (list.Count() == 4)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["device"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("SetDNDOn");
						return request.With(list[0], list[2], list[3]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Mirror of SetDNDOn with the same four-argument shape; only the request name differs in
		/// its worker.
		/// </summary>
		public IEnvelope<IAgent> SetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginSetDNDOff(agent, channel, reasons, extensions, timeOut, null, null, correlatorData);
			return EndSetDNDOff(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> SetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return SetDNDOff(agent, channel, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts the request that turns do-not-disturb off; end it with EndSetDNDOff.
		/// </summary>
		public IAsyncResult BeginSetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(SetDNDOff);
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginSetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginSetDNDOff(agent, channel, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Ends the proxy, unregisters its handler for the agent, and clears the dictionary entry.
		/// </summary>
		public IEnvelope<IAgent> EndSetDNDOff(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Sends the "device" protocol SetDNDOff request. A list that is not four values long, or
		/// has no channel in slot 1, returns -1.
		/// </summary>
		private int SetDNDOff(params object[] list)
		{
			if (list.Count() == 4)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["device"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("SetDNDOff");
						return request.With(list[0], list[2], list[3]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Blocking call-forward request. The number and forward mode take the slots the queue and
		/// work mode use in the agent-state calls.
		/// </summary>
		public IEnvelope<IAgent> CallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginCallForwardSet(agent, channel, number, forwardMode, reasons, extensions, timeOut, null, null, correlatorData);
			return EndCallForwardSet(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> CallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return CallForwardSet(agent, channel, number, forwardMode, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a call-forward request; end it with EndCallForwardSet.
		/// </summary>
		public IAsyncResult BeginCallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(CallForwardSet);
			// Indexes seen by the worker: 0 agent, 1 channel, 2 number, 3 forwardMode, 4 reasons,
			// 5 extensions.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, number, forwardMode, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginCallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginCallForwardSet(agent, channel, number, forwardMode, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Same release order as the other End methods: EndInvoke, then UnRegisterEvents, then
		/// Remove.
		/// </summary>
		public IEnvelope<IAgent> EndCallForwardSet(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Sends the "device" protocol CallForwardSet request with the number and forward mode
		/// ahead of reasons and extensions. It needs exactly six arguments.
		/// </summary>
		private int CallForwardSet(params object[] list)
		{
			if (list.Count() == 6)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["device"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("CallForwardSet");
						return request.With(list[0], list[2], list[3], list[4], list[5]).To(client);
					}
				}
			}			
			return -1;
		}
		
		/// <summary>
		/// Cancels forwarding by mode only; no number is sent, so the worker gets five values.
		/// </summary>
		public IEnvelope<IAgent> CallForwardCancel(IAgent agent, IClientChannel channel, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData)
		{
			if (null == agent) throw new ArgumentNullException("agent", "agent is null");
			
			var asyncResult = BeginCallForwardCancel(agent, channel, forwardMode, reasons, extensions, timeOut, null, null, correlatorData);
			return EndCallForwardCancel(agent, asyncResult);
		}
		
		public IEnvelope<IAgent> CallForwardCancel(IAgent agent, IClientChannel channel, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
		{
			return CallForwardCancel(agent, channel, forwardMode, reasons, extensions, System.Threading.Timeout.Infinite, correlatorData);
		}

		/// <summary>
		/// Starts a call-forward cancel; end it with EndCallForwardCancel.
		/// </summary>
		public IAsyncResult BeginCallForwardCancel(IAgent agent, IClientChannel channel, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData)
		{
			var proxy = new Proxy<IAgent>(timeOut);
			m_service.RegisterEvents(agent, proxy.OnNewEnvelope);
			var method = new Proxy<IAgent>.EMethodDelegate(CallForwardCancel);
			// Indexes seen by the worker: 0 agent, 1 channel, 2 forwardMode, 3 reasons, 4
			// extensions.
			var asyncResult = proxy.BeginInvoke(proxyDictionary, method, callBack, context, correlatorData, agent, channel, forwardMode, reasons, extensions);
			return asyncResult;
		}
		
		public IAsyncResult BeginCallForwardCancel(IAgent agent, IClientChannel channel, ForwardModeType forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
		{
			return BeginCallForwardCancel(agent, channel, forwardMode, reasons, extensions, System.Threading.Timeout.Infinite, callBack, context, correlatorData);
		}
		
		/// <summary>
		/// Completes the cancel request and releases its proxy and handler.
		/// </summary>
		public IEnvelope<IAgent> EndCallForwardCancel(IAgent agent, IAsyncResult aResult)
		{
			Proxy<IAgent> proxy = proxyDictionary[aResult];
			object envelope = proxy.EndInvoke(aResult);
			m_service.UnRegisterEvents(agent, proxy.OnNewEnvelope);
			proxyDictionary.Remove(aResult);
			
			return envelope as IEnvelope<IAgent>;
		}
		
		/// <summary>
		/// Sends the "device" protocol CallForwardCancel request when exactly five arguments
		/// arrive, with slot 1 used as the target channel.
		/// </summary>
		private int CallForwardCancel(params object[] list)
		{
			if (list.Count() == 5)
			{
				var client = list[1] as IClientChannel;
				if (null != client)
				{
					var protocol = client.EnterpriseProtocols["device"];
					if (null != protocol)
					{
						var request = protocol.GetProtocolRequest("CallForwardCancel");
						return request.With(list[0], list[2], list[3], list[4]).To(client);
					}
				}
			}			
			return -1;
		}

		#endregion
		
		/// <summary>
		/// Set once in the constructor. Every Begin and End method uses it to attach and detach
		/// proxy handlers for an agent.
		/// </summary>
		private IIdentityService m_service;

		static IThreadSafeDictionary<string, 	Proxy<IAgent>> delegateDictionary = new ThreadSafeDictionary<string, 	Proxy<IAgent>>();
		/// <summary>
		/// Static, so all AgentService instances share the same async-result-to-proxy map.
		/// BeginInvoke receives it, and each End method reads and removes the entry for its result.
		/// </summary>
		static IThreadSafeDictionary<IAsyncResult, Proxy<IAgent>> proxyDictionary = new ThreadSafeDictionary<IAsyncResult, Proxy<IAgent>>();
	}
}
#pragma warning restore 1591
