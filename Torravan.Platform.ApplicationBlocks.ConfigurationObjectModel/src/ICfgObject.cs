using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  /// <summary>
  /// A configuration object, known by its type and DBID.
  /// </summary>
  public interface ICfgObject
  {
    int ObjectDbid { get; }
    CfgObjectType ObjectType { get; }
  }
}
