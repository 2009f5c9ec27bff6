using System;
using System.IdentityModel.Tokens;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Text;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// Default Kerberos ticket acquirer. It works with Kerberos ticket requested by SPN.
	/// </summary>
	public class DefaultKerberosTicketAcquirer : AbstractLogEnabled, IKerberosTicketAcquirer
	{
	    private readonly KerberosRequestorTicketBySPNArguments _arguments;
	    private IKerberosTicket _kerberosTicket;
	    private string _kerberosTicketSpn;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultKerberosTicketAcquirer"/> class.
        /// </summary>
		public DefaultKerberosTicketAcquirer()
            : this((KerberosRequestorTicketBySPNArguments)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultKerberosTicketAcquirer"/> class.
        /// </summary>
        /// <param name="credential">The credential.</param>
        public DefaultKerberosTicketAcquirer(NetworkCredential credential)
        {
            _arguments = new KerberosRequestorTicketBySPNArguments
            {
                Credentials = credential
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultKerberosTicketAcquirer"/> class.
        /// </summary>
        /// <param name="credential">The credential.</param>
        /// <param name="level">The level.</param>
        public DefaultKerberosTicketAcquirer(NetworkCredential credential, TokenImpersonationLevel level)
        {
            _arguments = new KerberosRequestorTicketBySPNArguments
            {
                Credentials = credential,
                ImpersonationLevel = level
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultKerberosTicketAcquirer"/> class.
        /// </summary>
        /// <param name="arguments">The <see cref="Torravan.Platform.Commons.Protocols.Auth.KerberosRequestorTicketBySPNArguments"/> instance containing the event data.</param>
        internal DefaultKerberosTicketAcquirer(KerberosRequestorTicketBySPNArguments arguments)
		{
			if (arguments == null)
			{
                _arguments = new KerberosRequestorTicketBySPNArguments();
			}
			else
			{
			    _arguments = arguments;
			}
		}

        /// <summary>
        /// Acquires the ticket.
        /// </summary>
        /// <param name="spn">The kerberos service principal name (SPN).</param>
        /// <returns>
        /// Kerberos ticket.
        /// </returns>
        /// <exception cref="KerberosException"><para>Kerberos exception with description</para>
        /// </exception>
        public IKerberosTicket AcquireTicket(string spn)
		{
            if (Logger != null && Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("DefaultKerberosTicketAcquirer: Trying to obtain Kerberos ticket for SPN: '{0}' for user: '{1}'",
                                   string.IsNullOrEmpty(spn) ? (spn == null ? "<null>" : "<empty>") : spn,
                                   UserCredentialsStr);
            }
            if (_arguments == null)
            {
                // This branch is unreachable after construction, because every constructor sets
                // the arguments.
                _kerberosTicket =
                    KerberosTicket.Create(new KerberosRequestorTicketBySPNArguments { ServicePrincipalName = spn }, false);
            }
            else
            {
                // The shared arguments object is changed in place, so concurrent calls can
                // overwrite each other's SPN.
                _arguments.ServicePrincipalName = spn;
                // A cached ticket is reused only while caching is on and the ticket stays valid
                // for more than five minutes. Otherwise a new ticket is requested.
                if (!_arguments.CacheEnabled || _kerberosTicket == null || !string.Equals(_kerberosTicketSpn, spn) || _kerberosTicket.ValidTo < DateTime.Now.AddMinutes(5)) 
                {                    
                    // Exceptions are not suppressed, so failures reach the caller.
                    _kerberosTicket = KerberosTicket.Create(_arguments, false);
                    _kerberosTicketSpn = spn;
                }
            }
            return _kerberosTicket;
		}

        /// <summary>
        /// Gets the user credentials string.
        /// </summary>
        private string UserCredentialsStr
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // With no explicit credential, the current process user is described, including
                // the Windows identity.
                if (_arguments == null || _arguments.Credentials == null)
                {
                    builder.Append(Environment.UserName);
                    if (!string.IsNullOrEmpty(IPGlobalProperties.GetIPGlobalProperties().DomainName))
                        builder.Append("@").Append(IPGlobalProperties.GetIPGlobalProperties().DomainName);
                    WindowsIdentity currentWindowsIdentity = WindowsIdentity.GetCurrent(true);
                    if (currentWindowsIdentity != null)
                        builder.Append("[").Append(currentWindowsIdentity.Name).Append("(").Append(
                            currentWindowsIdentity.Owner).Append(")]");
                }
                else
                {
                    builder.Append(_arguments.Credentials.UserName);
                    if (!string.IsNullOrEmpty(_arguments.Credentials.Domain))
                        builder.Append("@").Append(_arguments.Credentials.Domain);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return string.Format("DefaultKerberosTicketAcquirer: [{0}]",
                _arguments == null ? "Arguments: null" : _arguments.ToString());
        }

        /// <summary>
        /// Called when [enable logging].
        /// </summary>
        /// <param name="logger">The new logger.</param>
        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);
            // The logger is passed on to the arguments so that ticket creation logs through it.
            _arguments.Logger = logger;
        }
	} //DefaultKerberosTicketAcquirer

} //Torravan.Platform.Commons.Protocols.Auth
