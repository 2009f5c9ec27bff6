using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public class CopyOutputFilter : AbstractOutputFilter
  {
    /// <summary>
    /// Byte count kept when a caller asks AppendBytesStr to truncate without giving its own
    /// threshold.
    /// </summary>
    private const int MaxTruncateLen = 256;

    #region Implementation of IKeyValueOutputFilter

    /// <summary>
    /// Called on string value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">string value</param>
    /// <param name="context"></param>
    public override void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("str] = \"").Append(value).Append("\"");
    }

    /// <summary>
    /// Called on utf value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">utf value</param>
    /// <param name="context"></param>
    public override void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("unicode] = \"").Append(value.Value).Append("\"");
    }

    /// <summary>
    /// Called on binary value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">binary value</param>
    /// <param name="context"></param>
    public override void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("bstr").Append("] = ");
      AppendBytesStr(buf, value);
    }

    /// <summary>
    /// Called on integer value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">integer value</param>
    /// <param name="context"></param>
    public override void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("int] = ").Append(value);
    }

    /// <summary>
    /// Called on list value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">list value</param>
    /// <param name="context"></param>
    public override void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("lst] = ");
      if (context == null) return;
      IKeyValueIndenter indenter = context.Indenter;
      // Level passed on to FilterList when there is no indenter.
      int intent = 1;
      if (indenter != null)
      {
        // Indent is raised for the nested list and lowered afterwards, so its entries print one
        // level deeper.
        intent = indenter.IncreaseIndent();        
      }
      KeyValueFilterSet filterSet = context.FilterSet;
      filterSet.FilterList( buf, value, intent );
      if (indenter != null)
      {
        indenter.DecreaseIndent();
      }
    }

    /// <summary>
    /// Called on unknown value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="context"></param>
    public override void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("unknown]");
    }
    #endregion
    /// <summary>
    /// Called on binary value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">binary value</param>
    /// <param name="context"></param>
    /// <param name="truncate"></param>
    protected void processOnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context,
                                   bool truncate)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("bstr] = ");
      AppendBytesStr(buf, value, truncate);
    }
    internal static void AppendBytesStr(StringBuilder buf, byte[] bytes, bool truncate, int truncateThreshold)
    {
      Int32 op_end = truncate 
        ? Math.Min(bytes.Length, truncateThreshold)
        : bytes.Length;

      for (int i = 0; i < op_end; i++)
      {
        // This dump breaks rows every 20 bytes with a fixed tab, not the indenter's level.
        if (i % 20 == 0) buf.Append("\n\t  ");
        buf.Append(" 0x");
        buf.Append(bytes[i].ToString("X2"));
      }
      if (op_end < bytes.Length)
      {
        // With 300 bytes and the default 256 the note reports 44 bytes left.
        int remLen = bytes.Length - truncateThreshold;
        buf.Append("\n\t   ... [output truncated, total ").Append(remLen).Append(" bytes left]");
      }
    }
    internal static void AppendBytesStr(StringBuilder buf, byte[] bytes, bool truncate)
    {
      AppendBytesStr( buf, bytes, truncate, MaxTruncateLen );
    }
    internal static void AppendBytesStr(StringBuilder buf, byte[] bytes)
    {
      AppendBytesStr(buf, bytes, false);
    }

    public override void Configure(System.Collections.IDictionary options)
    {
    }
  }
}
