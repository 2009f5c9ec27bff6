/*
 * Generic event argument classes that carry one or two typed values; the two-value form derives
 * from the one-value form, so it also exposes Value.
 */
using System;

namespace Torravan.Desktop.Infrastructure
{
  public class EventArgs<PROPERTY1> : EventArgs
  {
    PROPERTY1 m_value;
    public EventArgs( PROPERTY1 value ) { m_value = value;  }
    public PROPERTY1 Value { get { return m_value; }  }
  }

  public class EventArgs<PROPERTY1, PROPERTY2> : EventArgs<PROPERTY1>
  {
    PROPERTY2 m_value2;
    public EventArgs( PROPERTY1 value, PROPERTY2 value2 ) : base(value) { m_value2 = value2; }
    public PROPERTY2 Value2 { get { return m_value2; } }
  }

}
