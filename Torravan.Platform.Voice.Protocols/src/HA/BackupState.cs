/*
 * Base for states in which this proxy acts as backup. Only registration messages are written,
 * Close moves to StateBackupClosing, and an unexpected disconnect starts the backup reconnection
 * timer and moves to StateNotAvailable. The registration handler is read from the logical
 * connection's context at construction, so that context must already exist.
 */
using System;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal abstract class BackupState : AbstractConnState
	{
		private RegistrationHandler regHandler;


		protected BackupState(IConnectionProxy proxy)
			: base(proxy)
		{
			regHandler = Context.RegistrationHandler;
		}

		internal bool IsSecondPrimary { get; set; }

		/// <summary>
		/// When the sibling is also a BackupState or a StateNotAvailable, the sibling is moved to
		/// StateWaitingSwitchover with NoSwitchoverException as its reason.
		/// </summary>
		public override void Init()
		{
			var siblingProxy = SiblingProxy;
			var stateCandidate = siblingProxy.HAConnState;
			if (stateCandidate is BackupState || stateCandidate is StateNotAvailable)
			{
				var waitingState = new StateWaitingSwitchover(siblingProxy, NoSwitchoverException);
				waitingState.EnableLogging(ParentLogger.CreateChildLogger("StateWaitingSwitchover"));
				Logger.Debug("[" + this + "] inited sibling transition.");
				MakeSiblingTransition(waitingState);
			}
		}

		public override void Write(IMessage msg)
		{
			if (regHandler.IsRegistration(msg))
			{
				RealWrite(msg);
			}
		}

		public override void Close()
		{
			var stateBackupClosing = new StateBackupClosing(Proxy);
			stateBackupClosing.EnableLogging(ParentLogger.CreateChildLogger("StateBackupClosing"));
			MakeTransition(stateBackupClosing);
		}

		public override void ProcessClosed(Exception e)
		{
			Logger.Debug("Unexpected backup disconnection", e);

			IConnectionProxy proxy = Proxy;

			TimerUtil.StartBackupReconnectionTimer(proxy, ParentLogger);
			var stateNotAvailable = new StateNotAvailable(proxy);
			stateNotAvailable.EnableLogging(ParentLogger.CreateChildLogger("StateNotAvailable"));

			MakeTransition(stateNotAvailable);
		}
	}
}
