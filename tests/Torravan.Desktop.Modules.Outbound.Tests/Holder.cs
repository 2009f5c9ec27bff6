using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>A desktop-side object reduced to the properties a test gives it and those set on it (others return their default), and the calls a test follows; equal only to itself.</summary>
  class Holder : RealProxy
  {
    public readonly IDictionary<string, object> Values;

    Holder(Type type, IDictionary<string, object> values) : base(type) { Values = values; }

    public static T Of<T>(IDictionary<string, object> values) { return (T)new Holder(typeof(T), values).GetTransparentProxy(); }

    public override IMessage Invoke(IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      var method = (MethodInfo)m.MethodBase;
      object result = null;
      // A method given as "Name()" hands the arguments of each call to the action given for it.
      if (Values.TryGetValue(m.MethodName + "()", out result)) ((Action<object[]>)result)(m.Args);
      result = null;
      if (m.MethodName == "Equals" && m.ArgCount == 1) result = m.Args[0] == GetTransparentProxy();
      else if (m.MethodName.StartsWith("set_")) Values[m.MethodName.Substring(4)] = m.Args[0];
      else if (!Values.TryGetValue(m.MethodName.StartsWith("get_") ? m.MethodName.Substring(4) : m.MethodName, out result)
               && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
        result = Activator.CreateInstance(method.ReturnType);
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }
}
