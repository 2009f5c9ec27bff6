/*
 * Tracks an indentation level and writes it as tabs, keeping the level in a ThreadLocalInteger so
 * that it is counted per thread.
 */
using System;
using System.Text;

namespace Torravan.Platform.Commons.Collections.Filters
{
  internal class TabIndenter : IKeyValueIndenter, ICloneable
  {

    private ThreadLocalInteger currentIndent = new ThreadLocalInteger();

    public int IncreaseIndent()
    {
      // Returns the new level, because ++ updates the per-thread value before the object is
      // converted to int.
      return currentIndent++;
    }

    public int DecreaseIndent()
    {
      if (currentIndent == 0) throw new Exception("Indent can't be decreased");

      return currentIndent--;
    }

    public void AppendIndent(StringBuilder buf)
    {
      if (buf == null) return;
      buf.Append("\n");
      for (int i = 0; i < currentIndent; i++)
      {
        buf.Append('\t');
      }
    }

    internal void AppendTab(StringBuilder buf)
    {
      if (buf == null) return;
      for (int i = 0; i < currentIndent; i++)
      {
        buf.Append('\t');
      }
    }

    public object Clone()
    {
      return new TabIndenter();
    }
  }
}
