/*
 * Writes entries in the copy filter's layout but wraps the key and the value in configurable
 * marker strings. With the defaults, a string entry k = v becomes <#'k' [str] = "v"#>. The class
 * implements the filter interface directly and has its own appendKey, which adds the key markers;
 * each value callback then adds the value markers around its own rendering. Configure may replace
 * any of the four markers by option key, and unconfigured markers keep their defaults.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public class PrefixPostfixFilter : IKeyValueOutputFilter
  {
    #region Additional properties support

    /// <summary>
    /// By default keys are preceded by &lt;# and values followed by #&gt;, and the other two
    /// markers are empty.
    /// </summary>
    private String keyPrefixString = "<#";
    private String keyPostfixString = "";
    private String valuePrefixString = "";
    private String valuePostfixString = "#>";

    public const String KeyPrefixString = "key-prefix-string";
    public const String KeyPostfixString = "key-postfix-string";
    public const String ValuePrefixString = "value-prefix-string";
    public const String ValuePostfixString = "value-postfix-string";

    public void Configure(System.Collections.IDictionary options)
    {
      if (options == null) return;
      // The as cast turns a non-string option value into null. StringBuilder.Append of a null
      // string adds nothing, so such an option leaves that marker empty.
      if (options.Contains(KeyPrefixString)) keyPrefixString = options[KeyPrefixString] as String;
      if (options.Contains(KeyPostfixString)) keyPostfixString = options[KeyPostfixString] as String;

      if (options.Contains(ValuePrefixString)) valuePrefixString = options[ValuePrefixString] as String;
      if (options.Contains(ValuePostfixString)) valuePostfixString = options[ValuePostfixString] as String;
    }
    #endregion
    #region Implementation of IKeyValueOutputFilter

    /// <summary>
    /// Called on string value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">string value</param>
    /// <param name="context"></param>
    public void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("str] = ").Append(valuePrefixString).Append("\"").Append(value).Append("\"").Append(valuePostfixString);
    }

    /// <summary>
    /// Called on utf value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">utf value</param>
    /// <param name="context"></param>
    public void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("unicode] = ").Append(valuePrefixString).Append("\"").Append(value.Value).Append("\"").Append(valuePostfixString);
    }

    /// <summary>
    /// Called on binary value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">binary value</param>
    /// <param name="context"></param>
    public void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("bstr").Append("] = ");
      // The bytes are rendered into a separate builder so the value markers enclose the whole hex
      // dump. This two-argument AppendBytesStr prints every byte without truncation.
      StringBuilder sb = new StringBuilder();
      CopyOutputFilter.AppendBytesStr(sb, value);
      buf.Append(valuePrefixString).Append(sb).Append(valuePostfixString);
    }

    /// <summary>
    /// Called on integer value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">integer value</param>
    /// <param name="context"></param>
    public void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      // PrepareValue wraps the digits in the value markers, e.g. 42 with the defaults gives 42#>.
      buf.Append("int] = ").Append(PrepareValue(value.ToString()));
    }

    /// <summary>
    /// Called on list value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="value">list value</param>
    /// <param name="context"></param>
    public void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context) where T : HashmapBase, new()
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("lst] = ");
      // Without a context the entry ends after the = sign, with no value markers and no nested
      // entries.
      if (context == null) return;
      IKeyValueIndenter indenter = context.Indenter;
      int intent = 1;
      if (indenter != null)
      {
        // The nested entries are written at the raised level returned here, and level 1 is used
        // when there is no indenter.
        intent = indenter.IncreaseIndent();
      }
      KeyValueFilterSet filterSet = context.FilterSet;
      buf.Append( valuePrefixString );
      filterSet.FilterList( buf, value, intent );
      // For a TabIndenter, tabs for the still-raised level go before the closing marker, and the
      // level is lowered only after that marker is written.
      if (indenter is TabIndenter) ((TabIndenter) indenter).AppendTab( buf );
      buf.Append( valuePostfixString );
      if (indenter != null)
      {
        indenter.DecreaseIndent();
      }
    }
    #endregion
    /// <summary>
    /// Called on unknown value
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="key">key name</param>
    /// <param name="context"></param>
    public void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      buf.Append("unknown]");
    }

    protected void appendKey(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      if (buf == null || context == null) return;
      IKeyValueIndenter indenter = context.Indenter;
      if (indenter != null)
      {
        indenter.AppendIndent(buf);
      }
      // With the defaults this produces <#'k' [, and the callers close the bracket after the type
      // name.
      buf.Append(keyPrefixString).Append('\'').Append(key).Append("'").Append(keyPostfixString).Append(" [");
    }

    private String PrepareValue(String value)
    {
      return valuePrefixString + value + valuePostfixString;
    }
  }
}
