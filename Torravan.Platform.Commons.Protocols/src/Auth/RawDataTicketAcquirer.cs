using System;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// Raw data ticket acquirer.
	/// </summary>
	public class RawDataTicketAcquirer : AbstractLogEnabled, IKerberosTicketAcquirer, IKerberosTicketAcquirerGSSSupport
	{
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RawDataTicketAcquirer"/> class.
        /// </summary>
        /// <param name="arguments">The Kerberos ticket raw data.</param>
        public RawDataTicketAcquirer(byte[] arguments)
            : this(arguments, GSSKerberosConfiguration.GSSEnabled)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RawDataTicketAcquirer"/> class.
        /// </summary>
        /// <param name="arguments">The Kerberos ticket raw data.</param>
        /// <param name="isGSSTicket">Is GSS Ticket flag</param>
        public RawDataTicketAcquirer(byte[] arguments, bool isGSSTicket)
        {
            // The byte array is kept by reference and copied only when a receiver ticket is
            // created.
            _arguments = new KerberosUserTicketArguments
            {
                TicketBytes = arguments,
                IsGSSTicket = isGSSTicket
            };
        }

		#endregion

		#region Implementation of IKerberosTicketAcquirer

        /// <summary>
        /// Acquires the ticket.
        /// </summary>
        /// <param name="spn">The kerberos service principal name.</param>
        /// <returns>
        /// Kerberos ticket.
        /// </returns>
        /// <exception cref="KerberosException"><para>Kerberos exception with description</para>
        /// </exception>
        public IKerberosTicket AcquireTicket(string spn)
        {
            if (Logger != null && Logger.IsDebugEnabled)
				Logger.Debug("RawDataTicketAcquirer: Trying to obtain Kerberos ticket: '" 
							+ (_arguments.TicketBytes != null ? _arguments.TicketBytes.Length > 0 ? "<" + _arguments.TicketBytes.Length + " bytes>" : "<empty>" : "<null>")
							+ "'");
            
            // The default overload suppresses exceptions, so a failure returns null instead of
            // throwing.
            return KerberosTicket.Create(_arguments);
        }
		#endregion

		#region Overridden methods

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			return string.Format("RawDataTicketAcquirer: [{0}]", _arguments == null ? "Arguments: null" : _arguments.ToString());
		}

		/// <summary>
		/// Called when [enable logging].
		/// </summary>
		/// <param name="logger">The new logger.</param>
		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);
			// The logger is passed on to the arguments so that creation failures are logged.
			_arguments.Logger = logger;
		}
		#endregion

		#region Fields

		private readonly KerberosUserTicketArguments _arguments;

        [Obsolete("This flag has been used only in compatible mode with older internal versions of Configuration Server.")]
		bool IKerberosTicketAcquirerGSSSupport.UseGSS
		{
            // Changing this after construction affects tickets created by later AcquireTicket
            // calls.
            get { return _arguments.IsGSSTicket; }
            set { _arguments.IsGSSTicket = value; }
		}

		#endregion
	} //RawDataTicketAcquirer
} //Torravan.Platform.Commons.Protocols.Auth
