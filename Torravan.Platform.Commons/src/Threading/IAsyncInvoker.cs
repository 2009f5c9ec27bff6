using System;
using System.Threading;

namespace Torravan.Platform.Commons.Threading
{
  /// <summary>
  /// Runs delegates, event handlers and callbacks away from the calling thread.
  /// </summary>
  public interface IAsyncInvoker
  {
    void Invoke(Delegate d, params object[] args);

    void Invoke(EventHandler handler, object sender, EventArgs args);

    void Invoke(WaitCallback callback, object state);
  }

  /// <summary>
  /// Element of a GenericLinkedList; the links live in the element.
  /// </summary>
  public interface ILinkedListContainer
  {
    ILinkedListContainer Next { get; set; }

    ILinkedListContainer Previous { get; set; }
  }
}
