/*
 * Drops entries completely. Every callback and Configure has an empty body, so a value of any kind
 * writes nothing, not even its key or indent, and options are ignored.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public class SkipOutputFilter : IKeyValueOutputFilter
  {
    public void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context)
    {
    }

    public void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context)
    {
    }
    
    public void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context)
    {
    }
    
    public void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context)
    {
    }

    /// <summary>
    /// Nested entries are not visited, so nothing under a skipped list is printed.
    /// </summary>
    public void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context) where T : HashmapBase, new()
    {
    }

    public void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context)
    {
    }
    
    public void Configure(System.Collections.IDictionary options)
    {       
    }
  }
}
