using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Torravan.Desktop.Modules.Callback.Tests
{
  /// <summary>A desktop-side object reduced to the properties a test gives it (others return their default).</summary>
  class Holder : RealProxy
  {
    readonly IDictionary<string, object> values;

    Holder(Type type, IDictionary<string, object> values) : base(type) { this.values = values; }

    public static T Of<T>(IDictionary<string, object> values) { return (T)new Holder(typeof(T), values).GetTransparentProxy(); }

    public override IMessage Invoke(IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      var method = (System.Reflection.MethodInfo)m.MethodBase;
      object result;
      if (!values.TryGetValue(m.MethodName.StartsWith("get_") ? m.MethodName.Substring(4) : m.MethodName, out result)
          && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
        result = Activator.CreateInstance(method.ReturnType);
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }
}
