/*
 * Untyped publish and subscribe hub; Unsubscribe takes the same Action delegate that was
 * registered.
 */
using System;
namespace Torravan.Desktop.Modules.Windows.Event
{
    public interface IViewEventManager
    {
        void Publish(object payload);

        void Subscribe(Action<object> action);

        void SubscribeUIThread(Action<object> action);
        void Unsubscribe(Action<object> subscriber);
    }
}
