using System;

using Torravan.Platform.Reporting.Protocols.Internal;



// ReSharper disable once CheckNamespace
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
  /// <summary>
  /// MediaCapacityInfo collection
  /// </summary>
  [Serializable]
  public class MediaCapacityInfoCollection : TBaseCollection<MediaCapacityInfo>
  {
  }
}
