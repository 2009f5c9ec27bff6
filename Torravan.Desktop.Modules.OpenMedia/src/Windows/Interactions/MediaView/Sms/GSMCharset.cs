using System.Linq;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms
{
    /// <summary>
    /// Counts how many SMS a text needs. A text made only of GSM 03.38 characters is sent in the
    /// 7-bit alphabet (160 per message, 153 per part of a longer one; the extension characters
    /// take two); any other character makes it 16-bit (70, or 67 per part).
    /// </summary>
    public static class GSMCharset
    {
        public enum EncodingType { SEVEN_BIT, EIGHT_BIT, SIXTEEN_BIT }

        public const int SMS_MAX_LENGTH_7_BITS_ENCODING = 160;
        public const int SMS_MAX_LENGTH_16_BITS_ENCODING = 70;
        private const int SMS_PART_LENGTH_7_BITS_ENCODING = 153;
        private const int SMS_PART_LENGTH_16_BITS_ENCODING = 67;

        private const string Basic = "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?"
            + "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
        private const string Extension = "\f^{}\\[~]|€";

        public static SmsTextStatistics GetFormattedStringCounter(string text)
        {
            text = text ?? string.Empty;
            bool sevenBit = text.All(c => Basic.IndexOf(c) >= 0 || Extension.IndexOf(c) >= 0);
            int length = sevenBit ? text.Length + text.Count(c => Extension.IndexOf(c) >= 0) : text.Length;
            int single = sevenBit ? SMS_MAX_LENGTH_7_BITS_ENCODING : SMS_MAX_LENGTH_16_BITS_ENCODING;
            var encoding = sevenBit ? EncodingType.SEVEN_BIT : EncodingType.SIXTEEN_BIT;
            if (length <= single)
                return new SmsTextStatistics(length == 0 ? 0 : 1, single - length, single, encoding);
            int part = sevenBit ? SMS_PART_LENGTH_7_BITS_ENCODING : SMS_PART_LENGTH_16_BITS_ENCODING;
            int count = (length + part - 1) / part;
            return new SmsTextStatistics(count, count * part - length, part, encoding);
        }
    }
}
