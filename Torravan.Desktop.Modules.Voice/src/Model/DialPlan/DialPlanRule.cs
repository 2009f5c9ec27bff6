/*
 * Parses one dial-plan rule of the form "pattern => digits ; ... # comment" and scores how well a
 * number matches its pattern. Setting Value splits the text, turns each pattern position into a
 * ParsedChar and keeps the digits template for DialNumber. GetWeight then walks the number against
 * those positions and sums their weights. Rules with more specific positions therefore score
 * higher, and DialPlanManager picks the highest.
 */
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Torravan.Desktop.Modules.Voice.Model.DialPlan
{
    using System;

    /// <summary>
    /// Matches one pattern position, either a single literal character or a set of digits. Weight
    /// starts at 12 and drops by one per distinct digit added, so a literal scores 10, [5] scores
    /// 11, N (2-9) 4, Z (1-9) 3 and X 2.
    /// </summary>
    internal class ParsedChar
    {
        private const int MAX_RANGE = 10;
        private bool[] m_range;
        private int m_weight;
        private char m_char;

        public ParsedChar()
        {
            m_range = new bool[MAX_RANGE];
            m_weight = MAX_RANGE + 2;
            for (int i = 0; i < MAX_RANGE; ++i)
            {
                m_range[i] = false;
            }
            m_char = '\0';
        }

        private bool IsDigit(char c)
        {
            return (c >= '0') && (c <= '9');
        }

        private int GetDigit(char c)
        {
            return c - '0';
        }

        public void AddRange(char c)
        {
            AddRange(c, c);
        }

        public void AddChar(char c)
        {
            m_char = c;
            m_weight = MAX_RANGE;
        }

        public bool IsMatch(char c)
        {
            // '\0' marks digit-set mode, where a non-digit never matches.
            if (m_char == '\0')
            {
                if (!IsDigit(c))
                {
                    return false;
                }
                return m_range[GetDigit(c)];
            }
            return c == m_char;
        }

        public int GetWeight()
        {
            return m_weight;
        }

        public bool AddRange(char r1, char r2)
        {

            // Bounds may come in either order; a non-digit bound adds nothing and returns false.
            if (IsDigit(r1) && IsDigit(r2))
            {
                char fi = (r1 > r2) ? r2 : r1;
                char se = (r1 > r2) ? r1 : r2;
                for (int i = GetDigit(fi); i <= GetDigit(se); ++i)
                {
                    if (!m_range[i])
                    {
                        m_range[i] = true;
                        --m_weight;
                    }
                }

            }
            else
            {
                return false;
            }
            return true;
        }
    }

    internal class DialPlanRule : IDialPlanRule
  {
    private IList<ParsedChar> m_parsedPattern;
    private bool m_bangwildcard;
    private bool m_periodwildcard;
    private string m_digits;
    private readonly ILogger log;
    private string m_value;

    public DialPlanRule(ILogger log)
    {
      this.log = log.CreateChildLogger("DialPlanRule");
      m_parsedPattern = new List<ParsedChar>();
      IsValided = true;
    }

    public string Name { get; set; }

    public bool IsValided { get; private set; }

    public string Rule { get; private set; }
    public string Digits { get { return m_digits; } }

    public string Value
    {
      get
      {
        return m_value;
      }
      set
      {
        m_value = value;
        try
        {
          Rule = value;

          // "9XXX => ${DIGITS:1} # note" keeps "9XXX " as Pattern and "${DIGITS:1}" as Digits, and
          // any text after a ";" on the right is dropped. Without "=>" the rule is marked invalid;
          // an exception is only logged, leaving IsValided unchanged.
          int x = Rule.IndexOf(" #");
          if (x >= 0)
          {
            Rule = Rule.Substring(0, x);
          }

          x = Rule.IndexOf("=>");
          if (x < 0)
          {
            IsValided = false;
            return;
          }

          Pattern = Rule.Substring(0, x);
          ParsePattern(Pattern);

          string sDigits = Rule.Substring(x+2);
          DetermineDigits(sDigits);

        }
        catch (Exception x3)
        {
          log.Error("Exception ", x3);
        }
      }
    }

    public string Pattern { get; private set; }

    public override string ToString()
    {
      return string.Format("Rule Name:'{0}', Rule:'{1}', Pattern:'{2}', Digits:'{3}'",
          Name,
          Rule,
          Pattern,
          Digits
          );
    }

    /// <summary>
    /// Get weight of the DN which matches pattern
    /// </summary>
    public int GetWeight(string number)
    {
        var t = number.ToCharArray();
        if (m_parsedPattern == null)
        {
            return 0;
        }
        int count = m_parsedPattern.Count;

        var re = 0;
        var d = 0;

        // Compares position by position until the pattern or the number runs out; any mismatch
        // scores 0. Pattern "9XXX" on "9123" scores 10+2+2+2 = 16.
        for (; re < count && re != t.Length; re++)
        {
            ParsedChar p = m_parsedPattern.ElementAt(re);

            if (p.IsMatch(t[re]))
            {
                d += p.GetWeight();

            }
            else
            {
                return 0;
            }
        }

        //Rule is matched
        if (re == t.Length)
        {
            // When the number is used up, a number shorter than the pattern scores 0, as does any
            // number under a "." pattern; with "!", an exact-length match loses one point.
            if (m_periodwildcard == true || re < count)
            {
                return 0;
            }
            //Match pattern depending on bangwildcard
            if (m_bangwildcard == true && d > 0)
            {
                d--;
            }
        }
        else
        {
            // A longer number matches only with a wildcard and gains one point: "9XX!" scores 13
            // on "912" but 15 on "9123".
            if (m_bangwildcard == true || m_periodwildcard == true)
            {
                return d + 1;
            }
            return 0;
        }

        return d;
    }

    private void DetermineDigits(string data)
    {
      int i = data.IndexOf(';');
      if (i <= 0)
      {
        m_digits = data;
      }
      else
      {
        m_digits = data.Substring(0, i);
      }
      m_digits = m_digits.Trim();
    }

    private void ParsePattern(string spattern)
    {
      int i = 0;
      bool rangeOpeded = false;
      ParsedChar p = null;

      spattern = spattern.Trim();
      var pattern = spattern.ToCharArray();

      while (i < spattern.Length && pattern[i] != '\0')
      {
        // A new position starts for each character outside brackets, including "[" itself; inside
        // the brackets every character adds to that same position until "]".
        if (rangeOpeded == false)
        {
          p = new ParsedChar();
          m_parsedPattern.Add(p);
        }

        switch (pattern[i])
        {
          case 'X' :
            p.AddRange('0', '9');
            break;
          case 'Z' :
            p.AddRange('1', '9');
            break;
          case 'N' :
            p.AddRange('2', '9');
            break;
          case '[' :
            rangeOpeded = true;
            break;
          case ']' :
            rangeOpeded = false;
            break;
          case '-' :
            if (rangeOpeded)
            {
              // "[2-5]" adds the range between the characters around the dash; the bounds are also
              // added on their own, which changes nothing.
              p.AddRange(pattern[i - 1], pattern[i + 1]);
            }
            break;
          case '.' :
            // "." or "!" ends parsing: the position just opened for it is removed, the wildcard is
            // recorded, and any later pattern text is ignored.
            p = null;
            m_parsedPattern.RemoveAt(m_parsedPattern.Count - 1);
            m_periodwildcard = true;
            return;
          case '!' :
            p = null;
            m_parsedPattern.RemoveAt(m_parsedPattern.Count - 1);
            m_bangwildcard = true;
            return;
          default :
            {
              if (rangeOpeded)
                p.AddRange(pattern[i]);
              else
                p.AddChar(pattern[i]);
            }
            break;

        }
        i++;
      }
    }
  }
}
