/*
 * Base for the states of one proxy in a high-availability connection pair. By default most
 * handlers only log the call as ignored, at debug level. Close closes the proxy's physical
 * connection, and a closed connection moves the proxy to StateNotAvailable. Subclasses use the
 * protected helpers to send through the proxy's current packager, to reach the logical connection,
 * its context and the sibling proxy, and to change state through TransitionManager. Each new state
 * gets a child of ParentLogger.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal abstract class AbstractConnState : AbstractLogEnabled, IHAConnState
	{
		private IConnectionProxy proxy;
		/// <summary>
		/// One shared instance, which BackupState passes as the reason when it moves the sibling to
		/// StateWaitingSwitchover.
		/// </summary>
		protected static readonly ProtocolException NoSwitchoverException = new ProtocolException("No switchover occured in switchover condition");

		private ILogger log
		{
			get
			{
				return Logger;
			}
		}

		/// <summary>
		/// Prefers the logger of the owning ConnectionProxy so that new states log under it. Falls
		/// back to this state's own logger when the proxy is missing, is of another type or has no
		/// logger.
		/// </summary>
		internal ILogger ParentLogger
		{
			get 
			{
				if (proxy == null)
				{
					return Logger;
				}
				if (proxy is ConnectionProxy)
				{
					ILogger parentLogger = ((ConnectionProxy) proxy).log;
					if (parentLogger!=null)
					{
						return parentLogger;
					}
				}

				return Logger;
			}
		}

		protected AbstractConnState(IConnectionProxy proxy)
		{
			this.proxy = proxy;
		}

		public virtual IConnectionProxy Proxy
		{
			get 
			{
				return proxy;
			}
		}

		public virtual ConnectionState ConnectionState
		{
			get 
			{
				return RealConnection.State;
			}
		}

		public virtual void Init()
		{
			log.Debug("init()");
		}

		public virtual void Open()
		{
			LogMethod("open()");
		}

		public virtual void Close()
		{
			// The proxy may hold no connection yet, so Close does nothing in that case.
			IConnection realConnection = RealConnection;
			if (realConnection != null)
			{
				realConnection.Close();
			}
		}

		public virtual void Write(IMessage msg)
		{
			LogMethod("write()");
		}

		public virtual void ProcessOpened()
		{
			LogMethod("onConnectionEstablished()");
		}

		public virtual void ProcessMessage(IMessage message)
		{
			LogMethod("onMessage()");
		}

		public virtual  void ProcessClosed(Exception e)
		{
			LogMethod("onConnectionClosed()", e);

			StateNotAvailable stateNotAvailable = new StateNotAvailable(Proxy);
			stateNotAvailable.EnableLogging(ParentLogger.CreateChildLogger("StateNotAvailable"));
			MakeTransition(stateNotAvailable);
		}

		public override string ToString()
		{
			string stateName = base.ToString();
			stateName = stateName.Substring(stateName.LastIndexOf('.'));
			return stateName + " proxy: " + proxy;
		}



		protected virtual IConnection RealConnection
		{
			get
			{
				return proxy.Connection;
			}
		}


		/// <summary>
		/// Skips the state logic and hands the message to the packager of the proxy's current
		/// connection. A failed send is only logged as a warning, so the caller cannot tell that it
		/// happened.
		/// </summary>
		protected void RealWrite(IMessage message)
		{
			IConnection conn = proxy.Connection;

			if (Logger.IsDebugEnabled) Logger.Debug("sending "+message.Name+" to " + conn);
			IMessagePackager p = conn.MessagePackager;
			try
			{
				p.SendMessage(message);
			}
			catch (Exception conditionException)
			{
				Logger.Warn("Failed to send message", conditionException);
			}
		}

		protected virtual HAConnection LogicalConnection
		{
			get
			{
				return proxy.LogicalConnection;
			}
		}
		protected virtual IConnectionProxy SiblingProxy
		{ 
			get
			{
				return proxy.Sibling;
			}
		}
		protected virtual object GetSync()
		{
			return proxy.GetSync();
		}
		protected virtual TServerConnContext Context
		{
			get
			{
				return LogicalConnection.HAConnectionContext;
			}
		}

		protected void MakeTransition(IHAConnState newState)
		{
			TransitionManager.MakeTransition(this, newState);
		}

		protected void MakeTransition(IHAConnState newState, IHAConnState newSiblingState)
		{
			TransitionManager.MakeTransition(this, newState, SiblingProxy.HAConnState, newSiblingState);
		}

		protected void MakeSiblingTransition(IHAConnState newState)
		{
			TransitionManager.MakeTransition(SiblingProxy.HAConnState, newState);
		}

		/// <summary>
		/// Marks the logical connection inactive before its close handler is notified, then moves
		/// this proxy to StateAbsent.
		/// </summary>
		protected void CloseHAConnection(Exception closeReason)
		{
			proxy.SetLogicalConnectionState(ConnectionState.InActive);
			LogicalConnection.NotifyCloseHandler(closeReason);
			var stateAbsent = new StateAbsent(proxy);
			stateAbsent.EnableLogging(ParentLogger.CreateChildLogger("StateAbsent"));
			MakeTransition(stateAbsent);
		}

		private void LogMethod(String methodSignature)
		{
			LogMethod(methodSignature, null);
		}

		private void LogMethod(string methodSignature, Exception cause)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Ignored {0} in {1} on proxy {2}", methodSignature, this, proxy);
				if (cause != null)
				{
					log.Debug("Exception", cause);
				}

			}
		}

		public virtual void Dispose()
		{
			proxy = null;
		}
	}
}
