/*
 * Lazily resolves and caches a type from a class name and an assembly file name, using
 * double-checked locking so a successful lookup runs only once.
 */
using System;

namespace Torravan.Platform.Commons.Protocols.Custom
{
    public class TypeContainer
    {
        private readonly string _dllName;
        private readonly string _className;
        private volatile Type _type;

        public TypeContainer(string className, string dllName)
        {
            _dllName = dllName;
            _className = className;
        }

        public Type Destination
        {
            get
            {
                Type type = _type;
                if (type != null)
                {
                    return type;
                }

                // The lock is taken on the shared TypeContainer type object, so resolutions in all
                // containers wait on one another; a null result is not cached and is retried on
                // the next access.
                lock (typeof(TypeContainer))
                {
                    if (_type != null)
                    {
                        return _type;
                    }

                    type = PsdkLibraryLoader.GetTypeByName(_className, _dllName);
                    _type = type;
                    return type;
                }
            }
        }
    }
}
