/*
 * Writes entries as CopyOutputFilter does, except that byte arrays are cut at the context's
 * TruncateThreshold when it is 0 or more. A negative threshold uses the AppendBytesStr overload
 * without a mark.
 */
using System;
using System.Text;

namespace Torravan.Platform.Commons.Collections.Filters
{
    public class TruncateOutputFilter : CopyOutputFilter
    {
 
        public override void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context)
        {
            appendKey(buf, key, context);

            buf.Append("bstr").Append("] = ");
            int mark = context.TruncateThreshold;
            if (mark >= 0)
            {
                AppendBytesStr(buf, value, true, mark);
            }
            else
            {
                AppendBytesStr(buf, value, true);
            }
        }
    }
}
