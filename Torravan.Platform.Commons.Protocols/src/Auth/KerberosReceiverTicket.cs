/*
 * Wraps a received Kerberos ticket and decides whether its sender is authenticated. The
 * constructor copies the bytes and builds a receiver security token only for GSS tickets. It then
 * either passes the ticket to a caller-supplied handler, whose AuthenticationResult sets the
 * outcome and whose SecurityToken is kept on success, or validates the token itself with the
 * framework's Kerberos authenticator and stores the resulting policies. The properties read the
 * stored result, token and policies under _lockObject.
 */
using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Policy;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Principal;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// The KerberosReceiverTicket class define the entity that validates and provides the identity of the requested entity.
	/// </summary>
	internal class KerberosReceiverTicket : AbstractKerberosTicket, IKerberosAuthenticator
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="KerberosReceiverTicket"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="customAuthenticateHandler">The auth. handler.</param>
		/// <param name="logger">The <code>ILogger</code> instance.</param>
        /// <param name="isGSSTicket">GSS format ticket flag</param>
        internal KerberosReceiverTicket(byte[] request, EventHandler customAuthenticateHandler, ILogger logger, bool isGSSTicket)
		{
			if (request == null)
			{
				throw new ArgumentNullException("request", "Parameter can not be null");
			}
			// The ticket keeps a private copy, so later writes to the caller's array do not change
			// it; the handler's RawTicketData still receives the caller's original array.
			_request = new byte[request.Length];
            IsGSSTicket = isGSSTicket;
			Buffer.BlockCopy(request, 0, _request, 0, request.Length);
			SecurityTokenValue = null;
		    if (_request != null)
		    {
			    // Non-GSS tickets get no token here; without a handler, that leads to the
			    // exception below.
			    if (isGSSTicket)
			    {
				    SecurityTokenValue = new KerberosReceiverSecurityToken(_request);
			    }
			}

			if (customAuthenticateHandler != null)
			{
				// AuthenticationResult starts as true, so a handler that leaves it untouched
				// accepts the ticket.
				KerberosTokenAuthenticateArguments args
					= new KerberosTokenAuthenticateArguments
					      {
					      	AuthenticationResult = true,
							KerberosTicket = this, 
							SecurityToken =	SecurityTokenValue,
                            IsGSSTicket = isGSSTicket,
                            RawTicketData = request
					      };
				try
				{
					if (logger != null && logger.IsDebugEnabled)
						logger.Debug("Starting user validation of Kerberos ticket");
					customAuthenticateHandler(this, args);
					_authenticateResult = (args.AuthenticationResult
						? KerberosTokenAuthenticateResult.AuthenticationOk
						: KerberosTokenAuthenticateResult.AuthenticationFailed);

					if (logger != null && logger.IsDebugEnabled)
						logger.DebugFormat("Status of user validation of Kerberos ticket: {0}", args.AuthenticationResult);
				}
				catch (Exception exception)
				{
					// A failing handler leaves the ticket unauthenticated with no token, and the
					// exception propagates; KerberosTicket.Create then either rethrows it or
					// returns null, depending on supressExceptions.
					if (logger != null && logger.IsErrorEnabled)
						logger.Error("Error user validation of Kerberos ticket", exception);
					SecurityTokenValue = null;
					_authenticateResult = KerberosTokenAuthenticateResult.AuthenticationFailed;
					throw;
				}
				// The handler may swap in its own token through args; that token is kept only when
				// the handler accepts the ticket.
				SecurityTokenValue = args.AuthenticationResult ? args.SecurityToken : null;
			}
			else
			{
				// Without a handler, only a GSS ticket can be validated.
				if (SecurityTokenValue == null)
				{
                    if (logger != null && logger.IsDebugEnabled)
                        logger.Debug("KerberosReceiverTicket: can not create SecurityToken from non-GSS ticket");
				    throw new KerberosException("KerberosReceiverTicket: can not create SecurityToken from non-GSS ticket");
				}

                if (logger != null && logger.IsDebugEnabled)
                    logger.Debug("Internal validation of security token started");
				KerberosSecurityTokenAuthenticator authenticator = new KerberosSecurityTokenAuthenticator(true);
				// This path never sets _authenticateResult, so IsAuthenticated later falls back to
				// the token's Windows identity.
				_policy = authenticator.ValidateToken(SecurityTokenValue);
				if (logger != null && logger.IsDebugEnabled)
				{
					logger.Debug("Policies:");
					foreach (IAuthorizationPolicy policyItem in _policy)
					{
						logger.Debug(policyItem.Issuer);
					}
					logger.Debug("Windows Identity:");
					// These casts hold because, on this branch, the token is the one built from a
					// GSS ticket in this constructor.
					logger.Debug("User name    : " + ((KerberosReceiverSecurityToken)SecurityTokenValue).WindowsIdentity.Name);
					logger.Debug("Authenticated: " + ((KerberosReceiverSecurityToken)SecurityTokenValue).WindowsIdentity.IsAuthenticated);
					logger.Debug("Auth. type   : " + ((KerberosReceiverSecurityToken)SecurityTokenValue).WindowsIdentity.AuthenticationType);
					logger.Debug("Match" + ((KerberosReceiverSecurityToken)SecurityTokenValue)
											   .MatchesKeyIdentifierClause(
												   ((KerberosReceiverSecurityToken)SecurityTokenValue).CreateKeyIdentifierClause
													   <KerberosTicketHashKeyIdentifierClause>()));
				}
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// The property that defines the status of authentication process.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if authenticated; otherwise, <c>false</c>.
		/// </value>
		public bool IsAuthenticated
		{
			get
			{
				lock (_lockObject)
				{
					// An explicit handler verdict wins; any other stored value defers to the
					// token.
					switch (_authenticateResult)
					{
						case KerberosTokenAuthenticateResult.AuthenticationOk:
							return true;
						case KerberosTokenAuthenticateResult.AuthenticationFailed:
							return false;
						default:
							{
								// A missing token, or one of another type supplied by a handler,
								// counts as not authenticated.
								if (SecurityTokenValue == null)
									return false;
								if (!(SecurityTokenValue is KerberosReceiverSecurityToken))
									return false;
								KerberosReceiverSecurityToken token = SecurityTokenValue as KerberosReceiverSecurityToken;
								return token.WindowsIdentity.IsAuthenticated;
							}
					}
				}
			}
		}

		/// <summary>
		/// Gets the identity.
		/// </summary>
		/// <value>The identity.</value>
		public WindowsIdentity Identity
		{
			get
			{
				lock (_lockObject)
				{
					if (SecurityTokenValue == null)
						return null;
					// A handler-supplied token of another type yields no identity, even when the
					// handler accepted the ticket.
					if (!(SecurityTokenValue is KerberosReceiverSecurityToken))
						return null;
					KerberosReceiverSecurityToken token = SecurityTokenValue as KerberosReceiverSecurityToken;
					return token.WindowsIdentity;
				}
			}
		}

		/// <summary>
		/// Gets a security token.
		/// </summary>
		/// <value>Security token.</value>
		public override SecurityToken SecurityToken
		{
			get 
			{ 
				lock(_lockObject)
				{
					return SecurityTokenValue;
				}
			}
		}

		/// <summary>
		/// Gets the policy of authentication process.
		/// </summary>
		/// <value>The policy.</value>
		public ReadOnlyCollection<IAuthorizationPolicy> Policy
		{
			get
			{
				lock (_lockObject)
				{
					return _policy;
				}
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// Stays null when a handler did the validation; it is filled only by the internal
		/// authenticator.
		/// </summary>
		private ReadOnlyCollection<IAuthorizationPolicy> _policy;
		/// <summary>
		/// Set only on the handler path; otherwise it keeps its default value, which sends
		/// IsAuthenticated to its fallback branch.
		/// </summary>
		private KerberosTokenAuthenticateResult _authenticateResult;

		#endregion

	} //KerberosReceiverTicket

} //Torravan.Platform.Commons.Protocols.Auth
