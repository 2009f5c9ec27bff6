/*
 * Keeps disposition code values in an in-memory Lucene index and turns text searches against it
 * into a folder-and-code tree in a WPF ItemCollection. Load must run first, because indexSearcher
 * stays null until then. Each Load rebuilds the whole index and swaps in a new searcher.
 * RebuildDispositionCodes makes every typed word a required prefix match on the display name, then
 * passes the hits to CreateTreeItems. CreateTreeItems places each code under the folder chain that
 * CreateFolders builds from the part of the code's path after "Attribute Values".
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Controls;

using System.IO;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Common;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
  class DispositionCodeLuceneSearch : IDispositionCodeLuceneSearch
  {
    /// <summary>
    /// Documents are tokenized with indexAnalyzer when written, and query text is tokenized with
    /// searchAnalyzer.
    /// </summary>
    Lucene.Net.Analysis.Analyzer indexAnalyzer = null;
    Lucene.Net.Analysis.Analyzer searchAnalyzer = null;
    Lucene.Net.Search.IndexSearcher indexSearcher = null;
    /// <summary>
    /// Created once in the constructor and kept for the object's lifetime; Load also uses it as its
    /// lock object.
    /// </summary>
    Lucene.Net.Store.Directory directory = null;
    Lucene.Net.Index.IndexWriter indexWriter = null;
    private UnityContainer container = null;
    private ILogger log;

    public DispositionCodeLuceneSearch(
      UnityContainer container,
      ILogger log
      )
    {
      indexAnalyzer = new LuceneIndexAnalyzer();
      searchAnalyzer = new LuceneSearchAnalyzer();
      indexSearcher = null;

      this.log = log.CreateChildLogger("[.DC.]Lucene");

      directory = new Lucene.Net.Store.RAMDirectory();
    }

    public void Load(IList<IDispositionCodeValue> list)
    {
      try
      {
        lock (directory)
        {
          if (indexWriter != null)
          {
            indexWriter.Close();
          }
          // The third argument tells Lucene to create a new index, so each Load discards every
          // document from earlier loads.
          indexWriter = new Lucene.Net.Index.IndexWriter(directory, indexAnalyzer, true);
          foreach (IDispositionCodeValue b in list)
          {
            // Values of the IDispositionCodeValueNone kind are never indexed, so they never appear
            // in search results.
            if (!(b is IDispositionCodeValueNone))
            {
              Lucene.Net.Documents.Document document = new Lucene.Net.Documents.Document();
              // Null names and display names get placeholder text so every document has both
              // fields; DCName, DCDName and DCPath are analyzed, and DCDescription is stored for
              // display only and cannot be matched.
              document.Add(new Lucene.Net.Documents.Field("DCName", (b.Name != null ? b.Name : "~NotDefinedName"), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
              document.Add(new Lucene.Net.Documents.Field("DCDName", (b.DisplayName != null ? b.DisplayName : "~NotDefinedDisplayName"), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
              document.Add(new Lucene.Net.Documents.Field("DCDescription", (b.Description != null ? b.Description : ""), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.NO));
              document.Add(new Lucene.Net.Documents.Field("DCPath", (b.Path != null ? b.Path : ""), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
              indexWriter.AddDocument(document);
            }
          }

          // The commit must come before the new IndexSearcher is opened, or the searcher would not
          // see the documents just added.
          indexWriter.Commit();

          log.DebugFormat("Loaded {0} Documents by Lucene", indexWriter.DocCount());
          log.DebugFormat("Loaded {0} Files by Lucene", directory.ListAll().Length);

          // The field is pointed at the new searcher before the old one is closed, so it never
          // references a closed searcher.
          Lucene.Net.Search.IndexSearcher previousSearcher = indexSearcher;
          indexSearcher = new Lucene.Net.Search.IndexSearcher(directory);
          if (previousSearcher != null)
          {
            previousSearcher.Close();
          }
        }
      }
      catch (Exception ex)
      {
        // Load does not throw: failures are only logged, and if the failure comes before the swap,
        // the previous searcher stays in use.
        log.Error("Exception:", ex);
      }
    }

    /// <summary>
    /// Runs the text through searchAnalyzer and adds one required prefix clause per token on
    /// DCDName. For example, if the analyzer yields "bill" and "err", the query becomes
    /// +DCDName:bill* +DCDName:err*, so only display names with words starting with both match.
    /// Empty text gives a BooleanQuery with no clauses.
    /// </summary>
    private Lucene.Net.Search.Query GetParsedQuery(string text)
    {
      Lucene.Net.QueryParsers.QueryParser qpName = new Lucene.Net.QueryParsers.QueryParser("DCDName", searchAnalyzer);
      new Lucene.Net.QueryParsers.QueryParser("DCPath", searchAnalyzer);
      Lucene.Net.Search.BooleanQuery queryParsed = new Lucene.Net.Search.BooleanQuery();
      Lucene.Net.Analysis.TokenStream tokenStreamName = searchAnalyzer.TokenStream("DCDName", new StringReader(text));
      Lucene.Net.Analysis.Token token = null;
      while ((token = tokenStreamName.Next()) != null)
      {
        queryParsed.Add(qpName.Parse(token.TermText() + "*"), Lucene.Net.Search.BooleanClause.Occur.MUST);
      }
      if (log.IsDebugEnabled)
      {
        log.DebugFormat("Query :'{0}'", queryParsed);
      }
      return queryParsed;
    }

    /// <summary>
    /// Exceptions from parsing or searching reach the caller, and the tree is only rebuilt after a
    /// search succeeds.
    /// </summary>
    public void RebuildDispositionCodes(ItemCollection col, string criteria)
    {
      Lucene.Net.Search.Hits hits = null;

      try
      {
        var q = GetParsedQuery(criteria);
        hits = indexSearcher.Search(q);
      }
      catch (Exception ex)
      {
        throw (ex);
      }

      CreateTreeItems(hits, col);
    }

    /// <summary>
    /// Returns where a new folder goes so that folders stay sorted by DisplayName ahead of all
    /// codes. The result is the first code's position, the first folder whose DisplayName is not
    /// smaller, or Count. Example: for [folder A, folder C, code], inserting B returns 1.
    /// </summary>
    private int getFolderTailIndexIndex(ObservableCollection<object> col, DCFolder df)
    {
      int i = 0;
      for (i = 0; i < col.Count; i++)
      {
        if (col[i] is DCCode)
        {
          return i;
        }
        if (col[i] is DCFolder && ((DCFolder)col[i]).DisplayName.CompareTo(df.DisplayName) >= 0)
        {
          return i;
        }
      }
      return i;
    }
    /// <summary>
    /// Same search as the ObservableCollection overload, applied to a root-level ItemCollection.
    /// </summary>
    private int getFolderTailIndexIndex(ItemCollection col, DCFolder df)
    {
      int i = 0;
      for (i = 0; i < col.Count; i++)
      {
        if (col[i] is DCCode)
        {
          return i;
        }
        if (col[i] is DCFolder && ((DCFolder)col[i]).DisplayName.CompareTo(df.DisplayName) >= 0)
        {
          return i;
        }
      }
      return i;
    }

    /// <summary>
    /// Clears the target and adds one DCCode per hit in Lucene's result order. Each code goes into
    /// the deepest folder CreateFolders returns, or at the root when that is null.
    /// </summary>
    private void CreateTreeItems(Lucene.Net.Search.Hits hits, ItemCollection list)
    {
      if (list.Count > 0)
      {
        list.Clear();
      }

      for (int i = 0; i < hits.Length(); i++)
      {
        Lucene.Net.Documents.Document doc = hits.Doc(i) as Lucene.Net.Documents.Document;
        var code = new DCCode
        {
          Name = doc.GetField("DCName") != null ? doc.GetField("DCName").StringValue() : "",
          DisplayName = doc.GetField("DCDName") != null ? doc.GetField("DCDName").StringValue() : "",
          Description = doc.GetField("DCDescription") != null ? doc.GetField("DCDescription").StringValue() : "",
          Path = doc.GetField("DCPath") != null ? doc.GetField("DCPath").StringValue() : ""
        };

        // Load always stores DCPath (empty when the path is null), so this unguarded read works
        // for indexed documents.
        DCFolder lastFolder = CreateFolders(doc.GetField("DCPath").StringValue(), list);
        if (lastFolder != null)
        {
          lastFolder.Members.Add(code);
        }
        else
        {
          list.Add(code);
        }
      }
    }

    /// <summary>
    /// Looks up a child folder by Name, either at the root (folder null) or in folder.Members, and
    /// reuses it if found. Otherwise it creates an expanded folder whose Path is folderId + "." +
    /// FolderName and inserts it at its sorted position. Any exception returns null, which makes
    /// CreateFolders stop and put the code at the root.
    /// </summary>
    private DCFolder GetFolder(DCFolder folder, string FolderName, ItemCollection list, string folderId)
    {
      try
      {
        if (folder == null)
        {
          foreach (var obj in list)
          {
            if (obj is DCFolder && ((DCFolder)obj).Name == FolderName)
            {
              return (DCFolder)obj;
            }
          }
        }
        else
        {
          foreach (var obj in folder.Members)
          {
            if (obj is DCFolder && ((DCFolder)obj).Name == FolderName)
            {
              return (DCFolder)obj;
            }
          }
        }

        var newfolderId = folderId;
        var newFolder = new DCFolder
          {
            Name = FolderName,
            Path = newfolderId
          };

        if (folder == null)
        {
          newFolder.Path = newFolder.Path + "." + FolderName;
          newFolder.IsExpanded = true;
          list.Insert(getFolderTailIndexIndex(list, newFolder), newFolder);
          return newFolder;
        }
        else
        {
          newFolder.Path = newFolder.Path + "." + FolderName;
          newFolder.IsExpanded = true;
          folder.Members.Insert(getFolderTailIndexIndex(folder.Members, newFolder), newFolder);
          return newFolder;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Example: @"\Configuration\Business Attributes\Codes\Attribute Values\Sales\Closed" gives
    /// part1 @"\Sales\Closed" and part2 "BusinessAttribute.Codes". The folder chain is Sales (Path
    /// "BusinessAttribute.Codes.Sales") and then Closed (Path
    /// "BusinessAttribute.Codes.Sales.Closed"), and Closed is returned.
    /// </summary>
    private DCFolder CreateFolders(string Path, ItemCollection list)
    {
      string part1 = "";
      string part2 = "";
      string ValueFolderName = "Attribute Values";

      string strStartPath = @"\Configuration\";
      string strBuisnessAttributes = "Business Attributes";
      string strBusinessAttribute = "BusinessAttribute";

      if (!string.IsNullOrEmpty(Path))
      {
        int index = Path.IndexOf(ValueFolderName);
        if (index >= 0)
        {
          // When "\Configuration\" is missing, IndexOf gives -1 and iStart becomes 14, below the
          // prefix length 15, so the next check resets it to 0.
          int iStart = Path.IndexOf(strStartPath) + strStartPath.Length;
          if (iStart < strStartPath.Length)
          {
            iStart = 0;
          }

          part1 = Path.Substring(index + ValueFolderName.Length);
          // The "- 1" drops the backslash just before "Attribute Values" from the prefix.
          part2 = Path.Substring(iStart, index - iStart - 1);
          part2 = part2.Replace('\\', '.');
          part2 = part2.Replace(strBuisnessAttributes, strBusinessAttribute);
        }
      }

      // A path without "Attribute Values", or with nothing after it, gets no folders, and the code
      // is placed at the root.
      if (string.IsNullOrEmpty(part1))
      {
        return null;
      }

      // RemoveEmptyEntries drops the empty piece made by the leading backslash, and any empty
      // pieces from doubled backslashes.
      string[] parts1 = part1.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

      DCFolder lastfolder = null;
      for (int i = 0; i < parts1.Length; i++)
      {
        lastfolder = GetFolder(lastfolder, parts1[i], list, part2);
        if (lastfolder == null)
        {
          break;
        }
        // part2 grows with each segment, so every deeper folder's Path is its parent's Path plus
        // its own name.
        part2 = part2 + "." + parts1[i];
      }
      return lastfolder;
    }
  }
}
