using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    /// <summary>
    /// Sender addresses together with an error code. Check ErrorCode before using EmailAddresses.
    /// </summary>
    public interface IEmailFromAddressResponse
    {

        /// <summary>
        /// ErrorCode
        /// </summary>
        EmailFromAddressResponseError ErrorCode { get; set; }

        /// <summary>
        /// email from addresses
        /// </summary>
        IList<IEmailFromAddress> EmailAddresses { get; set; }

        /// <summary>
        /// Re-declared here so implementations supply their own text form.
        /// </summary>
        string ToString();

        /// <summary>
        /// Index of the default email Address in IEmailFromAddress
        /// </summary>
        int DefaultIndex { get; set; }
    }
}
