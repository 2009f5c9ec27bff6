/*
 * Pairs Load, which takes a configuration CfgObject, with a parameterless Unload.
 */
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;

namespace Torravan.Desktop.Modules.Core.Configurations
{
    public interface IConfigPlace
    {
        void Load(CfgObject cfgObject);

        void Unload();
    }
}
