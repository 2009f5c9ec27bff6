using System.Collections.Generic;

namespace Torravan.Platform.ApplicationBlocks.Commons
{
  /// <summary>
  /// A condition on an object: true lets it through.
  /// </summary>
  public interface IPredicate<T>
  {
    bool Invoke(T obj);
  }

  /// <summary>
  /// A predicate made of other predicates, added one by one.
  /// </summary>
  public abstract class CompositePredicateBase<T> : IPredicate<T>
  {
    protected readonly List<IPredicate<T>> Predicates = new List<IPredicate<T>>();

    public void AddPredicate(IPredicate<T> predicate)
    {
      lock (Predicates) Predicates.Add(predicate);
    }

    protected IPredicate<T>[] Snapshot()
    {
      lock (Predicates) return Predicates.ToArray();
    }

    public abstract bool Invoke(T obj);
  }

  /// <summary>
  /// True when every predicate is true (and when there is none).
  /// </summary>
  public class AndPredicate<T> : CompositePredicateBase<T>
  {
    public override bool Invoke(T obj)
    {
      foreach (var p in Snapshot())
        if (p != null && !p.Invoke(obj)) return false;
      return true;
    }
  }

  /// <summary>
  /// True when one predicate is true; with none, lets everything through.
  /// </summary>
  public class OrPredicate<T> : CompositePredicateBase<T>
  {
    public override bool Invoke(T obj)
    {
      var list = Snapshot();
      foreach (var p in list)
        if (p == null || p.Invoke(obj)) return true;
      return list.Length == 0;
    }
  }
}
