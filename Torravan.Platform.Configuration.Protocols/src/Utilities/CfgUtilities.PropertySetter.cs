/*
 * Sets a named property on an object through reflection, finding it with CfgMetadata.BindingFlags
 * and calling its setter even when that setter is not public.
 */
using System;
using System.Reflection;
using Torravan.Platform.Configuration.Protocols.Metadata;

namespace Torravan.Platform.Configuration.Protocols.Utilities
{
    partial class CfgUtilities
    {
        internal static void InvokePropertySetter(Object enumObject, String propertyName, Object argument)
        {
            Type type = enumObject.GetType();
            PropertyInfo prop = type.GetProperty(propertyName, CfgMetadata.BindingFlags);
            MethodInfo met = prop.GetSetMethod(true);
            met.Invoke(enumObject, new Object[] { argument });
        }
    }
}
