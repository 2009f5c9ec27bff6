// Stand-in for the Lucene.Net 3.x Documents calls (Document, Field, Fieldable); a document is
// turned into a served Lucene.Net 4.8 document when it is indexed, and back when it is read.
extern alias L48;
using System.Collections.Generic;
using System.Linq;
using LD = L48::Lucene.Net.Documents;

namespace Lucene.Net.Documents
{
  public interface Fieldable
  {
    string Name();
    string StringValue();
  }

  public class Field : Fieldable
  {
    public enum Store { YES }

    public enum Index { NO, ANALYZED, NOT_ANALYZED, TOKENIZED = ANALYZED, UN_TOKENIZED = NOT_ANALYZED }

    private readonly string name;
    private readonly string value;
    private readonly Index index;

    public Field(string name, string value, Store store, Index index)
    {
      this.name = name;
      this.value = value;
      this.index = index;
    }

    public string Name() { return name; }

    public string StringValue() { return value; }

    internal LD.Field ToServed()
    {
      LD.FieldType type = new LD.FieldType { IsStored = true, IsIndexed = index != Index.NO, IsTokenized = index == Index.ANALYZED };
      return new LD.Field(name, value, type);
    }
  }

  public class Document
  {
    private readonly List<Fieldable> fields = new List<Fieldable>();

    public void Add(Fieldable field) { fields.Add(field); }

    /// <summary>The first field of that name, or null.</summary>
    public Field GetField(string name)
    {
      return (Field)fields.FirstOrDefault(f => f.Name() == name);
    }

    public IList<Fieldable> GetFields() { return fields; }

    public override string ToString()
    {
      return "Document<" + string.Join(" ", fields.Select(f => f.Name() + ":" + f.StringValue())) + ">";
    }

    internal LD.Document ToServed()
    {
      LD.Document doc = new LD.Document();
      foreach (Field field in fields) doc.Add(field.ToServed());
      return doc;
    }

    /// <summary>Only stored values come back from an index.</summary>
    internal static Document FromServed(LD.Document served)
    {
      Document doc = new Document();
      foreach (var field in served.Fields) doc.Add(new Field(field.Name, field.GetStringValue(), Field.Store.YES, Field.Index.NO));
      return doc;
    }
  }
}
