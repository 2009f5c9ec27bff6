// Stand-in for the Lucene.Net 3.x QueryParser, handing the parsing on to the served
// Lucene.Net.QueryParser 4.8 classic parser.
extern alias L48;
using Lucene.Net.Analysis;
using Lucene.Net.Search;
using LQ = L48::Lucene.Net.QueryParsers.Classic;
using L48::Lucene.Net.Util;

namespace Lucene.Net.QueryParsers
{
  public class QueryParser
  {
    private readonly LQ.QueryParser served;

    public QueryParser(string field, Analyzer analyzer)
    {
      // As in 3.0, a word the analyzer splits into several terms is searched as a phrase.
      served = new LQ.QueryParser(LuceneVersion.LUCENE_48, field, analyzer.Served) { AutoGeneratePhraseQueries = true };
    }

    public Query Parse(string query) { return new Query(served.Parse(query)); }

    public static string Escape(string s) { return LQ.QueryParserBase.Escape(s); }
  }
}
