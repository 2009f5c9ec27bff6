// Stand-in for the Lucene.Net 3.x Index calls (IndexWriter, IndexReader, Term,
// SerialMergeScheduler), handing the work on to the served Lucene.Net 4.8 IndexWriter and readers.
extern alias L48;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Store;
using LI = L48::Lucene.Net.Index;
using L48::Lucene.Net.Util;

namespace Lucene.Net.Index
{
  public class Term
  {
    internal readonly string Field;
    internal readonly string Text;

    public Term(string field, string text)
    {
      Field = field;
      Text = text;
    }
  }

  public class SerialMergeScheduler
  {
  }

  public class IndexWriter
  {
    private readonly LI.IndexWriter served;

    /// <summary>With create true any index already in the directory is replaced.</summary>
    public IndexWriter(Directory directory, Analyzer analyzer, bool create)
    {
      LI.IndexWriterConfig config = new LI.IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer.Served)
      {
        OpenMode = create ? LI.OpenMode.CREATE : LI.OpenMode.CREATE_OR_APPEND,
        MergeScheduler = new LI.SerialMergeScheduler()
      };
      served = new LI.IndexWriter(directory.Served, config);
      // A 3.x writer writes the index as it opens, so a searcher can be opened on it at once.
      served.Commit();
    }

    /// <summary>Every writer here already merges on the calling thread.</summary>
    public void SetMergeScheduler(SerialMergeScheduler scheduler) { }

    public void AddDocument(Document doc) { served.AddDocument(doc.ToServed()); }

    public void DeleteDocuments(Query query) { served.DeleteDocuments(query.Served); }

    public void Commit() { served.Commit(); }

    public void Close() { served.Dispose(); }

    /// <summary>Documents added, counting deleted ones not yet merged away.</summary>
    public int DocCount() { return served.MaxDoc; }

    /// <summary>A reader that sees what the writer holds, committed or not.</summary>
    public IndexReader GetReader() { return new IndexReader(LI.DirectoryReader.Open(served, true)); }
  }

  public class IndexReader
  {
    internal readonly LI.IndexReader Served;

    internal IndexReader(LI.IndexReader served)
    {
      Served = served;
    }

    public int MaxDoc() { return Served.MaxDoc; }

    public bool IsDeleted(int n)
    {
      IBits live = LI.MultiFields.GetLiveDocs(Served);
      return live != null && !live.Get(n);
    }

    public Lucene.Net.Documents.Document Document(int n)
    {
      return Lucene.Net.Documents.Document.FromServed(Served.Document(n));
    }
  }
}
