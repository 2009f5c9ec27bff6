
/*
 * Holds .NET date format strings for index search requests and responses, each with a default form
 * and an older dotted form.
 */
namespace Torravan.Desktop.Modules.Contacts.Search
{
    /// <summary>
    /// Date format
    /// *  DEFAULT_FORMAT = 8.0.3.x 
    /// *  LESS_8_0_2_FORMAT = 8.0.1.x.y with y&lt;3
    /// </summary>
    internal static class DateFormatIndexLuceneRequest
    {
        /// <summary>
        /// Quoted parts are literal, so each colon is written after two backslashes and the
        /// milliseconds are fixed at .000Z.
        /// </summary>
        public const string DEFAULT_FORMAT = "yyyy-MM-dd'T'HH'\\\\:'mm'\\\\:'ss'.000Z'";
        public const string LESS_8_0_2_FORMAT = "yyyy.MM.dd.HH.mm.ss";

        public const string DEFAULT_SHORT_DATE_FORMAT = "yyyy-MM-dd";
        public const string LESS_8_0_2_SHORT_DATE_FORMAT = "yyyy.MM.dd";
    }

    internal static class DateFormatIndexLuceneResponse
    {
        public const string DEFAULT_FORMAT = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        public const string LESS_8_0_2_FORMAT = "yyyy.MM.dd.HH.mm.ss";
    }

}
