/*
 * Tags log output for the interaction bar by resolving a logger named "Track.InteractionBar" from
 * the Unity container and prefixing each message with a fixed keyword. Each of the five levels
 * (debug, error, fatal, info, warn) has three variants: a plain message, a message with an
 * exception, and a format string with arguments. Every method checks that level's enabled flag on
 * the logger first, so no string is built when the level is off. The Is*Enabled properties pass
 * the logger's flags through unchanged, and the logger is assigned only in the constructor.
 */
using System;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.InteractionBar.Helper {
	internal class TrackHelper : ITrackHelper {
		/// <summary>
		/// Prefix joined to each message with one space; for example, Info("started") writes
		/// "[Track.InteractionBar] started".
		/// </summary>
		private const string KeyWord = "[Track.InteractionBar]";

		private readonly IUnityContainer container;
		private ILogger logger;

		public TrackHelper(IUnityContainer container) {
			this.container = container;

			// Resolution happens at construction, so if ILoggerManager is not registered, Unity
			// throws here rather than at the first log call.
			var loggerManager = container.Resolve<ILoggerManager>();
			// Each level check and write below goes through this one logger, so its configured
			// levels decide what this helper emits.
			logger = loggerManager.GetLogger("Track.InteractionBar");
		}

		#region Properties

		#region IsDebugEnabled

		public bool IsDebugEnabled {
			get { return logger.IsDebugEnabled; }
		}

		#endregion

		#region IsErrorEnabled

		public bool IsErrorEnabled {
			get { return logger.IsErrorEnabled; }
		}

		#endregion

		#region IsFatalErrorEnabled

		public bool IsFatalErrorEnabled {
			get { return logger.IsFatalErrorEnabled; }
		}

		#endregion

		#region IsInfoEnabled

		public bool IsInfoEnabled {
			get { return logger.IsInfoEnabled; }
		}

		#endregion

		#region IsWarnEnabled

		public bool IsWarnEnabled {
			get { return logger.IsWarnEnabled; }
		}

		#endregion

		#endregion Properties

		#region Methods

		#region Debug

		public void Debug(object message) {
			if (logger.IsDebugEnabled) {
				logger.Debug(string.Format("{0} {1}", KeyWord, message));
			}
		}

		/// <summary>
		/// The exception goes to the logger as a separate argument and is not merged into the
		/// prefixed text.
		/// </summary>
		public void Debug(object message, Exception exception) {
			if (logger.IsDebugEnabled) {
				logger.Debug(string.Format("{0} {1}", KeyWord, message), exception);
			}
		}

		/// <summary>
		/// The caller's format is applied first and the prefix is added afterwards. A placeholder
		/// with no matching argument, such as "{1}" with one argument, throws FormatException, but
		/// only when debug is enabled.
		/// </summary>
		public void DebugFormat(string format, params object[] args) {
			if (logger.IsDebugEnabled) {
				logger.Debug(string.Format("{0} {1}", KeyWord, string.Format(format, args)));
			}
		}

		#endregion

		#region Error

		public void Error(object message) {
			if (logger.IsErrorEnabled) {
				logger.Error(string.Format("{0} {1}", KeyWord, message));
			}
		}

		public void Error(object message, Exception exception) {
			if (logger.IsErrorEnabled) {
				logger.Error(string.Format("{0} {1}", KeyWord, message), exception);
			}
		}

		public void ErrorFormat(string format, params object[] args) {
			if (logger.IsErrorEnabled) {
				logger.Error(string.Format("{0} {1}", KeyWord, string.Format(format, args)));
			}
		}

		#endregion

		#region FatalError

		public void FatalError(object message) {
			if (logger.IsFatalErrorEnabled) {
				logger.FatalError(string.Format("{0} {1}", KeyWord, message));
			}
		}

		public void FatalError(object message, Exception exception) {
			if (logger.IsFatalErrorEnabled) {
				logger.FatalError(string.Format("{0} {1}", KeyWord, message), exception);
			}
		}

		public void FatalErrorFormat(string format, params object[] args) {
			if (logger.IsFatalErrorEnabled) {
				logger.FatalError(string.Format("{0} {1}", KeyWord, string.Format(format, args)));
			}
		}

		#endregion

		#region Info

		public void Info(object message) {
			if (logger.IsInfoEnabled) {
				logger.Info(string.Format("{0} {1}", KeyWord, message));
			}
		}

		public void Info(object message, Exception exception) {
			if (logger.IsInfoEnabled) {
				logger.Info(string.Format("{0} {1}", KeyWord, message), exception);
			}
		}

		public void InfoFormat(string format, params object[] args) {
			if (logger.IsInfoEnabled) {
				logger.Info(string.Format("{0} {1}", KeyWord, string.Format(format, args)));
			}
		}

		#endregion

		#region Warn

		public void Warn(object message) {
			if (logger.IsWarnEnabled) {
				logger.Warn(string.Format("{0} {1}", KeyWord, message));
			}
		}

		public void Warn(object message, Exception exception) {
			if (logger.IsWarnEnabled) {
				logger.Warn(string.Format("{0} {1}", KeyWord, message), exception);
			}
		}

		public void WarnFormat(string format, params object[] args) {
			if (logger.IsWarnEnabled) {
				logger.Warn(string.Format("{0} {1}", KeyWord, string.Format(format, args)));
			}
		}

		#endregion

		#endregion Methods
	}
}
