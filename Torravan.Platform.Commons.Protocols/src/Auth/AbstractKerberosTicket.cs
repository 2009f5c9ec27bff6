// Plain stand-in: Kerberos sign-in is a sign-in service (a domain's key distribution centre and
// directory) that this project cannot have. These types are what the ticket classes here rest
// on: they hold a ticket's bytes and security token and report them; they grant or check nothing
// by themselves. Obtaining and validating tickets is left to the .NET Kerberos classes the ticket
// classes call.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Text;

namespace Torravan.Platform.Commons.Protocols.Auth
{
    /// <summary>
    /// A Kerberos ticket as a channel sends it at sign-in.
    /// </summary>
    public interface IKerberosTicket
    {
        bool UseGSS { get; }
        string TicketHex { get; }
        DateTime ValidTo { get; }
        string ServicePrincipalName { get; }
    }

    /// <summary>
    /// Gets a ticket for a service principal name.
    /// </summary>
    public interface IKerberosTicketAcquirer
    {
        IKerberosTicket AcquireTicket(string spn);
    }

    /// <summary>
    /// An acquirer that can make tickets wrapped for GSS.
    /// </summary>
    public interface IKerberosTicketAcquirerGSSSupport
    {
        bool UseGSS { get; set; }
    }

    /// <summary>
    /// Takes a ticket received from a client.
    /// </summary>
    public interface IKerberosTicketAcceptor
    {
        IKerberosTicket AcceptTicket();
    }

    /// <summary>
    /// The result of checking a received ticket.
    /// </summary>
    public interface IKerberosAuthenticator
    {
        bool IsAuthenticated { get; }
        WindowsIdentity Identity { get; }
    }

    /// <summary>
    /// Outcome of a ticket check; NotChecked until a check ran.
    /// </summary>
    public enum KerberosTokenAuthenticateResult
    {
        NotChecked,
        AuthenticationOk,
        AuthenticationFailed
    }

    /// <summary>
    /// Outcome of looking up a service principal name in the directory.
    /// </summary>
    public enum ServicePrincipalNameSearchResult
    {
        Ok,
        NotFound,
        FoundDuplicate,
        Error
    }

    /// <summary>
    /// Passed to a custom ticket check, which sets AuthenticationResult and may replace the token.
    /// </summary>
    public class KerberosTokenAuthenticateArguments : EventArgs
    {
        public bool AuthenticationResult { get; set; }
        public IKerberosTicket KerberosTicket { get; set; }
        public SecurityToken SecurityToken { get; set; }
        public bool IsGSSTicket { get; set; }
        public byte[] RawTicketData { get; set; }
    }

    /// <summary>
    /// A ticket could not be made or checked.
    /// </summary>
    [Serializable]
    public class KerberosException : ProtocolSecurityException
    {
        public KerberosException(string message) : base(message)
        {
        }

        protected KerberosException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Base of the tickets: the security token (when there is one) and the ticket bytes, which a
    /// subclass makes from the token on first use.
    /// </summary>
    public abstract class AbstractKerberosTicket : IKerberosTicket
    {
        protected readonly object _lockObject = new object();
        protected byte[] _request;

        protected SecurityToken SecurityTokenValue { get; set; }

        public bool IsGSSTicket { get; protected set; }

        public bool UseGSS
        {
            get { return IsGSSTicket; }
        }

        public virtual string ServicePrincipalName
        {
            get { return null; }
        }

        public virtual SecurityToken SecurityToken
        {
            get { return SecurityTokenValue; }
        }

        /// <summary>
        /// End of the token's validity; DateTime.MaxValue for a ticket without a token.
        /// </summary>
        public DateTime ValidTo
        {
            get { return SecurityTokenValue == null ? DateTime.MaxValue : SecurityTokenValue.ValidTo; }
        }

        public byte[] Request
        {
            get
            {
                lock (_lockObject)
                {
                    if (_request == null)
                    {
                        CreateRequestData();
                    }
                    return _request;
                }
            }
        }

        /// <summary>
        /// The ticket bytes as hexadecimal text.
        /// </summary>
        public string TicketHex
        {
            get
            {
                byte[] request = Request;
                if (request == null)
                {
                    return null;
                }
                StringBuilder hex = new StringBuilder(request.Length * 2);
                foreach (byte b in request)
                {
                    hex.Append(b.ToString("X2"));
                }
                return hex.ToString();
            }
        }

        protected virtual void CreateRequestData()
        {
        }
    }

    /// <summary>
    /// A ticket whose bytes were obtained by the application itself.
    /// </summary>
    internal class KerberosUserTicket : AbstractKerberosTicket
    {
        public KerberosUserTicket(byte[] request, bool isGSSTicket)
        {
            _request = (byte[])request.Clone();
            IsGSSTicket = isGSSTicket;
        }
    }

    /// <summary>
    /// One element of an ASN.1 (DER) structure: its tag byte, its whole encoding and, for a
    /// constructed element, the elements inside it.
    /// </summary>
    internal class AsnOneAttribute
    {
        public AsnOneAttribute(byte tag, byte[] rawData, List<AsnOneAttribute> children)
        {
            Tag = tag;
            RawData = rawData;
            Children = children;
        }

        public byte Tag { get; private set; }

        public byte[] RawData { get; private set; }

        public List<AsnOneAttribute> Children { get; private set; }
    }

    /// <summary>
    /// An element of the application class (the top two bits of the tag are 01).
    /// </summary>
    internal class AsnOneApplicationAttribute : AsnOneAttribute
    {
        public AsnOneApplicationAttribute(byte tag, byte[] rawData, List<AsnOneAttribute> children)
            : base(tag, rawData, children)
        {
        }
    }

    /// <summary>
    /// Reads the element at the start of a DER encoding; Root is null when the data is not DER.
    /// </summary>
    internal class AsnOneStructureParser
    {
        public AsnOneStructureParser(byte[] data)
        {
            try
            {
                int pos = 0;
                Root = Parse(data, ref pos, data.Length);
            }
            catch (FormatException)
            {
                Root = null;
            }
        }

        public AsnOneAttribute Root { get; private set; }

        private static AsnOneAttribute Parse(byte[] data, ref int pos, int end)
        {
            int start = pos;
            if (pos + 2 > end)
            {
                throw new FormatException("ASN.1 element is cut short");
            }
            byte tag = data[pos++];
            int length = data[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                if (count == 0 || count > 4 || pos + count > end)
                {
                    throw new FormatException("ASN.1 length is not supported");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[pos++];
                }
            }
            if (length < 0 || pos + length > end)
            {
                throw new FormatException("ASN.1 element is longer than its data");
            }
            List<AsnOneAttribute> children = null;
            if ((tag & 0x20) != 0)
            {
                children = new List<AsnOneAttribute>();
                int inner = pos;
                while (inner < pos + length)
                {
                    children.Add(Parse(data, ref inner, pos + length));
                }
            }
            pos += length;
            byte[] raw = new byte[pos - start];
            Buffer.BlockCopy(data, start, raw, 0, raw.Length);
            if ((tag & 0xC0) == 0x40)
            {
                return new AsnOneApplicationAttribute(tag, raw, children);
            }
            return new AsnOneAttribute(tag, raw, children);
        }
    }
}
