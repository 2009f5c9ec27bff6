// Stand-in for the Lucene.Net 3.x Search calls (IndexSearcher, Hits, Query, BooleanQuery,
// WildcardQuery, RangeQuery, Sort, SortField), handing the search on to the served Lucene.Net 4.8.
extern alias L48;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using LI = L48::Lucene.Net.Index;
using LS = L48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
  public class Query
  {
    internal readonly LS.Query Served;

    internal Query(LS.Query served)
    {
      Served = served;
    }

    public override string ToString() { return Served.ToString(); }
  }

  public static class BooleanClause
  {
    /// <summary>
    /// Lucene also has Occur.MUST_NOT, but here a clause can only be MUST or SHOULD.
    /// </summary>
    public enum Occur { MUST, SHOULD }
  }

  public class BooleanQuery : Query
  {
    public BooleanQuery() : base(new LS.BooleanQuery()) { }

    public static void SetMaxClauseCount(int maxClauseCount) { LS.BooleanQuery.MaxClauseCount = maxClauseCount; }

    public void Add(Query query, BooleanClause.Occur occur)
    {
      ((LS.BooleanQuery)Served).Add(query.Served, occur == BooleanClause.Occur.MUST ? LS.Occur.MUST : LS.Occur.SHOULD);
    }
  }

  public class WildcardQuery : Query
  {
    public WildcardQuery(Term term) : base(new LS.WildcardQuery(new LI.Term(term.Field, term.Text))) { }
  }

  public class RangeQuery : Query
  {
    /// <summary>
    /// Lucene's RangeQuery accepts a null bound for an open end and requires both terms to name the
    /// same field. Here both terms are read, and the field comes from the lower term only.
    /// </summary>
    public RangeQuery(Term lower, Term upper, bool inclusive)
      : base(LS.TermRangeQuery.NewStringRange(lower.Field, lower.Text, upper.Text, inclusive, inclusive)) { }
  }

  public class SortField
  {
    public const int STRING = 3;
    public const int DOUBLE = 7;

    private readonly string field;
    private readonly int type;
    private readonly bool reverse;
    private readonly CultureInfo culture;

    public SortField(string field, int type) : this(field, type, false) { }

    public SortField(string field, int type, bool reverse)
    {
      this.field = field;
      this.type = type;
      this.reverse = reverse;
    }

    /// <summary>Sorts the field's text by the rules of the culture.</summary>
    public SortField(string field, CultureInfo culture) : this(field, STRING)
    {
      this.culture = culture;
    }

    /// <summary>Compares the stored values of the field in two documents; a DOUBLE field that
    /// does not hold a number throws.</summary>
    internal int Compare(Document a, Document b)
    {
      string x = a.GetField(field)?.StringValue();
      string y = b.GetField(field)?.StringValue();
      int order;
      if (type == DOUBLE) order = double.Parse(x, CultureInfo.InvariantCulture).CompareTo(double.Parse(y, CultureInfo.InvariantCulture));
      else if (culture != null) order = culture.CompareInfo.Compare(x, y);
      else order = string.CompareOrdinal(x, y);
      return reverse ? -order : order;
    }
  }

  public class Sort
  {
    internal readonly SortField Field;

    public Sort(SortField field)
    {
      Field = field;
    }
  }

  /// <summary>The documents found, best first, or in the order of the Sort given.</summary>
  public class Hits
  {
    private readonly IndexSearcher searcher;
    private readonly int[] ids;

    internal Hits(IndexSearcher searcher, int[] ids)
    {
      this.searcher = searcher;
      this.ids = ids;
    }

    public int Length() { return ids.Length; }

    public int Id(int n) { return ids[n]; }

    public Document Doc(int n) { return searcher.Doc(ids[n]); }
  }

  public class IndexSearcher
  {
    private readonly LS.IndexSearcher served;
    private readonly LI.IndexReader reader;
    private readonly bool ownReader;

    public IndexSearcher(Directory directory) : this(directory, true) { }

    /// <summary>The served readers are all read-only.</summary>
    public IndexSearcher(Directory directory, bool readOnly) : this(LI.DirectoryReader.Open(directory.Served))
    {
      ownReader = true;
    }

    public IndexSearcher(IndexReader reader) : this(reader.Served) { }

    private IndexSearcher(LI.IndexReader reader)
    {
      this.reader = reader;
      served = new LS.IndexSearcher(reader);
    }

    public Hits Search(Query query) { return Search(query, null); }

    public Hits Search(Query query, Sort sort)
    {
      int[] ids = served.Search(query.Served, Math.Max(1, reader.MaxDoc)).ScoreDocs.Select(d => d.Doc).ToArray();
      // Lucene sorts by the field's indexed terms. This stub sorts after the search by comparing
      // stored field values, and equal values fall back to ascending document id.
      if (sort != null)
      {
        Dictionary<int, Document> docs = ids.ToDictionary(id => id, Doc);
        Array.Sort(ids, (a, b) =>
        {
          int order = sort.Field.Compare(docs[a], docs[b]);
          return order != 0 ? order : a.CompareTo(b);
        });
      }
      return new Hits(this, ids);
    }

    public Document Doc(int n) { return Document.FromServed(served.Doc(n)); }

    public IndexReader GetIndexReader() { return new IndexReader(reader); }

    public int MaxDoc() { return reader.MaxDoc; }

    /// <summary>A reader handed in by the caller stays open.</summary>
    public void Close()
    {
      if (ownReader) reader.Dispose();
    }
  }
}
