// Stand-in for the Lucene.Net 3.x analysis calls (Token, TokenStream, Tokenizer, CharTokenizer,
// Analyzer) that the project's own tokenizers and analyzers are written against. Indexing and
// query parsing reach the served Lucene.Net 4.8 through ServedAnalyzer below.
extern alias L48;
using System.IO;
using System.Text;
using LA = L48::Lucene.Net.Analysis;
using L48::Lucene.Net.Analysis.TokenAttributes;

namespace Lucene.Net.Analysis
{
  public class Token
  {
    private readonly string text;
    private readonly int start;

    public Token(string text, int start, int end)
    {
      this.text = text;
      this.start = start;
    }

    public string TermText() { return text; }

    public int StartOffset() { return start; }
  }

  /// <summary>Gives one token per Next call, and null when there are no more.</summary>
  public abstract class TokenStream
  {
    public abstract Token Next();

    public virtual void Close() { }
  }

  public abstract class Tokenizer : TokenStream
  {
  }

  /// <summary>Each run of characters for which IsTokenChar holds is one token.</summary>
  public abstract class CharTokenizer : Tokenizer
  {
    private readonly TextReader input;
    private int offset;

    protected CharTokenizer(TextReader input)
    {
      this.input = input;
    }

    protected abstract bool IsTokenChar(char c);

    public override Token Next()
    {
      StringBuilder text = new StringBuilder();
      int start = offset;
      int c;
      while ((c = input.Read()) != -1)
      {
        offset++;
        if (IsTokenChar((char)c))
        {
          if (text.Length == 0) start = offset - 1;
          text.Append((char)c);
        }
        else if (text.Length > 0)
        {
          break;
        }
      }
      return text.Length == 0 ? null : new Token(text.ToString(), start, start + text.Length);
    }

    public override void Close()
    {
      input.Close();
    }
  }

  public abstract class Analyzer
  {
    private LA.Analyzer served;

    public abstract TokenStream TokenStream(string fieldName, TextReader reader);

    internal LA.Analyzer Served
    {
      get { return served ?? (served = new ServedAnalyzer(this)); }
    }
  }

  /// <summary>The served analyzer that reads its terms from a 3.x analyzer's token stream.</summary>
  internal sealed class ServedAnalyzer : LA.Analyzer
  {
    private readonly Analyzer analyzer;

    public ServedAnalyzer(Analyzer analyzer) : base(PER_FIELD_REUSE_STRATEGY)
    {
      this.analyzer = analyzer;
    }

    protected override LA.TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
    {
      return new LA.TokenStreamComponents(new ServedTokenizer(analyzer, fieldName, reader));
    }
  }

  internal sealed class ServedTokenizer : LA.Tokenizer
  {
    private readonly Analyzer analyzer;
    private readonly string fieldName;
    private readonly ICharTermAttribute term;
    private TokenStream stream;

    public ServedTokenizer(Analyzer analyzer, string fieldName, TextReader reader) : base(reader)
    {
      this.analyzer = analyzer;
      this.fieldName = fieldName;
      term = AddAttribute<ICharTermAttribute>();
    }

    public override void Reset()
    {
      base.Reset();
      stream = analyzer.TokenStream(fieldName, m_input);
    }

    public override bool IncrementToken()
    {
      ClearAttributes();
      Token token = stream.Next();
      if (token == null) return false;
      term.SetEmpty().Append(token.TermText());
      return true;
    }
  }
}
