using System;

namespace Torravan.Desktop.Modules.Core.Utils.Context
{
    /// <summary>
    /// Key/value bags kept per context id (see ContextManager).
    /// </summary>
    public interface IContextManager
    {
        string AddContext(string contextId, string key, Object context);

        void RemoveContext(string contextId, string key);

        Object GetContext(string contextId, string key);
    }
}
