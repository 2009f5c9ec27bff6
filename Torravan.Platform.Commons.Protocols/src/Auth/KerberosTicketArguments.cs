using System;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Principal;
using System.Text;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// Arguments for kerberos ticket creating.
	/// </summary>
	internal abstract class KerberosTicketCreatorArguments
	{
	} //KerberosTicketCreatorArguments

	/// <summary>
	/// Arguments for KerberosRequestorTicket creator.
	/// </summary>
	internal class KerberosRequestorTicketByTokenArguments : KerberosTicketCreatorArguments
	{
		#region Properties

		/// <summary>
		/// The %Kerberos token.
		/// </summary>
		/// <value>Kerberos token.</value>
		public KerberosRequestorSecurityToken Token { get; set; }
		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		public ILogger Logger { get; set; }

		/// <summary>
		/// Gets or sets the GSS format flag
		/// </summary>
		/// <value>The GSS flag</value>
        [Obsolete("This flag has been used only in compatible mode with older internal versions of Configuration Server. "+
                  "Please use default value and do not change it.")]
		internal bool UseGSS { get; set; }

        /// <summary>
		/// Gets or sets the cache enabled flag
		/// </summary>
		/// <value>The cache enable flag</value>
        [Obsolete("This flag may be used in future. Supporting of this feature by servers is not declared yet. "+
                  "Please use default value and do not change it.")]
        protected internal bool CacheEnabled { get; set; }

		#endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosRequestorTicketByTokenArguments"/> class.
        /// </summary>
		public KerberosRequestorTicketByTokenArguments()
		{
			Token = null;
			Logger = null;
		    // UseGSS takes the process-wide GSS setting at construction time, so later changes to
		    // that setting do not affect existing argument objects.
		    UseGSS = GSSKerberosConfiguration.GSSEnabled;
		    CacheEnabled = false;
		}

	    /// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
	    public override string ToString()
	    {
	        StringBuilder builder = new StringBuilder();
	        builder.AppendLine("KerberosRequestorTicketByTokenArguments parameters:");
	        builder.AppendLine(this.Token == null ? "Token = null" : "Token (SPN) : " + this.Token.ServicePrincipalName);
            builder.AppendLine(this.Logger == null ? "Logger = null" : "Logger   : " + this.Logger);
            // The label says IsGSSTicket but the value printed is UseGSS.
            builder.AppendLine("IsGSSTicket = " + this.UseGSS);
	        return builder.ToString();
	    }
	} //KerberosRequestorTicketByTokenArguments

	/// <summary>
	/// Arguments for KerberosRequestorTicket creator.
	/// </summary>
	internal class KerberosRequestorTicketBySPNArguments : KerberosTicketCreatorArguments
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name of the service principal.
		/// </summary>
		/// <value>The name of the service principal.</value>
		public string ServicePrincipalName { get; set; }
		/// <summary>
		/// Gets or sets the time out.
		/// </summary>
		/// <value>The time out.</value>
		public TimeSpan TimeOut { get; set; }
		/// <summary>
		/// Gets or sets the credentials.
		/// </summary>
		/// <value>The credentials.</value>
		public NetworkCredential Credentials { get; set; }
		/// <summary>
		/// Gets or sets the level of the impersonation.
		/// </summary>
		/// <value>The level of the impersonation.</value>
		public TokenImpersonationLevel ImpersonationLevel { get; set; }
		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		public ILogger Logger { get; set; }

		/// <summary>
		/// Gets or sets the GSS format flag
		/// </summary>
		/// <value>The GSS flag</value>
        [Obsolete("This flag has been used only in compatible mode with older internal versions of Configuration Server. " +
                  "Please use default value and do not change it.")]
	    internal bool UseGSS { get; set; }

        /// <summary>
        /// Gets or sets the cache enabled flag
		/// </summary>
		/// <value>The cache enable flag</value>
        [Obsolete("This flag may be used in future. Supporting of this feature by servers is not declared yet. " +
                  "Please use default value and do not change it.")]
        protected internal bool CacheEnabled { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosRequestorTicketBySPNArguments"/> class.
        /// </summary>
        public KerberosRequestorTicketBySPNArguments()
		{
			ServicePrincipalName = null;
			// The default wait for a token is 30 seconds, and impersonation is the default level.
			TimeOut = TimeSpan.FromSeconds(30);
			Credentials = null;
			ImpersonationLevel = TokenImpersonationLevel.Impersonation;
			Logger = null;
            // UseGSS takes the process-wide GSS setting at construction time.
            UseGSS = GSSKerberosConfiguration.GSSEnabled;
            CacheEnabled = false;
		}

	    /// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
	    public override string ToString()
	    {
	        StringBuilder builder = new StringBuilder();
	        builder.Append("KerberosRequestorTicketBySPNArguments:{");
	        builder.Append(string.IsNullOrEmpty(this.ServicePrincipalName)
	                       	? "ServicePrincipalName = null"
	                       	: "ServicePrincipalName : " + this.ServicePrincipalName).Append(";");
	        builder.Append("Timeout = " + this.TimeOut.ToString()).Append(";");
	        // The password is never written, only the user name and domain.
	        builder.Append(this.Credentials == null
	                       	? "NetworkCredential = null"
	                       	: string.Format("NetworkCredential: User name='{0}', Domain : '{1}'", this.Credentials.UserName,
	                       	                this.Credentials.Domain)).Append(";");
	        builder.Append("TokenImpersonationLevel : " + this.ImpersonationLevel.ToString()).Append(";");
            builder.Append(this.Logger == null ? "Logger = null" : "Logger   : " + this.Logger).Append(";");
            builder.Append("IsGSSTicket = " + this.UseGSS).Append(";");
	        return builder.ToString();
	    }
	} //KerberosRequestorTicketBySPNArguments

	/// <summary>
	/// Arguments for KerberosUserTicket creator.
	/// </summary>
	internal class KerberosUserTicketArguments : KerberosTicketCreatorArguments
	{
		#region Properties

		/// <summary>
		/// The Kerberos ticket raw data.
		/// </summary>
		/// <value>Request.</value>
		public byte[] TicketBytes { get; set; }
		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		public ILogger Logger { get; set; }

	    /// <summary>
	    /// Defaults to true, so raw bytes are treated as a GSS ticket unless the caller says
	    /// otherwise.
	    /// </summary>
	    internal bool IsGSSTicket { get; set; }

	    #endregion
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosUserTicketArguments"/> class.
        /// </summary>
        public KerberosUserTicketArguments()
		{
			TicketBytes = null;
			Logger = null;
		    IsGSSTicket = true;
		}
		#endregion
		#region Methods

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			return string.Format("KerberosUserTicketArguments: TicketBytes: {0}", 
						TicketBytes == null ? "null" : TicketBytes.Length + " bytes");
		}
		#endregion

	} //KerberosUserTicketArguments

	/// <summary>
	/// Arguments for KerberosReceiverTicket creator.
	/// </summary>
	internal class KerberosReceiverTicketArguments : KerberosTicketCreatorArguments
	{
		#region Properties

		/// <summary>
		/// The Kerberos ticket raw data.
		/// </summary>
		/// <value>Request.</value>
		public byte[] TicketBytes { get; set; }
		/// <summary>
		/// Gets or sets the validator.
		/// </summary>
		/// <value>The validator.</value>
		public EventHandler Validator { get; set; }
		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		public ILogger Logger { get; set; }

        /// <summary>
        /// Defaults to true. With no validator, only GSS tickets can be validated.
        /// </summary>
        internal bool IsGSSTicket { get; set; }

		#endregion
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KerberosReceiverTicketArguments"/> class.
        /// </summary>
        public KerberosReceiverTicketArguments()
		{
			TicketBytes = null;
			Validator = null;
			Logger = null;
            IsGSSTicket = true;
		}
		#endregion
		#region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("KerberosReceiverTicketArguments:{");
            builder.Append(string.Format("KerberosUserTicketArguments:\n TicketBytes: {0}",
                           TicketBytes == null ? "null" : TicketBytes.Length + " bytes")).Append(";");
            builder.Append(Logger == null ? "Logger = null" : "Logger   : " + Logger).Append(";");
            // Each handler in the multicast list is printed as target and method name.
            if (Validator != null)
            {
                Delegate[] validators = Validator.GetInvocationList();
                builder.Append("Validator= ");
                foreach (Delegate item in validators)
                {
                    builder.Append("\n" + item.Target + "." + item.Method.Name);
                }
            }
            builder.Append("}");
            return builder.ToString();
		}
		#endregion
	} //KerberosReceiverTicketArguments
}

//Torravan.Platform.Commons.Protocols.Auth
