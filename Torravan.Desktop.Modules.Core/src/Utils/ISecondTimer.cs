using System;

namespace Torravan.Desktop.Modules.Core.Utils
{
    /// <summary>
    /// Calls its subscribers once a second (see SecondTimer).
    /// </summary>
    public interface ISecondTimer
    {
        void Register(Action<object> handler);

        void Unregister(Action<object> handler);
    }
}
