using System;
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  /// <summary>
  /// Configuration objects over a configuration server protocol: reads them by query (from the
  /// cache when the policy allows), subscribes to their change notices and hands each notice to
  /// the registered handlers whose filter lets it through.
  /// </summary>
  public interface IConfService
  {
    IProtocol Protocol { get; }

    void EnableLogging(ILogger logger);

    T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject;

    ICfgObject RetrieveObject(ICfgQuery query);

    ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject;

    void Register(Action<ConfEvent> handler);

    void Register(Action<ConfEvent> handler, IPredicate<ConfEvent> filter);

    void Unregister(Action<ConfEvent> handler);

    Subscription Subscribe(ICfgObject cfgObject);

    Subscription Subscribe(NotificationQuery query);

    void Unsubscribe(Subscription subscription);
  }

  /// <summary>
  /// What the service keeps in and takes from its cache.
  /// </summary>
  public interface IConfServicePolicy
  {
    bool AttemptLinkResolutionThroughCache(Configuration.Protocols.Types.CfgObjectType objectType);

    bool CacheOnRetrieve(ICfgObject obj);

    bool CacheOnSave(ICfgObject obj);

    bool OverwriteCachedVersionOnRetrieve(ICfgObject newObj);

    bool QueryCacheOnRetrieve(ICfgQuery query);

    bool QueryCacheOnRetrieveMultiple(ICfgQuery query);
  }

  /// <summary>
  /// Makes a service over an opened or to-be-opened configuration server protocol, and lets it go.
  /// </summary>
  public static class ConfServiceFactory
  {
    public static IConfService CreateConfService(IProtocol protocol, IConfServicePolicy policy = null, Cache.DefaultConfCache cache = null)
    {
      return new ConfService((Configuration.Protocols.ConfServerProtocol)protocol, policy, cache);
    }

    public static void ReleaseConfService(IConfService service)
    {
      var confService = service as ConfService;
      if (confService != null) confService.Release();
    }
  }
}
