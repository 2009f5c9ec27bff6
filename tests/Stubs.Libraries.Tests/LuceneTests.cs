using System;
using System.Globalization;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Torravan.Desktop.Infrastructure.Common;
using Xunit;

namespace Stubs.Libraries.Tests
{
  public class LuceneTests
  {
    private static IndexSearcher Index(params string[] names)
    {
      Lucene.Net.Store.Directory directory = new RAMDirectory();
      IndexWriter writer = new IndexWriter(directory, new LuceneIndexAnalyzer(), true);
      foreach (string name in names)
      {
        Document doc = new Document();
        doc.Add(new Field("PlaceName", name, Field.Store.YES, Field.Index.ANALYZED));
        doc.Add(new Field("Type", "Place", Field.Store.YES, Field.Index.NOT_ANALYZED));
        writer.AddDocument(doc);
      }
      writer.Close();
      return new IndexSearcher(directory);
    }

    /// <summary>Each typed word becomes a prefix clause, as the place and URL searches build them.</summary>
    private static Query Prefixes(string text, BooleanClause.Occur occur)
    {
      Analyzer searchAnalyzer = new LuceneSearchAnalyzer();
      QueryParser parser = new QueryParser("PlaceName", searchAnalyzer);
      BooleanQuery query = new BooleanQuery();
      TokenStream stream = searchAnalyzer.TokenStream("PlaceName", new StringReader(text));
      for (Token token = stream.Next(); token != null; token = stream.Next())
      {
        query.Add(parser.Parse(token.TermText() + "*"), occur);
      }
      stream.Close();
      return query;
    }

    [Fact]
    public void IndexedDocumentsAreFoundAndRanked()
    {
      IndexSearcher searcher = Index("SouthDesk", "NorthLobby", "NorthDesk_2", "Kitchen");

      Hits hits = searcher.Search(Prefixes("north desk", BooleanClause.Occur.SHOULD));

      Assert.Equal(3, hits.Length());
      Assert.Equal("NorthDesk_2", hits.Doc(0).GetField("PlaceName").StringValue());
      Assert.Equal(1, searcher.Search(Prefixes("north desk", BooleanClause.Occur.MUST)).Length());
      Assert.Equal(0, searcher.Search(Prefixes("lobby north kitchen", BooleanClause.Occur.MUST)).Length());
    }

    [Fact]
    public void SortedSearchOrdersByStoredTextAndRefusesNumbersThatAreNot()
    {
      IndexSearcher searcher = Index("Beta", "alpha", "Gamma");
      Query all = new WildcardQuery(new Term("Type", "*"));

      Assert.ThrowsAny<Exception>(() => searcher.Search(all, new Sort(new SortField("PlaceName", SortField.DOUBLE))));

      Hits hits = searcher.Search(all, new Sort(new SortField("PlaceName", CultureInfo.InvariantCulture)));
      Assert.Equal("alpha", hits.Doc(0).GetField("PlaceName").StringValue());
      Assert.Equal("Gamma", hits.Doc(2).GetField("PlaceName").StringValue());
    }
  }
}
