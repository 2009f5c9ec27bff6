using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Principal;
using System.Text;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// Defines the entity for Kerberos ticket creation and searching.
	/// </summary>
	public class KerberosTicket
	{
		#region Static internal ticket creators

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>Instance of IKerberosTicket</returns>
		internal static IKerberosTicket Create(KerberosTicketCreatorArguments arguments)
		{
			// By default creation failures are logged and null is returned instead of an
			// exception.
			return Create(arguments, true);
		}

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <param name="supressExceptions">Supress exception while creating ticket</param>
		/// <returns>Instance of IKerberosTicket</returns>
		internal static IKerberosTicket Create(KerberosTicketCreatorArguments arguments, bool supressExceptions)
		{
			if (arguments == null)
				return null;

			// The argument type picks the overload. An unrecognised argument type, or null, yields
			// null.
			KerberosRequestorTicketByTokenArguments byTokenArguments = arguments as KerberosRequestorTicketByTokenArguments;
			if (byTokenArguments != null)
			{
                return Create(byTokenArguments.Token, byTokenArguments.Logger, byTokenArguments.UseGSS, supressExceptions);
			}
			KerberosRequestorTicketBySPNArguments bySpnArguments = arguments as KerberosRequestorTicketBySPNArguments;
			if (bySpnArguments != null)
			{
                return Create(bySpnArguments.ServicePrincipalName, bySpnArguments.TimeOut, bySpnArguments.Credentials, bySpnArguments.ImpersonationLevel,
						bySpnArguments.Logger, bySpnArguments.UseGSS, supressExceptions);
			}
			KerberosUserTicketArguments userTicketArguments = arguments as KerberosUserTicketArguments;
			if (userTicketArguments != null)
			{
				return Create(userTicketArguments.TicketBytes, userTicketArguments.Logger, supressExceptions, userTicketArguments.IsGSSTicket);
			}
			KerberosReceiverTicketArguments receiverArguments = arguments as KerberosReceiverTicketArguments;
			if (receiverArguments != null)
			{
				return Create(receiverArguments.TicketBytes, receiverArguments.Validator, receiverArguments.Logger, supressExceptions, receiverArguments.IsGSSTicket);
			}

			return null;
		}

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="logger">The <code>ILogger</code> instance.</param>
		/// <param name="supressExceptions">Supress exception while creating ticket</param>
        /// <param name="useGSS">Use GSS ticket flag</param>
        /// <returns>Instance of IKerberosTicket</returns>
        private static IKerberosTicket Create(KerberosRequestorSecurityToken token, ILogger logger, bool useGSS, bool supressExceptions)
		{
			try
			{
				if (token == null)
				{
					if (logger != null && logger.IsDebugEnabled)
						logger.Debug("Cannot create ticket for token: " + "<null>");
					return null;
				}
                return new KerberosRequestorTicket(token, useGSS);
			}
			catch (Exception e)
			{
				if (logger != null && logger.IsErrorEnabled)
					logger.Error("Can't create Kerberos ticket", e);
				if (!supressExceptions)
					throw;
				return null;
			}
		}

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="servicePrincipalName">Name of the service principal.</param>
		/// <param name="timeOut">The time out.</param>
		/// <param name="networkCredential">The network credential.</param>
		/// <param name="impersonationLevel">The impersonation level.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="supressExceptions">The supress exceptions.</param>
        /// <param name="useGSS">Use GSS ticket flag</param>
		/// <returns>Instance of IKerberosTicket</returns>
        private static IKerberosTicket Create(string servicePrincipalName, TimeSpan timeOut, NetworkCredential networkCredential,
            TokenImpersonationLevel impersonationLevel, ILogger logger, bool useGSS, bool supressExceptions)
		{
			// An empty or null SPN is logged and returns null without throwing, even when
			// exceptions are not suppressed.
			if (string.IsNullOrEmpty(servicePrincipalName))
			{
				if (logger != null && logger.IsDebugEnabled)
					logger.Debug("Cannot acquire ticket for SPN: " + (servicePrincipalName == null ? "<null>" : "<empty>"));
				return null;
			}
			try
			{
                return new KerberosRequestorTicket(servicePrincipalName, timeOut, networkCredential, impersonationLevel, useGSS);
			}
			catch (Exception e)
			{
				if (logger != null && logger.IsErrorEnabled)
					logger.Error("Can't create Kerberos ticket", e);
				if (!supressExceptions)
					throw;
				return null;
			}
		}

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="supressExceptions">The supress exceptions.</param>
        /// <param name="useGss">Use GSS ticket flag</param>
		/// <returns>Instance of IKerberosTicket</returns>
        private static IKerberosTicket Create(byte[] request, ILogger logger, bool supressExceptions, bool useGss)
		{
			try
			{
				if (request == null)
				{
					if (logger != null && logger.IsDebugEnabled)
						logger.Debug("Cannot create ticket for <null> request");
					return null;
				}
                return new KerberosUserTicket(request, useGss);
			}
			catch (Exception e)
			{
				if (logger != null && logger.IsErrorEnabled)
					logger.Error("Can't create Kerberos ticket", e);
				if (!supressExceptions)
					throw;
				return null;
			}
		}

		/// <summary>
		/// Creates the ticket.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="validator">The validator.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="supressExceptions">The supress exceptions.</param>
        /// <param name="isGSSTicket">GSS format ticket flag</param>
		/// <returns>Instance of IKerberosTicket</returns>
		private static IKerberosTicket Create(byte[] request, EventHandler validator, ILogger logger, 
            bool supressExceptions, bool isGSSTicket)
		{
			try
			{
				if (request == null)
				{
					if (logger != null && logger.IsDebugEnabled)
						logger.Debug("Cannot create ticket for <null> request");
					return null;
				}
				// The receiver ticket validates the ticket in its constructor, so a validation
				// failure surfaces here.
				return new KerberosReceiverTicket(request, validator, logger, isGSSTicket);
			}
			catch (Exception e)
			{
				if (logger != null && logger.IsErrorEnabled)
					logger.Error("Can't create Kerberos token", e);
				if (!supressExceptions)
					throw;
				return null;
			}
		}

		#endregion

		#region Service Principal Name

		/// <summary>
		/// Searches the name of the service principal.
		/// </summary>
		/// <param name="servicePrincipalName">Name of the service principal.</param>
		/// <param name="networkCredential">The network credential.</param>
		/// <returns>Search result</returns>
		public static ServicePrincipalNameSearchResult SearchServicePrincipalName(string servicePrincipalName, NetworkCredential networkCredential)
		{
			if (string.IsNullOrEmpty(servicePrincipalName))
			{
				return ServicePrincipalNameSearchResult.Error;
			}
			try
			{
				Domain domain = null;
				// A credential with a domain is used to bind to that domain. Otherwise the current
				// domain of the machine is used.
				if (networkCredential != null && !string.IsNullOrEmpty(networkCredential.Domain))
				{
					domain = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, networkCredential.Domain,
						networkCredential.UserName, networkCredential.Password));
				}
				else
				{
					domain = Domain.GetCurrentDomain();
				}
				using (domain)
				{
					using (DirectorySearcher searcher = new DirectorySearcher(domain.GetDirectoryEntry()))
					{
						// The SPN is escaped so that characters such as '*' or parentheses match
						// literally instead of acting as filter syntax.
						searcher.Filter = String.Format("(ServicePrincipalName={0})", EscapeLdapFilterValue(servicePrincipalName));
						searcher.SearchScope = SearchScope.Subtree;
						using (SearchResultCollection results = searcher.FindAll())
						{
							// More than one entry holding the same SPN is reported as a duplicate
							// rather than Ok.
							if (results.Count > 1)
							{
								return ServicePrincipalNameSearchResult.FoundDuplicate;
							}
							if (results.Count == 0)
							{
								return ServicePrincipalNameSearchResult.NotFound;
							}
							return ServicePrincipalNameSearchResult.Ok;
						}
					}
				}
			}
			catch (Exception)
			{
				return ServicePrincipalNameSearchResult.Error;
			}
		}

		/// <summary>
		/// Escapes the special characters of a value used in an LDAP search filter.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>Escaped value</returns>
		private static string EscapeLdapFilterValue(string value)
		{
			// Backslash, asterisk, parentheses and NUL become \XX hex escapes, for example "a*b"
			// becomes "a\2ab".
			StringBuilder builder = new StringBuilder(value.Length);
			foreach (char ch in value)
			{
				switch (ch)
				{
					case '\\': builder.Append("\\5c"); break;
					case '*': builder.Append("\\2a"); break;
					case '(': builder.Append("\\28"); break;
					case ')': builder.Append("\\29"); break;
					case '\0': builder.Append("\\00"); break;
					default: builder.Append(ch); break;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Formats host name.
		/// </summary>
		/// <param name="host">The host.</param>
		/// <returns>Correct host string or NULL if failed</returns>
		private static string CheckHostName(string host)
		{
			string hostStr = host;
			// A null or empty host means the local machine.
			if (string.IsNullOrEmpty(hostStr))
			{
				hostStr = "localhost";
			}
			IPAddress ipAddress;
			// An IP address is replaced by its DNS host name. A failed reverse lookup returns
			// null.
			if (IPAddress.TryParse(hostStr, out ipAddress))
			{
				IPHostEntry hostEntry = null;
				try
				{
					hostEntry = Dns.GetHostEntry(ipAddress);
				}
				catch (Exception)
				{
					return null;
				}
				hostStr = hostEntry.HostName;
			}
			// "localhost" in any letter case is replaced by this machine's host name.
			if (hostStr.ToLower().Equals("localhost"))
			{
				hostStr = Dns.GetHostName();
			}
			return hostStr;
		}

		/// <summary>
		/// Gets the name of the available Kerberos SPN.
		/// </summary>
		/// <param name="host">The host.</param>
		/// <param name="networkCredential">The network credential.</param>
		/// <returns>List of available SPN as strings.</returns>
		public static List<string> GetAvailableKerberosSPN(string host, NetworkCredential networkCredential)
		{
			List<string> list = new List<string>();

			string hostStr = CheckHostName(host);
			if (string.IsNullOrEmpty(hostStr))
			{
				return list;
			}
			// Unlike the search above, failures here are not caught and reach the caller.
			Domain domain = null;
			if (networkCredential != null && !string.IsNullOrEmpty(networkCredential.Domain))
			{
				domain = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, networkCredential.Domain,
														networkCredential.UserName, networkCredential.Password));
			}
			else
			{
				domain = Domain.GetCurrentDomain();
			}
			using (domain)
			{
				using (DirectorySearcher searcher = new DirectorySearcher(domain.GetDirectoryEntry()))
				{
					searcher.Filter = "(ServicePrincipalName=*/" + EscapeLdapFilterValue(hostStr) + "*)";
					using (SearchResultCollection results = searcher.FindAll())
					{
						foreach (SearchResult searchResult in results)
						{
							ResultPropertyValueCollection spnCollection = searchResult.Properties["serviceprincipalname"];
							if (null != spnCollection)
							{
								foreach (object obj in spnCollection)
								{
									string spn = obj as string;
									if (null != spn)
									{
										// Each SPN is added once, even when it appears on several
										// entries.
										if (!list.Contains(spn))
										{
											list.Add(spn);
										}
									}
								}
							}
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Creates the name of the service principal.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <param name="host">The host.</param>
		/// <param name="port">The port.</param>
		/// <returns>Correct SPN or NULL if failed</returns>
		public static string CreateServicePrincipalName(string service, string host, int port)
		{
			if (string.IsNullOrEmpty(service))
			{
				return null;
			}
			string hostStr = CheckHostName(host);
			if (string.IsNullOrEmpty(hostStr))
			{
				return null;
			}
			StringBuilder spn = new StringBuilder(service);
			spn.Append("/").Append(hostStr);
			// A bare host name gets the current domain appended. For example, service "svc", host
			// "srv" and port 2020 give "svc/srv.dom.local:2020".
			if (!hostStr.Contains("."))
				spn.Append(".").Append(Domain.GetCurrentDomain().Name);
			// A port of zero or below is left out of the SPN.
			if (port > 0)
				spn.Append(":").Append(port);
			return spn.ToString();
		}

		#endregion

	} //KerberosTicket

} //Torravan.Platform.Commons.Protocols.Auth
