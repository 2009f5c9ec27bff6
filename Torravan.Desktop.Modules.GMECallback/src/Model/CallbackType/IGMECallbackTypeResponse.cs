/*
 * Carries one callback-type lookup result: an error code, the list of types and an integer
 * DefaultIndex.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.GMECallback.Model.CallbackType
{
    public interface IGMECallbackTypeResponse
    {
        IGMECallbackTypeResponseError ErrorCode { get; set; }
        IList<IGMECallbackType> GMECallbackTypes { get; set; }
        int DefaultIndex { get; set; }
        string ToString();
    }
}
