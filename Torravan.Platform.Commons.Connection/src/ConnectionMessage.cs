using System;
using System.Collections;
using System.Text;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// A message as the connection layer sees it: an id and attribute values keyed by their integer
  /// attribute ids.
  /// </summary>
  [Serializable]
  public class ConnectionMessage
  {
    private readonly int id;
    private readonly Hashtable properties = new Hashtable();

    public ConnectionMessage(int id)
    {
      this.id = id;
    }

    public int Id
    {
      get { return id; }
    }

    public IDictionary Properties
    {
      get { return properties; }
    }

    public object this[int attributeId]
    {
      get { return properties[attributeId]; }
      set { properties[attributeId] = value; }
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("ConnectionMessage #{0}", id);
      foreach (DictionaryEntry entry in properties)
      {
        sb.AppendFormat("\n  {0} = {1}", entry.Key, entry.Value);
      }
      return sb.ToString();
    }
  }
}
