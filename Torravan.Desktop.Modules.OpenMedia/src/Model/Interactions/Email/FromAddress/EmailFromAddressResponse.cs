using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    /// <summary>
    /// Data of the response of EmailFromAddressReponse.
    /// </summary>
    class EmailFromAddressResponse : IEmailFromAddressResponse
    {
        /// <summary>
        /// Code of the result.
        /// No, OptionEmpty, BusinessAttributeNotFound, BusinessAttributeIsEmpty, ConfigServerError, BusinessAttributeValuesAreDisables
        /// </summary>
        public EmailFromAddressResponseError ErrorCode { get; set; }

        /// <summary>
        /// List of email addresses found.
        /// </summary>
        public IList<IEmailFromAddress> EmailAddresses { get; set; }

        /// <summary>
        /// Serialize the IMailAddressResponse info.
        /// </summary>
        /// <returns>The IMailAddressResponse description.</returns>
        public override string ToString()
        {
            // Produces a log-friendly dump: error code, then one tab-indented line per address.
            StringBuilder bf = new StringBuilder();
            bf.AppendFormat("ErrorCode:'{0}'", ErrorCode.ToString());
            // A null address list prints only the error code.
            if (EmailAddresses != null)
            {
                bf.Append(" EmailAddresses:");
                foreach (IEmailFromAddress emailFromAddress in EmailAddresses)
                {
                    // AppendLine puts a line break after each entry.
                    bf.AppendLine(String.Format("\t[EmailAddress:'{0}',DisplayName:'{1}' IsDefault:{2}]",
                    emailFromAddress.EmailAddress, emailFromAddress.DisplayName, emailFromAddress.IsDefault));
                }
            }
            return bf.ToString();
        }
        /// <summary>
        /// Index of the Default Email for the list.
        /// </summary>
        public int DefaultIndex { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EmailFromAddressResponse()
        {
        }

    }
}
