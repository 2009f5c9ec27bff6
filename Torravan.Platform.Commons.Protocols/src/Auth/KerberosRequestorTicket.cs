using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Principal;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// The KerberosRequestorTicket class defines the entity that requestes Kerberos ticket from KDC.
	/// </summary>
	internal class KerberosRequestorTicket : AbstractKerberosTicket
	{
		#region Properties

		/// <summary>
		/// Gets the SPN of the ticket.
		/// </summary>
		/// <value>SPN</value>
		public override string ServicePrincipalName
		{
			// Returns null when no token is held or the token is not a requestor token, for
			// example when the base holds some other token type.
			get
			{
				if (SecurityTokenValue != null && SecurityTokenValue is KerberosRequestorSecurityToken)
				{
					return (SecurityTokenValue as KerberosRequestorSecurityToken).ServicePrincipalName;
				}
				return null;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates the request data.
		/// Depends on IsGSSTicket value, Kerberos ticket can be raw or wrapped to SPNEGO structure.
		/// </summary>
		protected override void CreateRequestData()
		{
			// A missing or foreign token leaves the request null, and the unwrapping step below is
			// then skipped.
			_request = SecurityTokenValue == null || !(SecurityTokenValue is KerberosRequestorSecurityToken)
			                                   	? null
			                                   	: (SecurityTokenValue as KerberosRequestorSecurityToken).GetRequest();
			// In GSS mode the request bytes stay as the token returns them. Otherwise the first
			// application-tagged child of the ASN.1 root is taken as the raw ticket.
			if (!IsGSSTicket && _request != null)
			{
				AsnOneStructureParser asnParser = new AsnOneStructureParser(_request);
				// If the structure cannot be parsed, or holds no application child, the wrapped
				// request is kept as it is.
				if (asnParser.Root == null)
					return;
				if (asnParser.Root.Children == null)
					return;
				foreach (AsnOneAttribute attribute in asnParser.Root.Children)
				{
					if (attribute is AsnOneApplicationAttribute)
					{
						_request = attribute.RawData;
						return;
					}
				}
			}
		}

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="KerberosRequestorTicket"/> class.
		/// </summary>
		/// <param name="token">The token.</param>
		public KerberosRequestorTicket(KerberosRequestorSecurityToken token)
		{
			SecurityTokenValue = token;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosRequestorTicket"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="isGSSTicket">Is GSS token</param>
	    internal KerberosRequestorTicket(KerberosRequestorSecurityToken token, bool isGSSTicket)
		{
			SecurityTokenValue = token;
            IsGSSTicket = isGSSTicket;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="KerberosRequestorTicket"/> class.
		/// </summary>
		/// <param name="servicePrincipalName">Name of the service principal.</param>
		/// <param name="timeOut">Timeout.</param>
		/// <param name="networkCredential">The network credential.</param>
		/// <param name="impersonationLevel">The impersonation level.</param>
		public KerberosRequestorTicket(String servicePrincipalName, TimeSpan timeOut, NetworkCredential networkCredential, TokenImpersonationLevel impersonationLevel) 
            : this(servicePrincipalName, timeOut, networkCredential, impersonationLevel, true)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosRequestorTicket"/> class.
        /// </summary>
        /// <param name="servicePrincipalName">Name of the service principal.</param>
        /// <param name="timeOut">The time out.</param>
        /// <param name="networkCredential">The network credential.</param>
        /// <param name="impersonationLevel">The impersonation level.</param>
        /// <param name="useGSS">Use GSS token</param>
		internal KerberosRequestorTicket(String servicePrincipalName, TimeSpan timeOut, NetworkCredential networkCredential, TokenImpersonationLevel impersonationLevel
            , bool useGSS)
		{
			// Without credentials the provider uses the identity of the current process.
			_getTokenTimeout = timeOut;
			if (networkCredential != null)
			{
				_provider = new KerberosSecurityTokenProvider(servicePrincipalName, impersonationLevel, networkCredential);
			}
			else
			{
				_provider = new KerberosSecurityTokenProvider(servicePrincipalName, impersonationLevel);
			}
			// The token is requested at construction, so any provider failure or timeout is thrown
			// from this constructor.
			SecurityTokenValue = (KerberosRequestorSecurityToken)_provider.GetToken(_getTokenTimeout);
            IsGSSTicket = useGSS;
		}

		#endregion
		#region Fields

		private readonly KerberosSecurityTokenProvider _provider;
		private readonly TimeSpan _getTokenTimeout;

		#endregion

	} //KerberosRequestorTicket

} //Torravan.Platform.Commons.Protocols.Auth
