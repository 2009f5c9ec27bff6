/*
 * Replaces every value, whatever its kind, with a suppression marker. Each callback writes the key
 * through appendKey and closes the bracket with the marker text, so an entry prints as 'key'
 * [output suppressed] and the value is never read.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public class HideOutputFilter : AbstractOutputFilter, IKeyValueOutputProducer
  {
    public override void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }

    public override void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }

    public override void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }

    public override void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }

    /// <summary>
    /// The nested entries of a list are not visited, so nothing beneath it is printed.
    /// </summary>
    public override void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }

    public override void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      appendSuppresed(buf, key, context);
    }
    
    private void appendSuppresed(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
      appendKey(buf, key, context);
      buf.Append("output suppressed]");
    }

    /// <summary>
    /// Returns the marker in full brackets without touching any buffer, whatever the input.
    /// </summary>
    public virtual String OnString(String value, KeyValuePrinterContext context)
    {
      return "[output suppressed]";
    }

    public override void Configure(System.Collections.IDictionary options)
    {       
    }
  }
}
