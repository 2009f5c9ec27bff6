/*
 * Rewrites a dialled number by expanding ${DIGITS...} placeholders in a translation template with
 * slices of the number. TranslateDialNumber stores the number and template in the Source and
 * Translation properties, copies literal text, and passes each placeholder to TranslateDial, which
 * reads Source to cut the slice. Those properties are instance state, so concurrent calls on one
 * instance would overwrite each other; DialPlanManager makes its calls under a lock.
 */
using System.Text;
using Torravan.Platform.Commons.Logging;
using System.Linq;

namespace Torravan.Desktop.Modules.Voice.Model.DialPlan
{
  using System;

  internal class DialNumber : IDialNumber
  {
    private const string Start = "${";
    private const char End = '}';
    private static readonly string EndStr = End.ToString();
    private static readonly string SimplePattern = Start + "DIGITS" + EndStr;
    private const char Colon = ':';
    private const string DIGITS = "DIGITS";
    /// <summary>
    /// Returned for every failed placeholder; TranslateDialNumber treats it, like any empty
    /// expansion, as failure.
    /// </summary>
    private static readonly string Error = "";

    private readonly ILogger log;

    public DialNumber(ILogger log)
    {
      this.log = log.CreateChildLogger("DialNumber");
    }

    private string Source  { get; set; }
    private string Translation { get; set; }

    private string TranslateDial(string pattern)
    {
      if (pattern.Contains(DIGITS))
      {
        if (pattern == SimplePattern)
        {
          return Source;
        }

        // Strips the prefix and the closing brace, then splits on colons: "${DIGITS:-4}" gives
        // ["-4"] and "${DIGITS:1:3}" gives ["1","3"].
        string args = pattern.Replace("${DIGITS", "");
        args = args.Replace(EndStr, "");
        string[] pArgs = args.Split(new[] {Colon}, StringSplitOptions.RemoveEmptyEntries);
        if (pArgs != null && pArgs.Count() > 0)
        {
          string sStartIndex = pArgs[0].Trim();
          int startIndex = 0;
          if (int.TryParse(sStartIndex, out startIndex) == true)
          {
            //Determine length or return OtherNumber[startIndex - indx] 
            if (pArgs.Count() == 1)
            {
              // One argument is a start index. With Source "5551234", 3 yields "1234" and -4
              // yields Source.Substring(3), also "1234"; a start past either end logs and fails.
              if (startIndex >= 0)
              {
                if (startIndex > Source.Length)
                {
                  log.ErrorFormat("Start Index > Source.Length, Pattern:'{0}', {1}", pattern, this);
                  return Error;
                }
                return Source.Substring(startIndex);
              }
              if (Source.Length + startIndex < 0)
              {
                log.ErrorFormat("Start Index < 0 , Pattern:'{0}', {1}", pattern, this);
                return Error;
              }
              return Source.Substring(Source.Length + startIndex);
            }

            //Read length
            if (pArgs.Count() == 2)
            {
              string sLength = pArgs[1].Trim();
              int length = 0;
              if (int.TryParse(sLength, out length) == true)
              {
                var builder = new StringBuilder();
                char[] csource = Source.ToCharArray();

                int start = 0;
                int countLength = 0;
                int countSymbols = 0;
                if (startIndex >= 0)
                {
                  start = startIndex;
                  if (startIndex > Source.Length)
                  {
                    log.ErrorFormat("Start Index > Source.Length, Pattern:'{0}', {1}", pattern, this);
                    return Error;
                  }
                }
                else
                {
                  start = Source.Length + startIndex;
                  if (start < 0)
                  {
                    log.ErrorFormat("Start Index < 0 , Pattern:'{0}', {1}", pattern, this);
                    return Error;
                  }
                }

                // With a length, the slice is capped at the remaining characters: Source "5551234"
                // and "${DIGITS:5:9}" give start 5 with two symbols left, so the result is "34".
                countSymbols = Source.Length - start;
                countLength = length;
                if (length > countSymbols)
                {
                  countLength = countSymbols;
                }

                for (int j = 0; j < countLength; j++)
                {
                  builder.Append(csource[j + start]);
                }

                return builder.ToString();
              }
              log.ErrorFormat("Length isn't integer, Pattern:'{0}', {1}", pattern, this);
            }
          }
          // Reached when the start index is not an integer, when there are more than two
          // arguments, or after a non-integer length has been logged above.
          log.ErrorFormat("Start Index isn't integer, Pattern:'{0}', {1}", pattern, this);
        }
        return Error;
      }
      log.ErrorFormat("Bad Translation, {0}", this);
      return Error;
    }

    public string TranslateDialNumber(string source, string translation)
    {
      Source = source;
      Translation = translation;
      var builder = new StringBuilder();
      // An empty number gives an empty result, and an empty template leaves the number unchanged.
      if (string.IsNullOrEmpty(Source))
      {
        return "";
      }

      if (string.IsNullOrEmpty(Translation))
      {
        return Source;
      }

      string tr = Translation;
      tr.ToCharArray();

      int i = Translation.IndexOf(Start);
      while (i != -1)
      {
        // Literal text before the placeholder is copied and trimmed off, so tr always starts at
        // "${" when the closing brace is searched.
        if (i > 0)
        {
          for (int j = 0; j < i; j++)
          {
            builder.Append(tr[j]);
          }
          tr = tr.Substring(i);
        }

        int z = tr.IndexOf(End);
        if (z != -1)
        {
          string tranlsateDial = TranslateDial(tr.Substring(0, z + 1));
          // Any empty expansion, including a start index equal to the number's length, abandons
          // the template and returns the untranslated number; an unclosed "${" does the same.
          if (!string.IsNullOrEmpty(tranlsateDial))
          {
            builder.Append(tranlsateDial);
            if (z < tr.Length - 1)
            {
              tr = tr.Substring(z + 1);
              tr.ToCharArray();
              i = tr.IndexOf(Start);
            } else
            {
              i = -1;
              tr = "";
            }
          } else
          {
            log.ErrorFormat("Bad Translation, {0}", this);
            return Source;
          }
        } else
        {
          log.ErrorFormat("Bad Translation, {0}", this);
          return Source;
        }
      }
      // Appends any literal text after the last placeholder, e.g. "9${DIGITS}#" on "123" gives
      // "9123#".
      builder.Append(tr);

      return builder.ToString();
    }

    public override string ToString()
    {
      return string.Format("Source:'{0}', Translation:'{1}'",
        Source,
        Translation
        );
    }
  }
}
