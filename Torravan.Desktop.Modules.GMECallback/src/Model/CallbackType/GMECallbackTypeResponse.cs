/*
 * Result of one callback-type lookup: a status code, the sorted types and the position of the
 * default among them. ToString renders these for logging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    internal class GMECallbackTypeResponse : IGMECallbackTypeResponse
    {
        public IGMECallbackTypeResponseError  ErrorCode { get; set; }
        public IList<IGMECallbackType> GMECallbackTypes { get; set; }
        public int DefaultIndex { get; set; }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat("ErrorCode:'{0}'", ErrorCode.ToString());
            // The list is only printed when it is set. Each entry ends with a line break, but the
            // first entry starts on the same line as the error code.
            if (GMECallbackTypes != null)
            {
                result.Append(" GMECallbackTypes:");
                foreach (IGMECallbackType item in GMECallbackTypes)
                {
                    result.AppendLine(string.Format("\t[CallbackType:'{0}',DisplayName:'{1}',IsDefault:{2}]", item.CallbackType, item.DisplayName, item.IsDefault));
                }
            }
            return result.ToString();
        }
    }
}
