/*
 * OverwriteOptions takes a string and returns a KeyValueCollection, and Register is paired with
 * Unregister.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.Configurations
{
    public interface IConfigAttachedDataManager
    {
        KeyValueCollection OverwriteOptions(string value);

        void Register();

        void Unregister();
    }
}
