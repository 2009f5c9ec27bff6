namespace Torravan.Platform.Commons.Protocols.Auth
{
    /// <summary>
    /// Process-wide default for the GSS ticket format, read by argument objects when they are
    /// constructed.
    /// </summary>
    internal static class GSSKerberosConfiguration
    {
        /// <summary>
        /// Option name of the GSS Kerberos configuration
        /// </summary>
        public const string GSSOptionEnabledKey = "GSSOptionEnabled";

        /// <summary>
        /// Gets or sets the gss enabled flag.
        /// </summary>
        /// <value>The gss enabled flag.</value>
        public static bool GSSEnabled
        {
            get { return _gssEnabled; }
            set { _gssEnabled = value; }
        }

        /// <summary>
        /// GSS format is the default.
        /// </summary>
        private static bool _gssEnabled = true;
    } //GSSKerberosConfiguration
}
