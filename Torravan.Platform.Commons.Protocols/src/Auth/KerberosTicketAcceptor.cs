/*
 * Wraps raw ticket bytes, an optional validator and a GSS flag into one
 * KerberosReceiverTicketArguments at construction, then hands that bundle to KerberosTicket.Create
 * each time AcceptTicket runs. A logger enabled on the acceptor is passed on to the same bundle,
 * so parsing logs through it.
 */
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	using System;

	/// <summary>
	/// Standard Kerberos server ticket acceptor implementation used by CS to parse the Kerberos (GSS) ticket.
	/// </summary>
	/// <remarks>
	/// This class is deprecated, for compatibility reasons only. Please call method <code>KerberosTicket.Create(args)</code> to parse encrypted ticket.
	/// </remarks>
	public class KerberosTicketAcceptor : Logging.AbstractLogEnabled, IKerberosTicketAcceptor
	{
		readonly KerberosReceiverTicketArguments _arguments;

		/// <summary>
		/// Both shorter constructors take the ticket kind from GSSKerberosConfiguration.GSSEnabled;
		/// this one also passes no validator.
		/// </summary>
		public KerberosTicketAcceptor(byte[] arguments)
			: this(arguments, null, GSSKerberosConfiguration.GSSEnabled)
		{
		}

		public KerberosTicketAcceptor(byte[] arguments, EventHandler validator) : this(arguments, validator, GSSKerberosConfiguration.GSSEnabled)
		{
		}

		[Obsolete("Pure Kerberos tickets (non-GSS) have been used only to provide compatibility with old versions of configuration servers.")]
		public KerberosTicketAcceptor(byte[] arguments, EventHandler validator, bool isGSSTicket)
		{
			_arguments = new KerberosReceiverTicketArguments();
			_arguments.TicketBytes = arguments;
			_arguments.Validator = validator;
			_arguments.IsGSSTicket = isGSSTicket;
		}

		public IKerberosTicket AcceptTicket()
		{
			// Only the ticket length is logged, never its bytes; a null array shows as <null> and
			// a zero-length one as <empty>.
			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.Debug("KerberosTicketAcceptor: Trying to accept Kerberos ticket: '" + 
					(_arguments.TicketBytes != null
						? _arguments.TicketBytes.Length > 0 ? "<" + _arguments.TicketBytes.Length + " bytes>" : "<empty>"
						: "<null>") + "'");
			}

			return KerberosTicket.Create(_arguments);
		}

		public override string ToString()
		{
			return string.Format("KerberosTicketAcceptor: [{0}]", _arguments == null ? "Arguments: null" : _arguments.ToString());
		}

		protected override void OnEnableLogging(Logging.ILogger logger)
		{
			base.OnEnableLogging(logger);
			// The constructor always creates the arguments object, so it can take the logger here.
			_arguments.Logger = logger;
		}
	}
}
