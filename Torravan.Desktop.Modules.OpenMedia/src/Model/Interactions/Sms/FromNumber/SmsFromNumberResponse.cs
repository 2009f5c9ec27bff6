#region + Using Directives +

using System.Collections.Generic;
using System.Text;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber
{
    #region Class SmsFromNumberResponse

    /// <summary>
    /// Represents a class of finder result.
    /// </summary>
    internal class SmsFromNumberResponse
        : ISmsFromNumberResponse
    {
        #region ISmsFromNumberResponse Members

        /// <summary>
        /// Gets or sets the error code
        /// </summary>
        /// <value>The error code.</value>
        public ISmsFromNumberResponseError ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the SmsFromNumber list
        /// </summary>
        /// <value>The sms from number list.</value>
        public IList<ISmsFromNumber> SmsFromNumbers { get; set; }

        /// <summary>
        /// Gets or sets the index of the default.
        /// </summary>
        /// <value>The index of the default.</value>
        public int DefaultIndex { get; set; }

        #endregion

        /// <summary>
        /// Returns a <see>
        ///               <cref>T:System.String</cref>
        ///             </see> that represents the current <see>
        ///                                                   <cref>T:System.Object</cref>
        ///                                                 </see>.
        /// </summary>
        /// <returns>
        /// A <see>
        ///     <cref>T:System.String</cref>
        ///   </see> that represents the current <see>
        ///                                         <cref>T:System.Object</cref>
        ///                                       </see>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Error code first; the numbers follow only when a list was assigned, which the
            // manager does only after finding values.
            sb.AppendFormat( "ErrorCode:'{0}'", ErrorCode.ToString() );
            if ( SmsFromNumbers != null )
            {
                sb.Append( " FromNumbers:" );
                foreach ( ISmsFromNumber smsFromNumber in SmsFromNumbers )
                {
                    // AppendLine puts a line break after each entry, so the output ends with a
                    // trailing newline.
                    sb.AppendLine( string.Format( "\t[PhoneNumber:'{0}',DisplayName:'{1}',IsDefault:{2}]", smsFromNumber.PhoneNumber, smsFromNumber.DisplayName, smsFromNumber.IsDefault ) );
                }
            }
            return sb.ToString();
        }
    }

    #endregion
}
