/*
 * Maps an encoding name taken from the options to an EncodingType, falling back to GSM7.
 */
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    public static class SmsUtils
    {
        /// <summary>
        /// Returns the message encoding type specified in Interaction Workspace options as string
        ///<param name="encodingTypeStr">encoding type string</param>
        /// </summary>

        public static EncodingType GetEncodingType(string encodingTypeStr)
        {
            EncodingType encodingType = EncodingType.GSM7;
            if (string.IsNullOrEmpty(encodingTypeStr))
            {
                return encodingType;
            }

            // The comparison is exact and case-sensitive: UCS2, UTF8 and UTF7 map to their types,
            // while null, empty, utf8 or any other text returns GSM7.
            if (encodingTypeStr.Equals("UCS2"))
            {
                encodingType = EncodingType.UCS2;
            }
            else if (encodingTypeStr.Equals("UTF8"))
            {
                encodingType = EncodingType.UTF8;
            }
            else if (encodingTypeStr.Equals("UTF7"))
            {
                encodingType = EncodingType.UTF7;
            }

            return encodingType;
        }
    }
}
