/*
 * Serves as the common base for key-value output filters. Each value kind has its own abstract
 * callback, which writes into a shared StringBuilder, and Configure takes an options dictionary.
 * The shared appendKey opens each entry, and derived filters finish it.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public abstract class AbstractOutputFilter : IKeyValueOutputFilter
  {
    public abstract void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context);

    public abstract void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context);
    
    public abstract void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context);
    
    public abstract void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context);

    public abstract void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context) where T : HashmapBase, new();

    public abstract void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context);

    public abstract void Configure(System.Collections.IDictionary options);

    /// <summary>
    /// Writes the context indenter's indent, then the quoted key and an open bracket, e.g. 'k' [,
    /// so the caller must append the type name and the closing bracket. Writes nothing when buf or
    /// context is null.
    /// </summary>
    protected void appendKey(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      if (buf == null || context == null) return;
      IKeyValueIndenter indenter = context.Indenter;
      if (indenter != null) indenter.AppendIndent( buf );
      buf.Append("'").Append(key).Append("' [");
    }
  }
}
