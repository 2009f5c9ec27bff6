namespace Torravan.Platform.Logging
{
	/// <summary>
	/// This LoggerWraper is designed to wrapper a IInternalRootLogger to be a ISubtypeLogger.
	/// So that a internal root logger can be used in any log calling stream. such as log event
	/// extension or static log function etc.
	/// </summary>
	internal class LoggerWraper : AbstractLogger
	{
		private IInternalRootLogger rootLogger;

		public LoggerWraper(string name, IInternalRootLogger rootLogger)
			: base(name)
		{
			this.rootLogger = rootLogger;
		}

		/// <summary>
		/// Logging through this wrapper reaches the same root logger instance that was passed to
		/// the constructor.
		/// </summary>
		protected override IInternalRootLogger InternalLogger
		{
			get { return rootLogger; }
		}
	}
}
