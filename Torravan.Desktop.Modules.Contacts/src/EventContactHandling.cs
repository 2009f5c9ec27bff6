/*
 * Abstract holder of eleven string constants, grouped into paging keys, status keys and a
 * total-count flag.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class EventContactHandling
    {
        protected EventContactHandling() { }

        /// <summary>
        /// Most values start with a lowercase letter while the names do not; only ErrorMessage
        /// keeps its capital. Use these constants rather than retyping the names.
        /// </summary>
        public const string PageNumber = "pageNumber";
        public const string PageSize = "pageSize";
        public const string TotalCount = "totalCount";
        public const string HasNext = "hasNext";
        public const string ScrollId = "scrollId";
        public const string ReferenceId = "referenceId";

        public const string IsError = "isError";
        public const string ErrorMessage = "ErrorMessage";
        public const string IsFinished = "isFinished";
        public const string AllowActionToCommand = "allowActionToCommand";

        public const string IsTotalCountAvailable = "isTotalCountAvailable";
    }
}
