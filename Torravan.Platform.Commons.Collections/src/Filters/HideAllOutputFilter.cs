/*
 * Masks the leading or trailing characters of string, unicode and integer values with asterisks,
 * and prints other kinds as the copy filter does. The three text-like kinds all pass through
 * OnString(value, context), which asks GetCharCount for a count and hands it to the subclass's
 * HideValue. The count comes from the constructor or Configure, and the value -1 makes both
 * subclasses read it from the printer context instead.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
  public abstract class HideCharsFilter : CopyOutputFilter, IKeyValueOutputProducer
  {
    protected abstract string HideValue(string input, int nchr);

    /// <summary>
    /// -1 means no count was given, which both subclasses treat as "use the context's count".
    /// </summary>
    private int charCount = -1;

    public HideCharsFilter(int nCharCount)
    {
      charCount = nCharCount;
    }

    protected virtual int GetCharCount(KeyValuePrinterContext context)
    {
      return charCount;
    }

    public override void OnString(StringBuilder buf, String key, String value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      String resValue = OnString(value, context);
      buf.Append("str] = \"").Append(resValue).Append("\"");
    }
    public virtual string OnString(String value, KeyValuePrinterContext context)
    {
      return HideValue(value, GetCharCount(context));
    }

    public override void OnUtfString(StringBuilder buf, String key, UtfValue value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      String resValue = OnString(value.Value, context);
      buf.Append("unicode] = \"").Append(resValue).Append("\"");
    }
    public override void OnInteger(StringBuilder buf, String key, int value, KeyValuePrinterContext context)
    {
      if (buf == null) return;
      appendKey(buf, key, context);
      string strValue = value.ToString(CultureInfo.InvariantCulture);
      String resValue = OnString(strValue, context);
      // The masked integer is written in quotes, e.g. 12345 under HideFirstOutputFilter with a
      // count of 2 prints as "**345".
      buf.Append("int] = \"").Append(resValue).Append("\"");
    }

    public override void Configure(IDictionary options)
    {
      base.Configure(options);
      if (options==null) return;
      // Only the first of the four keys found, in the order checked, sets the count, and all of
      // them write the same field. The value is unboxed as int, so a boxed value of another type
      // throws InvalidCastException.
      if (options.Contains("hide-first-count"))
      {
        charCount = (int)options["hide-first-count"];
        return;
      }

      if (options.Contains("hide-last-count"))
      {
        charCount = (int)options["hide-last-count"];
        return;
      }

      if (options.Contains("unhide-first-count"))
      {
        charCount = (int)options["unhide-first-count"];
        return;
      }

      if (options.Contains("unhide-last-count"))
      {
        charCount = (int)options["unhide-last-count"];
        return;
      }
    }
  }

  public class HideFirstOutputFilter : HideCharsFilter
  {
    #region Overriden methods

    public HideFirstOutputFilter(int nCharCount) : base(nCharCount) { }

    /// <summary>
    /// Hides number of first symbols 
    /// </summary>
    /// <param name="input"></param>
    /// <param name="nChars"></param>
    /// <returns></returns>
    protected override string HideValue(string input, int nChars)
    {
      // "abcdef" with 2 gives "**cdef"; a count longer than the input masks all of it, so "abc"
      // with 5 gives "***".
      if (nChars <= input.Length)
      {
        return new string('*', nChars) + input.Substring(nChars);
      }
      return new string('*', input.Length);
    }

    protected override int GetCharCount(KeyValuePrinterContext context)
    {
      int charCount = base.GetCharCount(context);
      // The context's count is used only when neither the constructor nor Configure left a count
      // other than -1.
      if (charCount == -1)
      {
        charCount = context.HideFirstCharactersCount;
      }
      return charCount;
    }
    #endregion
  }

  public class HideLastOutputFilter : HideCharsFilter
  {
    #region Overriden methods

    public HideLastOutputFilter(int nCharCount) : base(nCharCount) { }

    /// <summary>
    /// Hides number of last symbols 
    /// </summary>
    /// <param name="input"></param>
    /// <param name="nChars"></param>
    /// <returns></returns>
    protected override string HideValue(string input, int nChars)
    {
      // "abcdef" with 2 gives "abcd**"; a count longer than the input masks every character.
      if (nChars <= input.Length)
      {
        return input.Substring(0, input.Length - nChars) + new string('*', nChars);
      }
      return new string('*', input.Length);
    }
    protected override int GetCharCount(KeyValuePrinterContext context)
    {
      int charCount = base.GetCharCount(context);
      if (charCount ==-1)
      {
        charCount = context.HideLastCharactersCount;
      }
      return charCount;
    }
    #endregion

  }
}
