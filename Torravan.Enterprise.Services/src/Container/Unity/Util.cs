/*
 * Extension reporting whether an object's runtime type implements an interface with the given
 * type's simple name, case-sensitive; a null object or type gives false.
 */
using System;
using Microsoft.Practices.Unity;

namespace Torravan.Enterprise.Services.Container.Unity
{
    static class Util
    {
        public static bool hasInterface(this object o, Type t)
        {
            return (   (null!=o)
                    && (null!=t)
                    && (null!=o.GetType().GetInterface(t.Name, false)));
        }
    }
}
