using System;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  /// <summary>
  /// Writes one key-value pair of a printed collection into buf, one method per value type.
  /// </summary>
  public interface IKeyValueOutputFilter
  {
    void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context);

    void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context);

    void OnBinary(StringBuilder buf, String key, byte[] value, KeyValuePrinterContext context);

    void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context);

    void OnList<T>(StringBuilder buf, String key, KeyValueCollectionBase<T> value, KeyValuePrinterContext context) where T : HashmapBase, new();

    void OnUnknown(StringBuilder buf, String key, KeyValuePrinterContext context);

    void Configure(System.Collections.IDictionary options);
  }

  /// <summary>
  /// Filter that can give the printed form of a string value without a buffer.
  /// </summary>
  public interface IKeyValueOutputProducer
  {
    String OnString(String value, KeyValuePrinterContext context);
  }

  public interface IKeyValueIndenter
  {
    /// <summary>
    /// Returns the level the implementation reports for the step (see each indenter).
    /// </summary>
    int IncreaseIndent();

    int DecreaseIndent();

    void AppendIndent(StringBuilder buf);
  }
}
