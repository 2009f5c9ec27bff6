/*
 * Keeps an intrusive doubly linked list. The elements carry their own Next and Previous links; the
 * list stores only the head, the tail and a count. Add appends at the tail, and Remove unlinks an
 * element from any position and clears its links. Enumeration walks from the head along Next using
 * one cached enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Platform.Commons.Threading
{
  class GenericLinkedList<T> : IEnumerable<T>, IDisposable
    where T : class, ILinkedListContainer
  {
    private readonly object _syncObject = new object();

    private T _firstTask;
    private T _lastTask;

    private volatile IEnumerator<T> _enumerator;

    public int Count { get; private set; }

    /// <summary>
    /// Expects an element whose links are null, as Remove leaves them; stale links are not cleared
    /// here.
    /// </summary>
    public void Add(T element)
    {
      if (_firstTask == null)
      {
        _lastTask = _firstTask = element;
      }
      else
      {
        _lastTask.Next = element;
        element.Previous = _lastTask;
        _lastTask = element;
      }

      ++Count;
    }

    public void Remove(T element)
    {
      if (element == null)
      {
        return;
      }

      // The element must belong to this list. An element that is neither head nor tail is treated
      // as an inner node, so both of its neighbours must exist.
      if (element == _firstTask)
      {
        _firstTask = (T)_firstTask.Next;
        if (_firstTask == null)
        {
          _lastTask = null;
        }
        else
        {
          _firstTask.Previous = null;
        }
      }
      else if (element == _lastTask)
      {
        _lastTask = (T)_lastTask.Previous;
        if (_lastTask == null)
        {
          _firstTask = null;
        }
        else
        {
          _lastTask.Next = null;
        }
      }
      else
      {
        element.Previous.Next = element.Next;
        element.Next.Previous = element.Previous;
      }

      element.Next = null;
      element.Previous = null;

      --Count;
    }

    /// <summary>
    /// Removes from the head until the list is empty, leaving every element unlinked and Count at
    /// zero.
    /// </summary>
    public void Dispose()
    {
      lock (_syncObject)
      {
        while (_firstTask != null)
        {
          Remove(_firstTask);
        }
      }
    }

    private class Enumerator : IEnumerator<T>
    {
      private readonly GenericLinkedList<T> _list;

      public Enumerator(GenericLinkedList<T> list)
      {
        _list = list;
        Reset();
      }

      public void Dispose()
      {
      }

      public bool MoveNext()
      {
        if (_list._firstTask == null) return false;

        // A null Current means the position before the head. If the current element has been
        // removed, its Next is null and the walk stops there.
        if (Current == null)
        {
          Current = _list._firstTask;
          return true;
        }

        var nextElement = Current.Next;
        if (nextElement == null) return false;

        Current = (T)Current.Next;
        return true;
      }

      public void Reset()
      {
        Current = null;
      }

      public T Current { get; private set; }

      object IEnumerator.Current
      {
        get { return Current; }
      }
    }

    /// <summary>
    /// Every call returns the same cached enumerator reset to the head, so enumerations that
    /// overlap share one position.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
      var result = _enumerator;
      if (result == null)
      {
        lock (_syncObject)
        {
          if (_enumerator == null)
          {
            _enumerator = new Enumerator(this);
          }
          result = _enumerator;
        }
      }

      result.Reset();
      return result;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
